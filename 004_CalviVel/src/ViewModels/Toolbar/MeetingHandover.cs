namespace CalviVel.ViewModels.Toolbar
{
    using System.Linq;
    using CalviVel.Data;
    using CalviVel.Toolbar;
    using CalviVel.Utility;
    using CalviVel.ViewModels.Meeting;
    using InkPad.Protocol;

    /// <summary>
    /// Hands a meeting the meeting service entered over to the video meeting screen: after a create
    /// or join, EventBus.UIEvent carries ShowVideoView with the meeting (JoinMeetingResultEx), and
    /// every ShowVideoView makes that meeting's number, host and members the meeting state the video
    /// screen follows (MeetingSessionManager); leaving the video tells the service (Leave), and after
    /// leaving, the state is cleared and ExitVideo carries the meeting number.
    /// </summary>
    public static class MeetingHandover
    {
        private static readonly object locker = new object();
        private static bool registered;

        /// <summary>Joins the meeting service's events to the UI event, once.</summary>
        public static void Register()
        {
            lock (locker)
            {
                if (registered)
                {
                    return;
                }
                registered = true;
            }
            FunctionControler.MeetingEntered += ticket => EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ShowVideoView, new JoinMeetingResultEx
            {
                Identity = ticket.UserID,
                MeetingId = ticket.MeetingID,
                MeetingSysId = ticket.MeetingSysID,
                MirivanRoomID = ticket.MeetingID,
                isFree = ticket.IsFree,
                remainingSeconds = ticket.RemainingSeconds,
                host = ticket.Host,
            }));
            EventBus.UIEvent.Subscribe(e => Enter((JoinMeetingResultEx)e.Parameter), e => e.Type == UIEventType.ShowVideoView);
            FunctionControler.MeetingLeft += ticket =>
            {
                MeetingSessionManager.Current.Reset();
                EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ExitVideo, ticket.MeetingID));
                VBoard.View.Meeting.EventManager.OnRefreashMeetingScoreUI(ticket.MeetingSysID);
            };
        }

        /// <summary>
        /// This board leaves the video meeting at the meeting service: the host's 结束会议
        /// (VideoConstants.VideoEnd SelfEnd) closes the meeting, 离开会议 leaves it.
        /// </summary>
        public static void Leave()
        {
            bool close = Models.VideoConstants.VideoEnd == ZenveDex.Models.VideoEnd.SelfEnd;
            Models.VideoConstants.VideoEnd = ZenveDex.Models.VideoEnd.None;
            FunctionControler.LeaveMeeting(close);
        }

        /// <summary>
        /// The meeting's state as the meeting process sends it over the pipe: its number and its
        /// members at the meeting service (this client alone if the service no longer holds it),
        /// the host among them.
        /// </summary>
        private static void Enter(JoinMeetingResultEx meeting)
        {
            var members = MeetingService.MeetingServer.Instance.Find(meeting.MeetingId)?.Members.Select(m => m.UserID) ?? new[] { meeting.Identity };
            MeetingSessionManager.Current.Update(new MeetingInfo
            {
                MeetingID = meeting.MeetingId,
                MeetingSysId = meeting.MeetingSysId,
                Sessions = members.Select(id => new MeetingSession
                {
                    SessionId = id,
                    UserID = id,
                    DisplayName = id,
                    Role = id == meeting.host ? MeetingRole.Host : MeetingRole.Attendee,
                }).ToList(),
            });
        }
    }
}
