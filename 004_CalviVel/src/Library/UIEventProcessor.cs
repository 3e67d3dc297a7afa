/*
 * One shared processor. Its UIEvent subscriptions go to a forwarder it owns, while FireUIEvent
 * publishes through UIEventForwarder's static Publish.
 */
namespace CalviVel.Library
{
    using System;
    using CalviVel.Utility;

    public class UIEventProcessor
    {
        /// <summary>
        /// Created when the type loads; GetInstance returns this same object on every call.
        /// </summary>
        private static readonly UIEventProcessor instance = new UIEventProcessor();

        private readonly UIEventForwarder forwarder = new UIEventForwarder();

        public static UIEventProcessor GetInstance()
        {
            return instance;
        }

        public event Action<UIEventArgs> UIEvent
        {
            add { this.forwarder.Add(value); }
            remove { this.forwarder.Remove(value); }
        }

        public void FireUIEvent(UIEventArgs e)
        {
            UIEventForwarder.Publish(e);
        }
    }
}
