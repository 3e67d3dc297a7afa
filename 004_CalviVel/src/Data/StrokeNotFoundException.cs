/*
 * Thrown when a message names a stroke the page lacks; it holds that stroke's id.
 */
namespace CalviVel.Data
{
    using System;

    public class StrokeNotFoundException : Exception
    {
        public Guid StrokeID { get; private set; }
        public StrokeNotFoundException(Guid strokeID)
        {
            this.StrokeID = strokeID;
        }
    }
}
