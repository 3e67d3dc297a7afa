// Stands in for the meeting service's member control, which the member list
// (MeetingMemberDataModel) calls through MessageService: the host mutes a member's audio or
// video, removes a member, or puts a member on the main screen. The change is made to that member
// of the meeting MeetingServer keeps (a session is identified by its user ID).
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
