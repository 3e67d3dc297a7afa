/*
 * A command over object parameters: both constructors pass their actions unchanged to
 * DefaultCommand<object>.
 */
using System;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// 默认命令
    /// </summary>
    public class DefaultCommand : DefaultCommand<object>
    {
        public DefaultCommand(Action<object> executeAction)
            : base(executeAction)
        {
        }

        public DefaultCommand(Action<object> executeAction, Func<object, bool> canExecuteAction)
            : base(executeAction, canExecuteAction)
        {
        }
    }
}
