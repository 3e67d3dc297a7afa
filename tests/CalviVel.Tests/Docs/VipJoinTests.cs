/*
 * Checks that InnerConfirm on the meeting-id keypad hands the typed text to Confirm.DataExecuted
 * only once something has been typed.
 */
using global::CalviVel.ViewModels.Document;
using Xunit;

namespace CalviVel.Tests.Docs
{
    // The VIP join's keypads hand their text on.
    public class VipJoinTests
    {
        [Fact]
        public void TheKeypadsConfirmTheirTextOnlyOnceSomethingIsTyped()
        {
            var ids = new VIPMeetingIdKeyboardViewModel();
            ids.InitializeKeyboard();
            string confirmed = null;
            ids.Confirm.DataExecuted = p => confirmed = ids.Text;

            ids.InnerConfirm.Execute(null);
            Assert.Null(confirmed);
            // Seven digits are offered, but Number.CanExecute refuses the seventh, so the text
            // stops at "123456".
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
