/*
 * Non-generic DefaultCommand that fixes the parameter type to object. Its two private helpers are
 * RunTarget, whose RunAction has an Action<object> signature, and CommandTarget, which pairs
 * ExecuteAction with CheckCanExecute.
 */
using System.Runtime.CompilerServices;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// 默认命令实现类
    /// </summary>
    public class DefaultCommand : DefaultCommand<object>
    {
        private sealed class RunTarget
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RunTarget()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void RunAction(object p)
            {
            }
        }

        private sealed class CommandTarget
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public CommandTarget()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ExecuteAction(object p)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool CheckCanExecute(object p2)
            {
                // Every parameter, null included, is reported as executable.
                return true;
            }
        }
    }
}
