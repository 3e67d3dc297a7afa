namespace VBoard.View.Meeting
{
    using System;
    using System.Windows;
    using VBoard.OmConnect;

    /// <summary>The meeting board window, when it is the main window.</summary>
    public class WindowMeetingboard : Window
    {
        public bool IsStartedMeeting { get; set; }

        /// <summary>Leaves the running meeting.</summary>
        public void QuitMeeting()
        {
            this.IsStartedMeeting = false;
        }
    }

    /// <summary>The meeting main window, when it is the main window, with its board client.</summary>
    public class WindowMeetingMain : Window
    {
        public BoardClient PwBoardClient { get; } = new BoardClient();
    }

    /// <summary>Named UI events sent to a window ("DisconnectToServer" to the meeting board).</summary>
    public static class EventManager
    {
        public const string MeetingBoardWindow = "MeetingBoardWindow";

        public static event Action<string, object, string> UIEventTriggered;

        /// <summary>UI events for the tips panel (MeetingTipsViewModel).</summary>
        public static event Action<CalviVel.Utility.UIEventArgs> UIEvent;

        public static void TriggerUIEvent(string target, object sender, string command)
        {
            UIEventTriggered?.Invoke(target, sender, command);
        }

        /// <summary>Raised with the system ID of a meeting that just ended, to score it.</summary>
        public static event Action<string> RefreashMeetingScoreUI;

        public static void OnRefreashMeetingScoreUI(string sysMeetingId)
        {
            RefreashMeetingScoreUI?.Invoke(sysMeetingId);
        }
    }
}
