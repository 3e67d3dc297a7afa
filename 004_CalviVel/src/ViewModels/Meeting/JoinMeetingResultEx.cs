/*
 * Data holder for a meeting join result: identity, meeting ID, server IP and port as strings, room
 * ID, system meeting ID, free flag, remaining seconds, spec, limit and host.
 */
namespace CalviVel.ViewModels.Meeting
{
    public class JoinMeetingResultEx
    {
        public string Identity { get; set; }
        public string MeetingId { get; set; }
        public string MeetingServerIP { get; set; }
        public string MeetingServerPort { get; set; }
        public string MirivanRoomID { get; set; }
        public string MeetingSysId { get; set; }
        public bool isFree { get; set; }
        public double remainingSeconds { get; set; }
        public string spec { get; set; }
        public string limit { get; set; }
        public string host { get; set; }
    }
}
