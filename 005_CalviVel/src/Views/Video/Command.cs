// The command of the members list (gaps/005.md G8: Views/Video/Members.xaml.cs builds
// new Command(SelectMember)), written from that call.
namespace CalviVel.Views.Video
{
    using System;
    using CalviVel.Controls.Commands;

    /// <summary>Runs its action with the parameter as text (a member's session ID).</summary>
    public class Command : DefaultCommand
    {
        public Command(Action<string> execute)
            : base(parameter => execute(parameter as string))
        {
        }
    }
}
