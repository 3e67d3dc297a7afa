using System.Collections.Generic;
using global::CalviVel.Controls.Commands;
using Xunit;

namespace CalviVel.Tests.Core
{
    public class CommandTests
    {
        [Fact]
        public void DataExecutedRunsAfterTheCommandWithTheSameArgument()
        {
            var calls = new List<string>();
            var keypadNumber = new DefaultCommand<string>(text => calls.Add("number " + text));
            keypadNumber.DataExecuted = text => calls.Add("changed " + text);

            keypadNumber.Execute("7");

            Assert.Equal(new[] { "number 7", "changed 7" }, calls);
        }

        [Fact]
        public void ANullParameterGivesTheValueTypeDefaultAndThePredicateDecides()
        {
            int? received = null;
            var command = new DefaultCommand<int>(i => received = i, i => i < 6, null, "输入");

            Assert.True(command.CanExecute(null));
            Assert.False(command.CanExecute(6));
            command.Execute(null);

            Assert.Equal(0, received);
        }
    }
}
