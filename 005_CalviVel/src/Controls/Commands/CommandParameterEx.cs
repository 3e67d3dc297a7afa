/*
 * Groups the control that raised an event, that event's arguments and a custom value, so a command
 * receives all three as one parameter.
 */
using System;
using System.Windows;

namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// Command参数类
    /// </summary>
    public class CommandParameterEx
    {
        /// <summary>
        /// 触发事件的控件
        /// </summary>
        private DependencyObject sender;
        /// <summary>
        /// 触发事件的事件参数
        /// </summary>
        private EventArgs eventArgs;
        /// <summary>
        /// 自定义参数
        /// </summary>
        private object parameter;

        public DependencyObject Sender
        {
            get { return sender; }
            set { sender = value; }
        }
        /// <summary>
        /// Typed as System.EventArgs, this property can hold the arguments of any event.
        /// </summary>
        public EventArgs EventArgs
        {
            get { return eventArgs; }
            set { eventArgs = value; }
        }
        public object Parameter
        {
            get { return parameter; }
            set { parameter = value; }
        }
    }
}
