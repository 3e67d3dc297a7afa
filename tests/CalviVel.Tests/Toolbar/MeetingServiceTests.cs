using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using global::CalviVel.Data;
using global::CalviVel.Events;
using global::CalviVel.Toolbar;
using global::CalviVel.Utility;
using global::CalviVel.ViewModels.Meeting;
using global::CalviVel.ViewModels.Toolbar;
using global::CalviVel.ViewModels.Video;
using global::CalviVel.Views.Meeting;
using MeetingService;
using Xunit;

namespace CalviVel.Tests.Toolbar
{
    // The meeting service stand-in through its callers in the program: the hand-over to the video
    // screen and its meeting state, the free-meeting and video leave calls and the member row
    // actions. One class: the service's client is static.
    public class MeetingServiceTests
    {
        /// <summary>
        /// Runs before any instance constructor, so the aggregator exists before EventBus is
        /// subscribed.
        /// </summary>
        static MeetingServiceTests()
        {
            // The program's one aggregator, as the core tests register it in the service locator.
            RuntimeHelpers.RunClassConstructor(typeof(global::CalviVel.Tests.Core.EventHubTests).TypeHandle);
        }

        /// <summary>
        /// Guarded by a lock in both the subscriber and Events, so adding and reading never
        /// overlap.
        /// </summary>
        private readonly List<UIEventArgs> events = new List<UIEventArgs>();

        /// <summary>
        /// xUnit builds a new instance for each test, so the hand-over registration and the
        /// subscription run before every test.
        /// </summary>
        public MeetingServiceTests()
        {
            MeetingHandover.Register();
            EventBus.UIEvent.Subscribe(e => { lock (this.events) this.events.Add(e); });
        }

        private List<UIEventArgs> Events(UIEventType type)
        {
            lock (this.events) return this.events.Where(e => e.Type == type).ToList();
        }

        private static Responsor Answer(Responsor responsor)
        {
            Responsor answer = null;
            responsor.RequestCallback = r => answer = r;
            return answer;
        }

        [Fact]
        public void AnEnteredMeetingsMembersReachTheMeetingStateAndLeavingClearsIt()
        {
            FunctionControler.UserID = "lead";
            // The creator's ticket carries the new meeting's ID, which the other user then joins.
            var id = Answer(FunctionControler.CreateMeeting("3")).Ticket.MeetingID;
            FunctionControler.UserID = "attendee";
            Answer(FunctionControler.JoinMeeting(id, "3"));
            var meeting = MeetingSessionManager.Current;

            Assert.Equal(id, meeting.MeetingID);
            // Members are listed in join order, with the creator as host.
            Assert.Equal(new[] { "lead", "attendee" }, meeting.SessionsSnap.Select(s => s.UserID));
            Assert.Equal("lead", meeting.Host.UserID);
            VPChannelViewModel.MeetingNormalLeaveRoom();
            Assert.False(meeting.InMeeting);
            Assert.Empty(meeting.Sessions);
        }

        [Fact]
        public void AtTheEndOfTheFreeTimeAMemberLeavesAndTheHostEndsTheMeeting()
        {
            FunctionControler.UserID = "teacher";
            var id = Answer(FunctionControler.CreateMeeting("")).Ticket.MeetingID;
            FunctionControler.UserID = "pupil";
            Answer(FunctionControler.JoinMeeting(id, ""));

            // The joined pupil is not the main user.
            Assert.False(MeetingManager.GetMeetingManager().IsMainUserState);
            VPChannelViewModel.MeetingNormalLeaveRoom();
            // A member's leave removes only that member and keeps the meeting.
            Assert.Equal(new[] { "teacher" }, MeetingServer.Instance.Find(id).Members.Select(m => m.UserID));

            FunctionControler.UserID = "teacher";
            // The teacher rejoins so the client again acts as host; the main-user state turns
            // true.
            Answer(FunctionControler.JoinMeeting(id, ""));
            Assert.True(MeetingManager.GetMeetingManager().IsMainUserState);
            VPChannelViewModel.Meeting_ChairManLeaveRoom();

            Assert.Null(MeetingServer.Instance.Find(id));
            Assert.Null(FunctionControler.Current);
            // Each of the two leaves raised ExitVideo with the meeting ID.
            Assert.Equal(2, Events(UIEventType.ExitVideo).Count(e => (string)e.Parameter == id));
        }

        [Fact]
        public void LeavingTheVideoLeavesTheMeeting_AndTheHostsEndClosesIt()
        {
            FunctionControler.UserID = "host";
            var id = Answer(FunctionControler.CreateMeeting("")).Ticket.MeetingID;
            FunctionControler.UserID = "guest";
            Answer(FunctionControler.JoinMeeting(id, ""));

            MeetingHandover.Leave();          // 离开会议
            Assert.Equal(new[] { "host" }, MeetingServer.Instance.Find(id).Members.Select(m => m.UserID));

            FunctionControler.UserID = "host";
            Answer(FunctionControler.JoinMeeting(id, ""));
            // SelfEnd makes the next Leave end the meeting instead of only leaving it.
            global::CalviVel.Models.VideoConstants.VideoEnd = global::ZenveDex.Models.VideoEnd.SelfEnd;   // 结束会议
            MeetingHandover.Leave();
            Assert.Null(MeetingServer.Instance.Find(id));
            // After Leave has ended the meeting, VideoEnd is back to None.
            Assert.Equal(global::ZenveDex.Models.VideoEnd.None, global::CalviVel.Models.VideoConstants.VideoEnd);
        }

        [Fact]
        public void TheHostMutesPutsOnTheMainScreenAndRemovesAMember()
        {
            FunctionControler.UserID = "chair";
            var id = Answer(FunctionControler.CreateMeeting("1")).Ticket.MeetingID;
            FunctionControler.UserID = "member";
            Answer(FunctionControler.JoinMeeting(id, "1"));
            // The row's SessionID matches the joined user's ID, and the permission flags let its
            // commands run.
            var row = new MeetingMemberDataModel { SessionID = "member", HasPermisson = true, ShowKick = true, IsAudioOn2 = true };
            var member = MeetingServer.Instance.Find(id).Find("member");

            row.MuteCommand.Execute(null);
            row.SwitchHostCommand.Execute(null);
            Assert.True(member.AudioMuted);
            Assert.Equal("member", MeetingServer.Instance.Find(id).MainScreen);

            row.KickCommand.Execute(null);
            Assert.Null(MeetingServer.Instance.Find(id).Find("member"));
            // With the member gone, the row's commands can no longer run.
            Assert.False(row.KickCommand.CanExecute(null));
            Assert.False(row.ChangeCameraStateCommand.CanExecute(null));
        }
    }
}
