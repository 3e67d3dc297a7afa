using global::CalviVel.ViewModels.Document;
using MeetingService;
using VBoard.Model;
using Xunit;

namespace CalviVel.Tests.Docs
{
    // The VIP join: the keypads hand their text on, and the join call goes to the meeting stand-in.
    public class VipJoinTests
    {
        [Fact]
        public void AWrongPasswordIsRefusedWithAMessageAndTheRightOneJoins()
        {
            var meeting = MeetingServer.Instance.Create("vip-host", "135790");

            var wrong = VBoardClient.JoinMeeting(meeting.ID, "000000");
            var right = VBoardClient.JoinMeeting(meeting.ID, "135790");

            Assert.False(wrong.ActionSucceeded);
            Assert.False(string.IsNullOrEmpty(wrong.Message));
            Assert.True(right.ActionSucceeded);
            Assert.Equal(meeting.ID, right.MeetingId);
            Assert.Equal(meeting.SysID, right.MeetingSysId);
            Assert.Equal(1, right.hostCount);
        }

        [Fact]
        public void TheKeypadsConfirmTheirTextOnlyOnceSomethingIsTyped()
        {
            var ids = new VIPMeetingIdKeyboardViewModel();
            ids.InitializeKeyboard();
            string confirmed = null;
            ids.Confirm.DataExecuted = p => confirmed = ids.Text;

            ids.InnerConfirm.Execute(null);
            Assert.Null(confirmed);
            foreach (var digit in "1234567")
            {
                if (ids.Number.CanExecute(digit.ToString()))
                    ids.Number.Execute(digit.ToString());
            }
            ids.InnerConfirm.Execute(null);

            Assert.Equal("123456", confirmed);
        }
    }
}
