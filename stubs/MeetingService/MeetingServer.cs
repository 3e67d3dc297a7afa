// Stands in for the meeting service: meetings, members and scores in memory; every meeting is a free one.
namespace MeetingService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CalviVel.Toolbar;

    public class MeetingServer
    {
        public static MeetingServer Instance { get; } = new MeetingServer();

        private readonly object locker = new object();
        private readonly Dictionary<string, Meeting> meetings = new Dictionary<string, Meeting>();
        private readonly List<MeetingScore> scores = new List<MeetingScore>();
        private readonly Random random = new Random();

        /// <summary>How long a free meeting lasts, in minutes.</summary>
        public int FreeMinutes { get; set; } = 40;

        /// <summary>Opens a meeting with a new 9-digit number; the creator is its host and first member.</summary>
        public Meeting Create(string userID, string password)
        {
            lock (this.locker)
            {
                string id;
                do
                {
                    id = this.random.Next(100000000, 1000000000).ToString();
                }
                while (this.meetings.ContainsKey(id));
                var meeting = new Meeting(id, Guid.NewGuid().ToString("N"), password ?? "", userID, DateTime.UtcNow.AddMinutes(this.FreeMinutes));
                meeting.Members.Add(new Member(userID));
                this.meetings.Add(id, meeting);
                return meeting;
            }
        }

        /// <summary>
        /// Adds the user to an open meeting. An unknown or ended meeting or a wrong password gives
        /// RES_COMMON_CODE_ERR.
        /// </summary>
        public ResponseCode Join(string meetingID, string password, string userID, out Meeting meeting)
        {
            lock (this.locker)
            {
                meeting = this.Find(meetingID);
                if (meeting == null || meeting.Password != (password ?? ""))
                {
                    meeting = null;
                    return ResponseCode.RES_COMMON_CODE_ERR;
                }
                if (meeting.Find(userID) == null)
                {
                    meeting.Members.Add(new Member(userID));
                }
                return ResponseCode.RES_SUCCESS;
            }
        }

        /// <summary>The user leaves; the meeting closes when its last member has left.</summary>
        public void Leave(string meetingID, string userID)
        {
            lock (this.locker)
            {
                Meeting meeting;
                if (this.meetings.TryGetValue(meetingID ?? "", out meeting))
                {
                    meeting.Members.RemoveAll(m => m.UserID == userID);
                    if (meeting.Members.Count == 0)
                    {
                        this.meetings.Remove(meetingID);
                    }
                }
            }
        }

        /// <summary>Ends the meeting for every member.</summary>
        public void Close(string meetingID)
        {
            lock (this.locker)
            {
                this.meetings.Remove(meetingID ?? "");
            }
        }

        /// <summary>The open meeting with this number, or null; a free meeting ends at its EndsUtc.</summary>
        public Meeting Find(string meetingID)
        {
            lock (this.locker)
            {
                Meeting meeting;
                return this.meetings.TryGetValue(meetingID ?? "", out meeting) && DateTime.UtcNow < meeting.EndsUtc ? meeting : null;
            }
        }

        /// <summary>Changes the member of that session in whichever open meeting holds it.</summary>
        public void ChangeMember(string sessionID, Action<Meeting, Member> change)
        {
            lock (this.locker)
            {
                foreach (var meeting in this.meetings.Values)
                {
                    var member = meeting.Find(sessionID);
                    if (member != null)
                    {
                        change(meeting, member);
                        return;
                    }
                }
            }
        }

        public void AddScore(MeetingScore score)
        {
            lock (this.locker)
            {
                this.scores.Add(score);
            }
        }

        public IList<MeetingScore> Scores
        {
            get
            {
                lock (this.locker)
                {
                    return this.scores.ToList();
                }
            }
        }
    }

    public class Meeting
    {
        public Meeting(string id, string sysID, string password, string host, DateTime endsUtc)
        {
            this.ID = id;
            this.SysID = sysID;
            this.Password = password;
            this.Host = host;
            this.EndsUtc = endsUtc;
        }

        public string ID { get; private set; }

        public string SysID { get; private set; }

        public string Password { get; private set; }

        /// <summary>The user who created the meeting.</summary>
        public string Host { get; private set; }

        /// <summary>When the free meeting runs out.</summary>
        public DateTime EndsUtc { get; private set; }

        /// <summary>The session shown on the main screen.</summary>
        public string MainScreen { get; set; }

        public List<Member> Members { get; } = new List<Member>();

        /// <summary>A member's session is his user ID, as in the whiteboard's session list.</summary>
        public Member Find(string sessionID)
        {
            return this.Members.FirstOrDefault(m => m.UserID == sessionID);
        }
    }

    public class Member
    {
        public Member(string userID)
        {
            this.UserID = userID;
        }

        public string UserID { get; private set; }

        public bool AudioMuted { get; set; }

        public bool VideoMuted { get; set; }
    }

    /// <summary>The scores and the written feedback sent after a meeting.</summary>
    public class MeetingScore
    {
        public string SysMeetingID { get; set; }

        public string UserID { get; set; }

        public int Audio { get; set; }

        public int Video { get; set; }

        public int Whiteboard { get; set; }

        public int EditBoard { get; set; }

        public string FeedBack { get; set; }
    }
}
