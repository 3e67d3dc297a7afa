/*
 * Event arguments carrying one value of any type, fixed at construction.
 */
using System;

namespace Calvivel.OSS.Provider
{
    /// <summary> 携带一个值的事件参数 </summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value) { Value = value; }

        public T Value { get; private set; }
    }
}
