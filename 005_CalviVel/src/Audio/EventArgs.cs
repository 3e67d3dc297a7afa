/*
 * Generic event argument classes that carry one or two values to event handlers, each value held
 * in a private field behind a read-write property with no checks.
 */
using System;

namespace CalviVel.Audio
{
    /// <summary>
    /// The generic arity keeps this class apart from System.EventArgs, which is why the base type
    /// is written out in full.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        private T value;

        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }

    public class EventArgs<T1, T2> : System.EventArgs
    {
        private T1 paras1;
        private T2 paras2;

        public T1 Paras1
        {
            get
            {
                return paras1;
            }
            set
            {
                this.paras1 = value;
            }
        }

        public T2 Paras2
        {
            get
            {
                return paras2;
            }
            set
            {
                this.paras2 = value;
            }
        }
    }
}
