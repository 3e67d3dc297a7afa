/*
 * Adds a filtered subscription to the Prism UI event: every published UIEventArgs goes to the
 * filter first, and the action runs only when the filter returns true.
 */
namespace CalviVel
{
    using System;
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.Events;

    public class UIEvent : CompositePresentationEvent<UIEventArgs>
    {
        /// <summary>Subscribes for the events the filter lets through.</summary>
        public SubscriptionToken Subscribe(Action<UIEventArgs> action, Predicate<UIEventArgs> filter)
        {
            return this.Subscribe(e =>
            {
                if (filter(e))
                {
                    action(e);
                }
            });
        }
    }
}
