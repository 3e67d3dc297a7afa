/*
 * Thrown by the whiteboard's message handlers when a message names a page this client lacks; it
 * carries that page's id.
 */
namespace CalviVel.Data
{
    using System;

    public class ClipNotFoundException : Exception 
    {
        /// <summary>
        /// 片头标识
        /// </summary>
        public Guid ClipID { get; private set; }

        public ClipNotFoundException(Guid clipID) 
        {
            this.ClipID = clipID;
        }

        public override string ToString()
        {
            // Gives the type's full name, then the id; the base message and the stack trace are
            // left out.
            return string.Format("{0} : {1}", this.GetType().FullName, this.ClipID);
        }
    } 
}
