namespace CalviVel.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using CalviVel.Views.Video;
    using InkPad.Protocol;

    /// <summary>The picture quality a member sends.</summary>
    public enum MeetingDefinition
    {
        SD,
        HD,
        PHONE,
    }

    /// <summary>One member of the current meeting and the stream it sends (its ID is the stream ID).</summary>
    public class MeetingSession
    {
        public string SessionId { get; set; }

        public string UserID { get; set; }

        public string DisplayName { get; set; }

        public MeetingRole Role { get; set; }

        public DeviceType DeviceType { get; set; }

        public MeetingDefinition Definition { get; set; }

        /// <summary>Whether the member's media stream is on.</summary>
        public bool IsMediaOn { get; set; }

        /// <summary>The member's current audio volume.</summary>
        public float Volume { get; set; }

        /// <summary>A row for each member of the current meeting.</summary>
        public static IEnumerable<Item> Items
        {
            get
            {
                return MeetingSessionManager.Current.SessionsSnap.Select(s => new Item
                {
                    SessionId = s.SessionId,
                    DisplayName = s.DisplayName,
                    Role = s.Role,
                    DeviceType = s.DeviceType,
                }).ToList();
            }
        }
    }

    /// <summary>The meeting state the meeting process sends over the pipe (JSON).</summary>
    public class MeetingInfo
    {
        public string MeetingID { get; set; }

        public string MeetingSysId { get; set; }

        public string MeetingTheme { get; set; }

        public string Password { get; set; }

        public bool IsLocked { get; set; }

        public string ScreenShareSessionID { get; set; }

        public List<MeetingSession> Sessions { get; set; }
    }
}
