namespace VBoard.Events
{
    using Microsoft.Practices.Prism.Events;

    /// <summary>What Global.Publish sends to the UI: the event type and its parameter.</summary>
    public class UIEventPayload
    {
        public CalviVel.Utility.UIEventType Type { get; set; }

        public object Parameter { get; set; }
    }

    /// <summary>The UI notification event of the program's aggregator.</summary>
    public class UINotifyEvent : CompositePresentationEvent<UIEventPayload>
    {
    }
}
