/*
 * Modal prompt window. The static Show builds a MessageBox, puts the message into Child, and hooks
 * a Loaded handler that focuses the window. It then blocks in ShowDialog until a button or Escape
 * closes the window, and returns the result to the caller. Commands holds data items for the
 * buttons; Background and Content on those items raise change notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;

namespace CalviVel.Controls
{
    /// <summary>
    /// 提示框
    /// </summary>
    public partial class MessageBox : System.Windows.Window
    {
        /// <summary>
        /// 按钮命令数据类型
        /// </summary>
        public class CommandDataModel : NotificationObject
        {
            /// <summary>
            /// 按钮命令数据模型构造函数
            /// </summary>
            public CommandDataModel()
            {
            }
            /// <summary>
            /// 按钮命令
            /// </summary>
            public DefaultCommand Command { get; set; }
            /// <summary>
            /// 背景色
            /// </summary>
            private Brush background;
            /// <summary>
            /// Setting Background or Content raises PropertyChanged through Prism's
            /// NotificationObject so bound button visuals refresh. Command raises nothing, so
            /// replacing it after display is not announced.
            /// </summary>
            public Brush Background
            {
                get
                {
                    return background;
                }
                set
                {
                    background = value;
                    RaisePropertyChanged(() => Background);
                }
            }
            /// <summary>
            /// 内容
            /// </summary>
            private object content;
            public object Content
            {
                get
                {
                    return content;
                }
                set
                {
                    content = value;
                    RaisePropertyChanged(() => Content);
                }
            }
        }
        private bool _disableCancelCommand, _disableConfirmCommand;
        private object _Child = null;
        private ObservableCollection<CommandDataModel> commands = new ObservableCollection<CommandDataModel>();
        /// <summary>
        /// 按钮命令列表
        /// </summary>
        public ObservableCollection<CommandDataModel> Commands
        {
            get { return commands; }
            // The setter is private, so callers change the one collection's items rather than
            // replace it.
            private set { commands = value; }
        }

        public MessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 消息提示框
        /// </summary>
        /// <param name="message">消息提示内容</param>
        public static bool? Show(string message, bool showMask = true, Window parent = null)
        {
            MessageBox win = new MessageBox();
            if (parent != null)
                win.Owner = parent;
            win.ShowMask = showMask;
            win.HideCloseButton = false;
            // Subscribed on the new instance before ShowDialog, so the window takes keyboard focus
            // once it has loaded.
            win.Loaded += win.PopupWindow_Loaded;
            win.Child = message;


            // Blocks until the window closes and returns its DialogResult: true from the confirm
            // button, false from the close button or Escape.
            return win.ShowDialog();
        }

        private bool showMask = true;
        public bool ShowMask
        {
            get
            {
                return showMask;
            }
            set
            {
                showMask = value;
            }
        }

        private bool hideCloseButton = false;

        public bool HideCloseButton
        {
            get
            {
                return hideCloseButton;
            }
            set
            {
                hideCloseButton = value;
                // Reads btCancer directly, so this setter works only after InitializeComponent has
                // created that element. Show sets it to false, which makes the button visible.
                if (hideCloseButton)
                {
                    btCancer.Visibility = Visibility.Collapsed;
                }
                else
                    btCancer.Visibility = Visibility.Visible;
            }
        }

        private void PopupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            MessageBox window = sender as MessageBox;
            // A sender that is not a MessageBox closes the window with no result set instead of
            // focusing it.
            if (window == null)
            {
                Close();
                return;
            }
            window.Focus();
        }

        /// <summary>
        /// 父窗体。
        /// </summary>
        /// <value>The parent.</value>
        public new Window Owner
        {
            get
            {
                return base.Owner;
            }
            set
            {
                base.Owner = value;
            }
        }

        /// <summary>
        ///  自定义内容
        /// </summary>
        public object Child
        {
            // Plain field with no change notification; Show fills it with the message before the
            // window is displayed.
            get { return _Child; }
            set { _Child = value; }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes the window with false. This override does not call the base handler,
            // so other keys skip Window's own OnKeyDown.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // WPF allows DialogResult only on a window opened with ShowDialog and throws
                // InvalidOperationException otherwise, so these close paths expect the Show route.
                DialogResult = false;
                Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #region 确认窗口
        private void OnConfirmWindowButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnCloseWindowButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion
       
    }
}
