namespace VBoard.Events
{
    using System;
    using System.Collections.Generic;
    using CalviVel.Audio;
    using CalviVel.Data;

    /// <summary>Events by their argument type: GetEvent&lt;T&gt;() gives the one event of T.</summary>
    public interface IEventAggregator
    {
        LayoutEvent<TEvent> GetEvent<TEvent>() where TEvent : EventArgs;
    }

    public class LayoutEventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public LayoutEvent<TEvent> GetEvent<TEvent>() where TEvent : EventArgs
        {
            lock (this.events)
            {
                object existing;
                if (!this.events.TryGetValue(typeof(TEvent), out existing))
                {
                    existing = new LayoutEvent<TEvent>();
                    this.events[typeof(TEvent)] = existing;
                }
                return (LayoutEvent<TEvent>)existing;
            }
        }
    }

    /// <summary>
    /// One event: its handlers take the arguments alone or with the sender, and run on the
    /// publisher's thread in the order they subscribed.
    /// </summary>
    public class LayoutEvent<TEvent> where TEvent : EventArgs
    {
        private readonly List<Delegate> handlers = new List<Delegate>();

        public void Subscribe(Action<TEvent> handler)
        {
            lock (this.handlers) this.handlers.Add(handler);
        }

        public void Subscribe(EventHandler<TEvent> handler)
        {
            lock (this.handlers) this.handlers.Add(handler);
        }

        public void Unsubscribe(Action<TEvent> handler)
        {
            lock (this.handlers) this.handlers.Remove(handler);
        }

        public void Unsubscribe(EventHandler<TEvent> handler)
        {
            lock (this.handlers) this.handlers.Remove(handler);
        }

        public void Publish(object sender, TEvent e)
        {
            Delegate[] current;
            lock (this.handlers) current = this.handlers.ToArray();
            foreach (var handler in current)
            {
                var withSender = handler as EventHandler<TEvent>;
                if (withSender != null)
                    withSender(sender, e);
                else
                    ((Action<TEvent>)handler)(e);
            }
        }
    }

    /// <summary>
    /// The sessions assigned to the video layouts changed: Value is the session that came or
    /// went; null when the layouts are to be cleared.
    /// </summary>
    public class AssignedSessionChangedEventArgs : EventArgs<MeetingSession>
    {
    }
}
