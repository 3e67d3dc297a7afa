// Stands in for Prism 4's event aggregator (Microsoft.Practices.Prism.Events).
namespace Microsoft.Practices.Prism.Events
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();
        // The context of the thread that built the aggregator (the UI thread at start-up).
        private readonly SynchronizationContext uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (this.events)
            {
                EventBase existing;
                if (!this.events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType { UIContext = this.uiContext };
                    this.events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread,
    }

    public class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        internal SynchronizationContext UIContext { get; set; }
    }

    /// <summary>The payload event the program's event classes derive from.</summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return this.Subscribe(action, ThreadOption.PublisherThread, false);
        }

        /// <summary>
        /// Subscribers are held by a strong reference whatever keepSubscriberReferenceAlive says,
        /// so a subscriber is reached as long as the event lives.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var subscription = new Subscription { Action = action, ThreadOption = threadOption, Token = new SubscriptionToken() };
            lock (this.subscriptions)
            {
                this.subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Publish(TPayload payload)
        {
            Subscription[] current;
            lock (this.subscriptions)
            {
                current = this.subscriptions.ToArray();
            }
            foreach (var subscription in current)
            {
                var action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    // Prism 4 always queues a UIThread subscriber on the dispatcher. This stub
                    // instead calls it at once on the publishing thread in two cases: when Publish
                    // already runs on the captured context, or when the aggregator was built on a
                    // thread with no SynchronizationContext.
                    case ThreadOption.UIThread when this.UIContext != null && SynchronizationContext.Current != this.UIContext:
                        this.UIContext.Post(_ => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(_ => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private class Subscription
        {
            public Action<TPayload> Action;
            public ThreadOption ThreadOption;
            public SubscriptionToken Token;
        }
    }
}
