/*
 * The static constructor registers one EventAggregator in a Unity container and makes that
 * container the ServiceLocator provider, so any hub that resolves IEventAggregator through the
 * locator gets this same instance. The first test subscribes through GlobalDispatcher, the
 * Messages aggregator with a filter, and UIEventProcessor. It then publishes once through EventBus
 * and once through UIEventProcessor.FireUIEvent, and checks which subscribers saw each event. The
 * second test checks that UniqueEvent delivers only to handlers registered under the published
 * name.
 */
using System.Collections.Generic;
using CommonServiceLocator;
using global::CalviVel;
using global::CalviVel.Library;
using global::CalviVel.Utility;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Xunit;

namespace CalviVel.Tests.Core
{
    // The hubs the program's files name all go through the container's one aggregator.
    public class EventHubTests
    {
        private static readonly EventAggregator Aggregator = new EventAggregator();

        static EventHubTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(Aggregator);
            // MeetingSessionManager is registered as a singleton, so every resolve through the
            // locator gets one shared instance.
            container.RegisterSingleton<global::CalviVel.Data.MeetingSessionManager>();
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(container));
        }

        [Fact]
        public void AUIEventReachesTheSubscribersOfEveryHub()
        {
            var dispatcher = new List<UIEventType>();
            var lockOnly = new List<UIEventType>();
            var processor = new List<UIEventType>();
            GlobalDispatcher.GetEvent<UIEvent>().Subscribe(e => dispatcher.Add(e.Type));
            global::CalviVel.Messages.EventAggregator.Default.GetEvent<UIEvent>()
                .Subscribe(e => lockOnly.Add(e.Type), e => e.Type == UIEventType.LockMeeting);
            UIEventProcessor.GetInstance().UIEvent += e => processor.Add(e.Type);

            EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.LockMeeting, true));
            // PenMode is fired through the processor rather than EventBus, yet the asserts expect
            // it in the dispatcher list too.
            UIEventProcessor.GetInstance().FireUIEvent(new UIEventArgs(UIEventType.PenMode, ToolType.Pen));

            Assert.Equal(new List<UIEventType> { UIEventType.LockMeeting, UIEventType.PenMode }, dispatcher);
            Assert.Equal(new List<UIEventType> { UIEventType.LockMeeting }, lockOnly);
            Assert.Equal(new List<UIEventType> { UIEventType.LockMeeting, UIEventType.PenMode }, processor);
            // EventBus.UIEvent is the very event object of the registered aggregator, not one from
            // a separate aggregator.
            Assert.Same(Aggregator.GetEvent<UIEvent>(), EventBus.UIEvent);
        }

        [Fact]
        public void NamedEventsReachOnlyTheHandlersOfTheirName()
        {
            var video = new List<object>();
            UniqueEvent.AddUIEventHandler(PublicEvents.VIDEO, e => video.Add(e.Parameter));

            // No handler is registered under "OTHER", so only the VIDEO publish adds to the list.
            UniqueEvent.Publish("OTHER", new UIEventArgs(UIEventType.StartScreenShare, "other"));
            UniqueEvent.Publish(PublicEvents.VIDEO, new UIEventArgs(UIEventType.StartScreenShare, "video"));

            Assert.Equal(new object[] { "video" }, video);
        }
    }
}
