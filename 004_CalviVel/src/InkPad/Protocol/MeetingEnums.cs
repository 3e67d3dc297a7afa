namespace InkPad.Protocol
{
    /// <summary>The device a member joins from (its icon: DeviceConverter).</summary>
    public enum DeviceType
    {
        Phone,
        Pad,
        PC,
        Audio,
        Video,
    }

    /// <summary>A member's role in the meeting.</summary>
    public enum MeetingRole
    {
        Attendee,
        Host,
    }
}
