// Stands in for the meeting server's member control, which the member list
// (MeetingMemberDataModel) calls through MessageService. The server is not part of this
// repository; this in-process stand-in keeps the control state the calls change, in memory:
// whose audio or video the host muted, who was removed from the meeting, and whose picture is
// the main screen.
namespace CalviVel.Events
{
    using System.Collections.Generic;

    public static class MessageService
    {
        private static readonly object locker = new object();
        private static readonly HashSet<string> audioMuted = new HashSet<string>();
        private static readonly HashSet<string> videoMuted = new HashSet<string>();
        private static readonly HashSet<string> removed = new HashSet<string>();
        private static string mainScreen;

        public static void SoftMuteAudio(string sessionId)
        {
            lock (locker) audioMuted.Add(sessionId);
        }

        public static void SoftMuteVideo(string sessionId)
        {
            lock (locker) videoMuted.Add(sessionId);
        }

        public static void RemoveAttendee(string sessionId)
        {
            lock (locker) removed.Add(sessionId);
        }

        public static void SwitchMainScreen(string sessionId)
        {
            lock (locker) mainScreen = sessionId;
        }
    }
}
