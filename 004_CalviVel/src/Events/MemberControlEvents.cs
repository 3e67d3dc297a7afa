namespace CalviVel.Events
{
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.Events;

    /// <summary>A request to switch a member's audio on (Mute 0) or off (Mute 1).</summary>
    public class SoftMuteApplyEvent
    {
        public int Mute { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>A request to switch a member's video on (Mute 0) or off (Mute 1).</summary>
    public class SoftMuteVideoApplyEvent
    {
        public int Mute { get; set; }

        public string SessionID { get; set; }
    }

    /// <summary>A routed request, whatever its type.</summary>
    public class RoutedUIEvent : CompositePresentationEvent<object>
    {
    }

    public static class UiRouter
    {
        public static void RouteEvent(object evt)
        {
            OneAggregator.Current.GetEvent<RoutedUIEvent>().Publish(evt);
        }
    }
}
