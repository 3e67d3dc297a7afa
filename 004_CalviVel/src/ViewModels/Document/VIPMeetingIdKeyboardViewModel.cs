/*
 * An on-screen numeric keypad that collects a meeting id of at most six characters in Text. Number
 * appends a key, Backspace removes the last character, and Clear empties the text. Showing the pad
 * (Vis = true) resets the text and requests focus. InnerConfirm passes the typed text to Confirm,
 * which the owner supplies or InitializeKeyboard sets up. KeyDown turns physical digit keys into
 * their characters, and any change to the Items key list is saved to application data.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using Microsoft.Practices.Prism;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// VIP会议客户标识输入
    /// </summary>
    public class VIPMeetingIdKeyboardViewModel : NotificationObject
    { 
        /// <summary>
        /// This fixed limit of 6 is enforced only by Number's can-execute check.
        /// </summary>
        public int MaxLength
        {
            get { return 6; }
        }

        /// <summary>
        /// 区域管理器
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// The owner can set Confirm directly, but InitializeKeyboard replaces whatever was set
        /// before.
        /// </summary>
        public DefaultCommand<string> Confirm { get; set; }

        public DefaultCommand<string> InnerConfirm { get; private set; }

        public DefaultCommand<string> Number { get; private set; }

        public ICommand Backspace { get; private set; }

        public ICommand Clear { get; private set; }

        public DelegateCommand<CommandParameterEx> KeyDown { get; private set; }


        /// <summary>
        /// Text starts empty rather than null, so Backspace can read its Length before the pad is
        /// ever shown.
        /// </summary>
        private string _Text = "";
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }


        private bool _Vis;
        public bool Vis
        {
            get { return _Vis; }
            set
            {
                _Vis = value;
                // Only showing the pad resets and focuses it; hiding it keeps the text as typed.
                if (value)
                {
                    Reset();
                    Focus = true;
                }
            }
        }


        private bool _Focus;
        public bool Focus
        {
            get { return _Focus; }
            set { _Focus = value; }
        }

        private ObservableCollection<string> _MeetingIds = new ObservableCollection<string>();
        public ObservableCollection<string> Items
        {
            get { return _MeetingIds; }
            set { _MeetingIds = value; }
        }

        public VIPMeetingIdKeyboardViewModel()
        {
            // This replaces the collection created by the field initializer. The change handler is
            // attached only after the ten digits are filled in, so the initial fill triggers no
            // save.
            this.Items = new ObservableCollection<string>(new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" });
            this.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(MeetingIds_CollectionChanged);

            // The command's own parameter is ignored and the current Text is what gets forwarded.
            // Nothing happens while Confirm is null or its can-execute check rejects the text.
            this.InnerConfirm = new DefaultCommand<string>(p =>
                { 
                    //会议封面界面将函数直接传入
                    if (Confirm != null && Confirm.CanExecute(Text))
                        Confirm.Execute(Text);
                });
            // A key is accepted only while Text is null or shorter than 6 and the key measures
            // length 1 by Signal.Common.StringLength. For example, "12345" plus "6" gives
            // "123456", after which Number is disabled. A null Text plus "7" gives "7".
            this.Number = new DefaultCommand<string>(p => { Text += p; }, p => { return (Text == null || Text.Length < MaxLength) && Signal.Common.StringLength(p) == 1; });
            this.Backspace = new DelegateCommand(() => 
                {
                    if (Text.Length > 0)
                    {
                        Text = Signal.Common.RemoveLast(Text);
                    }
                    else
                    {
                        this.Vis = false;
                    }
                },() =>
                {
                    return Text != null && Text.Length > 0;
                });
            this.Clear = new DelegateCommand( () =>
                {
                    // Clear sets null rather than an empty string. The next digit still works,
                    // because null + "1" gives "1", and both can-execute checks test for null
                    // first.
                    Text = null;
                },() => 
                    { 
                        return Text != null && Text.Length > 0; 
                    }); 
                
            this.KeyDown = new DelegateCommand<CommandParameterEx>(p =>
                {
                    // Both top-row names (D0 to D9) and numeric-pad names (NumPad0 to NumPad9) are
                    // matched as strings, and each writes its digit back into the same parameter
                    // object.
                    string key = p.Key;
                    switch (key)
                    {
                        case "D0":
                        case "NumPad0":
                            p.Value = "0";
                            break;
                        case "D1":
                        case "NumPad1":
                            p.Value = "1";
                            break;
                        case "D2":
                        case "NumPad2":
                            p.Value = "2";
                            break;
                        case "D3":
                        // Every digit key maps to its own character, as on the password pad; keys
                        // not listed leave the parameter untouched.
                        case "NumPad3":
                            p.Value = "3";
                            break;
                        case "D4":
                        case "NumPad4":
                            p.Value = "4";
                            break;
                        case "D5":
                        case "NumPad5":
                            p.Value = "5";
                            break;
                        case "D6":
                        case "NumPad6":
                            p.Value = "6";
                            break;
                        case "D7":
                        case "NumPad7":
                            p.Value = "7";
                            break;
                        case "D8":
                        case "NumPad8":
                            p.Value = "8";
                            break;
                        case "D9":
                        case "NumPad9":
                            p.Value = "9";
                            break;
                    }
                });
        }


        /// <summary>
        /// 更新常用会议ID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeetingIds_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every add, remove or replace in Items copies the whole list into the application
            // constants and saves at once, so each change costs one write.
            CalviVel.Data.AppData.Current.Constants.MeetingIds = new ObservableCollection<string>(Items);
            CalviVel.Data.AppData.Current.Save();
        }

        /// <summary>
        /// Confirm takes the typed id (KeyboardConfirm), once there is one (CanKeyboardConfirm).
        /// </summary>
        public void InitializeKeyboard()
        {
            // This must run, or the owner must set Confirm, before InnerConfirm can do anything.
            this.Confirm = new DefaultCommand<string>(KeyboardConfirm, CanKeyboardConfirm);
        }

        /// <summary>
        /// 重置输入值
        /// </summary>
        private void Reset()
        {
            Text = "";
        }

        /// <summary>
        /// 键盘输入字母数字
        /// </summary>
        /// <param name="value"></param>
        private void KeyboardConfirm(string value)
        {
            // The id is taken: the pad closes, and the owner's DataExecuted goes on with it.
            this.Vis = false;
        }

        /// <summary>
        /// 按键是否可按
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool CanKeyboardConfirm(string value)
        {
            // A null or empty text disables confirming, so an empty id can never be passed on.
            if (string.IsNullOrEmpty(this.Text))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 跳转键盘
        /// </summary>
        private void IAlphaCommandConfirm(string key)
        {
        }

        /// <summary>
        /// 跳转键盘是否可以点击
        /// </summary>
        /// <returns></returns>
        private bool IAlphaCommandCanConfirm(string a)
        {
            return true;
        }

        /// <summary>
        /// 跳转键盘
        /// </summary>
        private void NumberInnerConfirm(string key)
        {
        }

        /// <summary>
        /// 跳转键盘是否可以点击
        /// </summary>
        /// <returns></returns>
        private bool NumberInnerCanConfirm(string a)
        {
            return true;
        }

        /// <summary>
        /// 键盘按下事件（选择摄像头页面）
        /// </summary>
        private void OnKeyDown(CommandParameterEx p)
        {
        }
    }
}
