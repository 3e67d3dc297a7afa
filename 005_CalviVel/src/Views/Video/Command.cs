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
