using System.Windows;
using System.Windows.Controls;
using CalviVel.Core.Interfaces;
using CalviVel.Messages;
using CalviVel.Models;
using CalviVel.Service;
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
            switch (e.EventType)
            {
                case EventSource.UI:
                case EventSource.Actux:
                case EventSource.Unity3d:
                    break;
            }

        }
    }
}
