using System;

namespace CalviVel.Utility
{
    public class UIEventArgs : EventArgs
    {
        public UIEventType Type { get; private set; }

        public object Parameter { get; private set; }

        /// <summary>
        /// Parameter defaults to null, so handlers must allow for a missing value; both properties
        /// are set only here.
        /// </summary>
        public UIEventArgs(UIEventType command, object parameter = null)
        {
            this.Type = command;
            this.Parameter = parameter;
        }
    }

    public class VideoOperate
    {
        /// <summary>
        /// 发送事件通知
        /// </summary>
        /// <param name="id">消息Id</param>
        public static void PushMessage(string id, object obj = null)
        {
        }
    }
}
