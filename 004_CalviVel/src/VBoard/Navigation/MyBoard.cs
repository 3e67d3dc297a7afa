namespace VBoard.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Controls;
    using CalviVel;
    using CalviVel.Toolbar;
    using CalviVel.Utility;
    using CalviVel.ViewModels.Meeting;
    using CommonServiceLocator;
    using Microsoft.Practices.Prism.Regions;
    using Newtonsoft.Json;
    using VBoard.Model;

    public static class ViewNames
    {
        public static class VIP
        {
            public const string JoinMeetingView = "VIP.JoinMeetingView";
        }
    }

    /// <summary>A meeting joined before.</summary>
    public class RecentMeeting
    {
        public string meetingId { get; set; }

        public string roomIndex { get; set; }

        public string roomUrl { get; set; }

        public string roomName { get; set; }

        public string password { get; set; }

        public string archiveId { get; set; }

        public string displayMeetingId { get; set; }

        public string joinDate { get; set; }
    }

    /// <summary>The recent meetings, one per meeting id.</summary>
    public class MyBoardContext
    {
        public static MyBoardContext Instance { get; } = new MyBoardContext();

        public List<RecentMeeting> RecentMeetings { get; } = MyBoardRecent.Load();

        /// <summary>Records the meeting; true when it is new or its room or password changed.</summary>
        public bool UpdateRecentMeeting(RecentMeeting meeting)
        {
            var known = this.RecentMeetings.FirstOrDefault(m => m.meetingId == meeting.meetingId);
            if (known != null)
            {
                this.RecentMeetings.Remove(known);
            }
            this.RecentMeetings.Insert(0, meeting);
            return known == null || known.roomIndex != meeting.roomIndex || known.password != meeting.password;
        }
    }

    /// <summary>Saves the recent meetings.</summary>
    public class MyBoardRecent
    {
        private static readonly string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RecentMeetings.json");

        public static MyBoardRecent Instance { get; } = new MyBoardRecent();

        public void SaveRecentMeeting()
        {
            File.WriteAllText(file, JsonConvert.SerializeObject(MyBoardContext.Instance.RecentMeetings));
        }

        internal static List<RecentMeeting> Load()
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<List<RecentMeeting>>(File.ReadAllText(file)) ?? new List<RecentMeeting>() : new List<RecentMeeting>();
        }
    }

    /// <summary>The VIP meeting: how many hosts are in it, and the meeting itself once started.</summary>
    public class VIPMeetingViewModel
    {
        public int HostUserCount { get; set; }

        public VipJoinResult CurrentMeeting { get; private set; }

        /// <summary>
        /// The joined meeting becomes the current one and goes to the video meeting screen
        /// (UIEventType.ShowVideoView, as every entered meeting does).
        /// </summary>
        public void Start(VipJoinResult meeting)
        {
            this.CurrentMeeting = meeting;
            EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ShowVideoView, new JoinMeetingResultEx
            {
                Identity = FunctionControler.UserID,
                MeetingId = meeting.MeetingId,
                MeetingSysId = meeting.MeetingSysId,
                MeetingServerIP = meeting.MeetingAppServer,
                MeetingServerPort = meeting.MeetingAppPort,
                MirivanRoomID = meeting.MeetingId,
                isFree = true,
                remainingSeconds = meeting.RemainingSeconds,
                host = meeting.Host,
            }));
        }
    }

    /// <summary>The VIP screens' shared state: the recent meetings shown, the VIP meeting, the join dialog's regions.</summary>
    public class MyBoardRegion
    {
        private IRegionManager vJoinDialog;

        public static MyBoardRegion Instance { get; } = new MyBoardRegion();

        /// <summary>The program's region manager.</summary>
        public static IRegionManager RegionManager
        {
            get { return ServiceLocator.Current.GetInstance<IRegionManager>(); }
        }

        public ObservableCollection<RecentMeeting> RecentMeetings { get; } = new ObservableCollection<RecentMeeting>();

        public VIPMeetingViewModel VIPMeetingViewModel { get; } = new VIPMeetingViewModel();

        /// <summary>Whether a VIP join is under way.</summary>
        public bool IsVJoinMeeting { get; set; }

        /// <summary>The join dialog's region manager, with its ContentRegion.</summary>
        public IRegionManager VJoinDialog
        {
            get
            {
                if (this.vJoinDialog == null)
                {
                    this.vJoinDialog = new Microsoft.Practices.Prism.Regions.RegionManager();
                    var host = new ContentControl();
                    Microsoft.Practices.Prism.Regions.RegionManager.SetRegionManager(host, this.vJoinDialog);
                    Microsoft.Practices.Prism.Regions.RegionManager.SetRegionName(host, RegionNames.ContentRegion);
                }
                return this.vJoinDialog;
            }
        }

        /// <summary>Shows the meeting first in the recent meetings (once per meeting id).</summary>
        public void AddRecentMeeting2(RecentMeeting meeting)
        {
            foreach (var known in this.RecentMeetings.Where(m => m.meetingId == meeting.meetingId).ToList())
            {
                this.RecentMeetings.Remove(known);
            }
            this.RecentMeetings.Insert(0, meeting);
        }
    }
}
