/*
 * An on-screen numeric keypad for a meeting password, kept in Text. Number appends keys with no
 * length limit, and Backspace removes the last character or closes the pad when the text is empty.
 * Showing the pad (Vis = true) resets the text to an empty string and requests focus. InnerConfirm
 * hands the text to Confirm, which InitializeKeyboard sets up. KeyDown maps digit key names to
 * their characters, as on the meeting-id pad.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using Microsoft.Practices.Prism;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// VIP会议密码输入
    /// </summary>
    public class VIPPasswordKeyboardViewModel : NotificationObject
    { 

        public DefaultCommand<string> Confirm { get; set; }

        public DefaultCommand<string> InnerConfirm { get; private set; }

        public DefaultCommand<string> Number { get; private set; }

        public ICommand Backspace { get; private set; }

        public DelegateCommand<CommandParameterEx> KeyDown { get; private set; }

        /// <summary>
        /// Text stays null until the pad is first shown. Backspace reads Text.Length without a null
        /// check, so it needs the pad to have been shown first.
        /// </summary>
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        private bool _Vis = false;
        public bool Vis
        {
            get { return _Vis; }
            set
            {
                _Vis = value;
                if (value)
                {
                    this.Text = "";
                    Focus = true;
                }
            }
        }

        public VIPPasswordKeyboardViewModel()
        {
            this.InnerConfirm = new DefaultCommand<string>(InnerCommandConfirm);
            // There is no can-execute check, so any string is appended and the length is
            // unlimited; for example, "12" plus "3" gives "123".
            this.Number = new DefaultCommand<string>(p=>{Text+=p;});
            this.Backspace = new DelegateCommand(()=>
            {
                // Backspace has no can-execute guard, so pressing it on empty text reaches the
                // else branch and closes the pad.
                if (Text.Length > 0)
                {
                    Text = Signal.Common.RemoveLast(Text);
                }
                else
                {
                    this.Vis = false;
                }
            });

            // Only the twenty digit key names are mapped; any other key leaves p.Value as it was.
            this.KeyDown = new DelegateCommand<CommandParameterEx>(p =>
            {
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

            // Focus stays false until the pad is shown through Vis.
            this.Focus = false;

            
        }

        private bool _Focus;
        public bool Focus
        {
            get { return _Focus; }
            set { _Focus = value; }
        }




        /// <summary>
        /// 键盘输入字母数字
        /// </summary>
        /// <param name="value"></param>
        private void KeyboardConfirm(string value)
        {
            // The password is taken: the pad closes, and the owner's DataExecuted goes on with it.
            this.Vis = false;
        }

        /// <summary>
        /// Confirm takes the typed password (KeyboardConfirm), once there is one (CanKeyboardConfirm).
        /// </summary>
        public void InitializeKeyboard()
        {
            // Until this runs, Confirm is null and InnerCommandConfirm does nothing.
            this.Confirm = new DefaultCommand<string>(KeyboardConfirm, CanKeyboardConfirm);
        }

        /// <summary>
        /// 按键是否可按
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool CanKeyboardConfirm(string value)
        {
            // A null or empty password keeps Confirm disabled.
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

        private void InnerCommandConfirm(string key) 
        {
            // The key argument is ignored and the current Text is forwarded. When the text is
            // empty, the can-execute check stops the call.
            if (Confirm != null && Confirm.CanExecute(Text))
                Confirm.Execute(Text);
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
