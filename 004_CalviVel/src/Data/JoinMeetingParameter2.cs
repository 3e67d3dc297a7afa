/*
 * Parameter object for joining a meeting, adding meeting ID, password, audio and video flags,
 * version, display name, name and host flag to TokenParameterBase.
 */
using InkPad.Protocol.RR;
using System.Security.Cryptography;

namespace CalviVel.Data
{
    public class JoinMeetingParameter2 : TokenParameterBase
    {
        public string meetingId { get; set; }
        public string password { get; set; }
        public bool isAudioOn { get; set; }
        public bool isVideoOn { get; set; }
        public string version { get; set; }
        public string displayName { get; set; }
        public string name { get; set; }
        public bool isHost { get; set; }
    }
}
