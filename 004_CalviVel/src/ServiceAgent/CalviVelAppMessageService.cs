/*
 * Answers conference requests from in-process state. ChangeConference checks the action and that
 * the requester hosts the conference, then records the lock in a set reached through the single
 * Instance. QueryConference reports the current meeting together with that lock state. Both
 * methods touch the set only while holding locker, so lock changes and queries from different
 * threads see consistent state. The lock state lives only in memory, in this one set.
 */
namespace CalviVel.ServiceAgent
{
    using System.Collections.Generic;
    using CalviVel.Toolbar;
    using CalviVel.ViewModels.Document;
    using CalviVel.ViewModels.Video;

    public class ChangeConferenceRequest
    {
        public string hostSiteId { get; set; }

        public string confrId { get; set; }

        /// <summary>9: lock, 8: unlock.</summary>
        public int action { get; set; }

        public string userName { get; set; }
    }

    public class ChangeConferenceResponse
    {
        public string confrId { get; set; }

        public bool locked { get; set; }
    }

    public class InvokeResult
    {
        public string Code { get; set; }
    }

    public static class Consts
    {
        public const string cnSuccess = "0000";

        /// <summary>The action a sign-in asked for by the share menu goes on with.</summary>
        public const string cnShare = "share";
    }

    public class CalviVelAppMessageService
    {
        private readonly object locker = new object();
        /// <summary>
        /// Ids of the conferences that are currently locked. An id is present at most once, so
        /// locking twice and then unlocking once leaves the conference unlocked.
        /// </summary>
        private readonly HashSet<string> locked = new HashSet<string>();

        public static CalviVelAppMessageService Instance { get; } = new CalviVelAppMessageService();

        /// <summary>The conference permissions of the account: 8001 join, 8002 create, 8010 manage.</summary>
        public static List<string> UserPermissions { get; } = new List<string> { "8001", "8002", "8010" };

        public InvokeResult ChangeConference(ChangeConferenceRequest request, out ChangeConferenceResponse response)
        {
            // The response is filled before any check, so callers get the conference id back even
            // when an error code is returned.
            response = new ChangeConferenceResponse { confrId = request.confrId };
            if (request.action != 8 && request.action != 9)
            {
                return new InvokeResult { Code = "0100" };
            }
            var conference = MeetingService.MeetingServer.Instance.Find(request.confrId);
            if (conference == null || conference.Host != request.userName)
            {
                // An unknown conference returns 0101, and a known conference hosted by a different
                // user name returns 0102.
                return new InvokeResult { Code = conference == null ? "0101" : "0102" };
            }
            lock (this.locker)
            {
                if (request.action == 9)
                {
                    this.locked.Add(request.confrId ?? "");
                }
                else
                {
                    this.locked.Remove(request.confrId ?? "");
                }
                // The flag is read back from the set, so locking conference A gives locked true
                // and then unlocking it gives false.
                response.locked = this.locked.Contains(request.confrId ?? "");
            }
            return new InvokeResult { Code = Consts.cnSuccess };
        }

        /// <summary>The conferences: the meeting this client is in (none while it is in none).</summary>
        public InvokeResult QueryConference(out MeetingInfo conference)
        {
            conference = new MeetingInfo();
            var current = FunctionControler.Current;
            // Outside a meeting the list stays empty, and the call still returns success.
            if (current != null)
            {
                bool isLocked;
                lock (this.locker)
                {
                    isLocked = this.locked.Contains(current.MeetingID);
                }
                // State is 1 for a locked meeting and 2 otherwise; Level is 2 when this user hosts
                // the meeting and 1 otherwise.
                conference.MeetingList.Add(new MeetingInfoViewModel
                {
                    IsSelect = true,
                    ConferenceNum = current.MeetingID,
                    Station = current.Host,
                    ConferenceState = isLocked ? "1" : "2",
                    Level = current.Host == current.UserID ? "2" : "1",
                });
            }
            return new InvokeResult { Code = Consts.cnSuccess };
        }
    }
}
