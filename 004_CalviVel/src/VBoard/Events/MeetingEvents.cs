namespace VBoard.Events
{
    using Microsoft.Practices.Prism.Events;

    /// <summary>The meeting's members changed.</summary>
    public class MeetingMemberChangedEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>A tip for the meeting's banner.</summary>
    public class MeetingTipsEvent : CompositePresentationEvent<MeetingTipMessage>
    {
    }

    public class MeetingTipMessage
    {
        public MeetingTipMessage(int type, string message)
        {
            this.Type = type;
            this.Message = message;
        }

        public int Type { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>The meeting is to end now (the free meeting's time is up).</summary>
    public class ExitMeetingEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>The floating blur over the meeting is to be redrawn.</summary>
    public class MeetingUpdateFloatBlurRectagleEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>A request to the native meeting side, by number.</summary>
    public class MeetingNativeEvent : CompositePresentationEvent<MeetingNativeMessage>
    {
    }

    public class MeetingNativeMessage
    {
        public MeetingNativeMessage(int type)
        {
            this.Type = type;
        }

        public int Type { get; private set; }
    }

    public enum MeetingVrEventType
    {
        Connect,
        Error,
    }

    /// <summary>The native side's video room connected, or failed.</summary>
    public class MeetingVrEvent : CompositePresentationEvent<MeetingVrEventArgs>
    {
    }

    public class MeetingVrEventArgs
    {
        public MeetingVrEventType Type { get; set; }

        public object Msg { get; set; }
    }
}
