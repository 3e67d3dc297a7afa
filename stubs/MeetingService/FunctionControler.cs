// Stands in for the meeting service's client calls (FunctionControler), answered by MeetingServer.
namespace CalviVel.Toolbar
{
    using System;
    using System.Collections.Generic;
    using MeetingService;

    /// <summary>The service's response codes (as uint in Responsor.ResponseCode).</summary>
    public enum ResponseCode : uint
    {
        RES_SUCCESS = 0,
        RES_COMMON_CODE_ERR = 1001,
        RES_COMMON_SERVER_VERSION_NOT_CORRECT = 1002,
        RES_DB_PERMITTED_COUNT = 2001,
        RES_DB_MEMBER_EXPIRE = 2002,
    }

    /// <summary>
    /// A pending request. The answer is passed to RequestCallback: at once when the callback is set
    /// after the answer came, else when the answer comes.
    /// </summary>
    public class Responsor
    {
        private readonly object locker = new object();
        private Action<Responsor> requestCallback;
        private bool answered;

        public uint ResponseCode { get; private set; }

        /// <summary>What the signed-in account may do (Login), by ability key.</summary>
        public Dictionary<string, string> Abilities { get; private set; }

        /// <summary>The meeting entered (CreateMeeting, JoinMeeting), or null.</summary>
        public MeetingTicket Ticket { get; private set; }

        public Action<Responsor> RequestCallback
        {
            get { return this.requestCallback; }
            set
            {
                bool call;
                lock (this.locker)
                {
                    this.requestCallback = value;
                    call = this.answered && value != null;
                }
                if (call)
                {
                    value(this);
                }
            }
        }

        internal void Answer(ResponseCode code, MeetingTicket ticket = null, Dictionary<string, string> abilities = null)
        {
            Action<Responsor> callback;
            lock (this.locker)
            {
                this.ResponseCode = (uint)code;
                this.Ticket = ticket;
                this.Abilities = abilities;
                this.answered = true;
                callback = this.requestCallback;
            }
            callback?.Invoke(this);
        }
    }

    /// <summary>The meeting this client is in, as the service describes it.</summary>
    public class MeetingTicket
    {
        public string MeetingID { get; set; }

        public string MeetingSysID { get; set; }

        public string Password { get; set; }

        public string UserID { get; set; }

        public string Host { get; set; }

        public bool IsFree { get; set; }

        public double RemainingSeconds { get; set; }
    }

    /// <summary>The free-meeting state of this client: meetingState 1 while in a free meeting.</summary>
    public static class FreeMeetingState
    {
        public static int meetingState { get; set; }

        /// <summary>The seconds of a free meeting, from the account's allowance in minutes ("40").</summary>
        public static double RemainingSeconds(string minutes)
        {
            double value;
            return double.TryParse(minutes, out value) ? value * 60 : 0;
        }
    }

    public static class FunctionControler
    {
        /// <summary>The ability key that allows meetings, and the one of the free-meeting allowance.</summary>
        public const string MeetingAbility = "meeting";
        public const string OverTimeAbility = "overtime";

        private static readonly object locker = new object();
        private static MeetingTicket current;

        /// <summary>The user this client acts for.</summary>
        public static string UserID { get; set; } = Environment.UserName;

        /// <summary>The meeting this client is in, or null.</summary>
        public static MeetingTicket Current
        {
            get { lock (locker) return current; }
        }

        /// <summary>Raised after this client created or joined a meeting.</summary>
        public static event Action<MeetingTicket> MeetingEntered;

        /// <summary>Raised after this client left a meeting or the meeting was closed.</summary>
        public static event Action<MeetingTicket> MeetingLeft;

        /// <summary>Signs in to the service: the unpaid account may hold free meetings.</summary>
        public static Responsor Login()
        {
            var responsor = new Responsor();
            responsor.Answer(ResponseCode.RES_SUCCESS, null, new Dictionary<string, string>
            {
                { MeetingAbility, "1" },
                { OverTimeAbility, MeetingServer.Instance.FreeMinutes.ToString() },
            });
            return responsor;
        }

        public static Responsor CreateMeeting(string password)
        {
            var meeting = MeetingServer.Instance.Create(UserID, password);
            return Enter(ResponseCode.RES_SUCCESS, meeting);
        }

        public static Responsor JoinMeeting(string meetingID, string password)
        {
            Meeting meeting;
            var code = MeetingServer.Instance.Join(meetingID, password, UserID, out meeting);
            return Enter(code, meeting);
        }

        /// <summary>Leaves the current meeting; the host may close it for everyone instead.</summary>
        public static void LeaveMeeting(bool close)
        {
            MeetingTicket ticket;
            lock (locker)
            {
                ticket = current;
                current = null;
            }
            if (ticket == null)
            {
                return;
            }
            if (close)
            {
                MeetingServer.Instance.Close(ticket.MeetingID);
            }
            else
            {
                MeetingServer.Instance.Leave(ticket.MeetingID, ticket.UserID);
            }
            FreeMeetingState.meetingState = 0;
            MeetingLeft?.Invoke(ticket);
        }

        private static Responsor Enter(ResponseCode code, Meeting meeting)
        {
            var responsor = new Responsor();
            MeetingTicket ticket = null;
            if (code == ResponseCode.RES_SUCCESS)
            {
                ticket = new MeetingTicket
                {
                    MeetingID = meeting.ID,
                    MeetingSysID = meeting.SysID,
                    Password = meeting.Password,
                    UserID = UserID,
                    Host = meeting.Host,
                    IsFree = true,
                    RemainingSeconds = Math.Max(0, (meeting.EndsUtc - DateTime.UtcNow).TotalSeconds),
                };
                lock (locker)
                {
                    current = ticket;
                }
                FreeMeetingState.meetingState = 1;
            }
            responsor.Answer(code, ticket);
            if (ticket != null)
            {
                MeetingEntered?.Invoke(ticket);
            }
            return responsor;
        }
    }
}
