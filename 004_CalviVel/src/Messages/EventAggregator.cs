namespace CalviVel.Messages
{
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.Events;

    public class EventAggregator
    {
        public static EventAggregator Default { get; } = new EventAggregator();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return OneAggregator.Current.GetEvent<TEventType>();
        }

        /// <summary>Publishes an event that carries no payload (its payload is null).</summary>
        public void Publish<TEventType>() where TEventType : CompositePresentationEvent<object>, new()
        {
            this.GetEvent<TEventType>().Publish(null);
        }
    }

    /// <summary>Esc pressed in the toolbar's "more" panel.</summary>
    public class ESCEvent : CompositePresentationEvent<object>
    {
    }
}
