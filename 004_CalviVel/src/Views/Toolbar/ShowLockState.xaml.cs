using System.Windows;
using System.Windows.Controls;
using CalviVel.Messages;
using CalviVel.Utility;

namespace CalviVel.Views.Toolbar
{
    /// <summary>
    /// ShowLockState.xaml 的交互逻辑
    /// </summary>
    public partial class ShowLockState : UserControl
    {
        /// <summary>
        /// Subscribing happens during construction, so events can arrive before the control is
        /// loaded or shown.
        /// </summary>
        public ShowLockState()
        {
            InitializeComponent();
            RegisterEvent();
        }
        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegisterEvent()
        {
            // UIEventFilter.Default decides which UIEvents are passed on to ProcessUIEvent.
            EventAggregator.Default.GetEvent<UIEvent>().Subscribe(ProcessUIEvent, UIEventFilter.Default);
        }
        /// <summary>
        /// 处理UIEvent
        /// </summary>
        /// <param name="e"></param>
        private void ProcessUIEvent(UIEventArgs e)
        {
            // The badge shows while the current meeting is locked; events may come from any thread.
            switch (e.EventType)
            {
                case UIEventType.LockMeeting:
                case UIEventType.MeetingDataUpdated:
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        var meeting = Global.CurrentMeeting;
                        Visibility = meeting != null && meeting.IsLocked ? Visibility.Visible : Visibility.Collapsed;
                    }));
                    break;
            }

        }
    }
}
