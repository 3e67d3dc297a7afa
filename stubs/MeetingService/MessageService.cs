// Stands in for the meeting service's member control (mute, remove, main screen).
namespace CalviVel.Events
{
    using MeetingService;

    public static class MessageService
    {
        public static void SoftMuteAudio(string sessionId)
        {
            MeetingServer.Instance.ChangeMember(sessionId, (meeting, member) => member.AudioMuted = true);
        }

        public static void SoftMuteVideo(string sessionId)
        {
            MeetingServer.Instance.ChangeMember(sessionId, (meeting, member) => member.VideoMuted = true);
        }

        public static void RemoveAttendee(string sessionId)
        {
            MeetingServer.Instance.ChangeMember(sessionId, (meeting, member) => meeting.Members.Remove(member));
        }

        public static void SwitchMainScreen(string sessionId)
        {
            MeetingServer.Instance.ChangeMember(sessionId, (meeting, member) => meeting.MainScreen = sessionId);
        }
    }
}
