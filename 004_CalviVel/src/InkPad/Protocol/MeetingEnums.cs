// The meeting member enums the program's files read from InkPad.Protocol (gaps/005.md G9),
// written from their callers; the 002 protocol does not hold them.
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
