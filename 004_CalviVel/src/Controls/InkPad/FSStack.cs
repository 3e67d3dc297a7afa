using System.Collections.Generic;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// A stack of fixed size: pushing onto a full stack drops the oldest item.
    /// </summary>
    public class FSStack<T>
    {
        private readonly LinkedList<T> _items = new LinkedList<T>();
        private readonly int _capacity;

        public FSStack(int capacity)
        {
            _capacity = capacity;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Returns the item dropped to make room, or default(T) when none was.
        /// </summary>
        public T Push(T item)
        {
            T dropped = default(T);
            _items.AddFirst(item);
            if (_items.Count > _capacity)
            {
                dropped = _items.Last.Value;
                _items.RemoveLast();
            }
            return dropped;
        }

        public T Pop()
        {
            T item = _items.First.Value;
            _items.RemoveFirst();
            return item;
        }

        public T Peek()
        {
            return _items.First.Value;
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
