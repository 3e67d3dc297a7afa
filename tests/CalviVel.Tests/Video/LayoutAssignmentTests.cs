using System.Linq;
using System.Reflection;
using global::CalviVel.Data;
using global::CalviVel.Views.Video;
using VBoard.Events;
using Xunit;

namespace CalviVel.Tests.Video
{
    // Which sessions fill which cells of a layout as members come and go
    // (BaseLayoutViewModel.OnAssignedSessionChanged).
    public class LayoutAssignmentTests
    {
        readonly MeetingSessionManager meeting = new MeetingSessionManager();
        readonly BaseLayoutViewModel layout;
        int refreshes;   // the view's tiles (WPF, not here) take their cells again on each

        public LayoutAssignmentTests()
        {
            layout = new BaseLayoutViewModel { Meeting = meeting, PageSize = 4 };
            layout.PropertyChanged += (s, e) => refreshes += e.PropertyName == "VideoCellViewModels" ? 1 : 0;
        }

        // The handler the layout subscribes to the aggregator's AssignedSessionChangedEventArgs
        // (its subscription goes through Global's container, which needs WPF).
        void Changed(MeetingSession session)
        {
            typeof(BaseLayoutViewModel).GetMethod("OnAssignedSessionChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(layout, new object[] { meeting, new AssignedSessionChangedEventArgs { Value = session } });
        }

        MeetingSession Join(string id)
        {
            var session = new MeetingSession { SessionId = id, UserID = id };
            meeting.AddSession(session);
            Changed(session);
            return session;
        }

        void Leave(MeetingSession session)
        {
            meeting.RemoveSession(session);
            Changed(session);
        }

        string Cells() => string.Join(",", layout.VideoCellViewModels.Select(c => (c.Session?.SessionId ?? "-") + "/" + (c.StreamID ?? "-")));

        [Fact]
        public void ShownMembersKeepTheirCells_AndALeaversCellGoesToTheNextMember()
        {
            Join("a");
            Join("b");
            var c = Join("c");
            Assert.Equal("a/a,b/b,c/c,-/-", Cells());

            Join("d");
            Assert.Equal("a/a,b/b,c/c,d/d", Cells());

            Join("e");                        // a second page: the first stays as it is
            Assert.Equal("a/a,b/b,c/c,d/d", Cells());

            Leave(c);                         // e moves up to the first page, into c's cell
            Assert.Equal("a/a,b/b,e/e,d/d", Cells());
            Assert.Equal(5, refreshes);            // e's first arrival changed nothing shown
        }

        [Fact]
        public void WhenTheMeetingEnds_EveryCellIsFreed()
        {
            Join("a");
            Join("b");
            meeting.ClearSession();
            Changed(null);
            Assert.Equal("-/-,-/-,-/-,-/-", Cells());
        }
    }
}
