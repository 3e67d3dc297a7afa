/*
 * Thrown when a message names an element the page lacks; it holds that element's id for the log.
 */
namespace CalviVel.Data
{
    using System;

    public class ElementNotFoundException : Exception
    {
        /// <summary>
        /// 获取元素标识
        /// </summary>
        public Guid ElementID { get; private set; }

        public ElementNotFoundException(Guid elementID)
        {
            this.ElementID = elementID;
        }
    }
}
