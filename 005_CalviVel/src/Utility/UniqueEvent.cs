/*
 * Forwards handler registration and publishing, keyed by channel name, to whatever aggregator
 * UIEventAggregator.GetUIEventAggregator() returns at each call.
 */
namespace CalviVel.Utility
{
    using System;

    public static class UniqueEvent
    {
        public static void AddUIEventHandler(string channel, Action<UIEventArgs> handler)
        {
            UIEventAggregator.GetUIEventAggregator().Resiger(channel, handler);
        }

        public static void Publish(string channel, UIEventArgs e)
        {
            UIEventAggregator.GetUIEventAggregator().Publish(channel, e);
        }
    }

    /// <summary>The channels of UniqueEvent.</summary>
    public static class PublicEvents
    {
        /// <summary>
        /// The channel on which screen sharing's stop (StopScreenShare) is published.
        /// </summary>
        public const string VIDEO = "VIDEO";
    }
}
