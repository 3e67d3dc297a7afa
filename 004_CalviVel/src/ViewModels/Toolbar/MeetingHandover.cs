namespace CalviVel.ViewModels.Toolbar
{
    using CalviVel.Toolbar;
    using CalviVel.Utility;
    using CalviVel.ViewModels.Meeting;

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
            FunctionControler.MeetingLeft += ticket =>
            {
                EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ExitVideo, ticket.MeetingID));
                VBoard.View.Meeting.EventManager.OnRefreashMeetingScoreUI(ticket.MeetingSysID);
            };
        }
    }
}
