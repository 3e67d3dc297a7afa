using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using Microsoft.Practices.Unity;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using CalviVel.Events;
using CalviVel.Events.Toolbar;
using CalviVel.Events.Toolbar.Eraser.Events;
using CalviVel.Events.Message;
using CalviVel.Events.WhiteBoard.MeetingServerShare;
using System.Windows.Controls;
using CalviVel.Events.Common;
using CalviVel.Views.Toolbar;
using CalviVel.ViewModels.Dialog;
using System.Windows;
using VPSDK;
using VPNetwork.instance;
using CalviVel.ViewModels.Login;
using VPSDK.SA;
using VPSDK.RV;
using System.Windows.Threading;
using CalviVel.Events.Notification.User;
using CalviVel.Events.Notification;
using CalviVel.Events.Meeting;
using System.Drawing.Drawing2D;
using CalviVel.Events.Whiteboard;
using CalviVel.ViewModels.Notification;
using CalviVel.Utility;
using VPSDK.Doc;
using VPSDK.SlideShow;
using CalviVel.Events.Network.NetworkSetting;
using Calvivel.Log.dymaicLog;
using CalviVel.Controls;
using VUtils.SourceProvider;
using CalviVel.Events.ThirdPartyTask;

namespace CalviVel.ViewModels.Toolbar
{
    /// <summary>
    /// 输入控件 ViewModel
    /// </summary>
    public class NumericKeyboardViewModel : NotificationObject
    {

        /// <summary>
        /// Number replaces Text with the whole string it receives; input longer than MaxLength is
        /// ignored rather than cut down.
        /// </summary>
        private DefaultCommand<string> _Number;
        public DefaultCommand<string> Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private DefaultCommand<string> _Confirm;
        public DefaultCommand<string> Confirm
        {
            get { return _Confirm; }
            set { _Confirm = value; }
        }
        private double textWidth;
        public double TextWidth
        {
            get { return textWidth; }
            set { textWidth = value; }
        }

       

        private DelegateCommand<CommandParameterEx> _KeyDown;
        public DelegateCommand<CommandParameterEx> KeyDown
        {
            get { return _KeyDown; }
            set { _KeyDown = value; }
        }

        private bool isVisible=false;
        public bool IsVisible
        {
            get 
            {
                return isVisible; 
            }
            set { isVisible = value; }
        }

        private bool _Focus;
        public bool Focus
        {
            get { return _Focus; }
            set { _Focus = value; }
        }
        private int _CaretIndex;
        public int CaretIndex
        {
            get { return _CaretIndex; }
            set { _CaretIndex = value; }
        }
        private ICommand _Backspace;
        public ICommand Backspace
        {
            get { return _Backspace; }
            set { _Backspace = value; }
        }
        private CharacterCasing _CharacterCasing;
        public CharacterCasing CharacterCasing
        {
            get { return _CharacterCasing; }
            set { _CharacterCasing = value; }
        }
        private string _Placeholder;
        public string Placeholder
        {
            get { return _Placeholder; }
            set { _Placeholder = value; }
        }

        private string _Error;
        public string Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
            }
        }

        private string _PassWordText;
        public string PassWordText
        {
            get { return _PassWordText; }
            set { _PassWordText = value; }
        }

        private int _MaxLength;
        public int MaxLength
        {
            get { return _MaxLength; }
            set { _MaxLength = value; }
        }

        private bool _IsPasswordState = true;
        public bool IsPasswordState
        {
            get { return _IsPasswordState; }
            set { _IsPasswordState = value; }
        }
        public NumericKeyboardViewModel()
        {
            PassWordText = "";
             // A key press while not focused only sets Focus; the key itself is not handled here.
             KeyDown = new Microsoft.Practices.Prism.Commands.DelegateCommand<CommandParameterEx>((par) =>
             {
                 if(Focus==false)
                  RegisterEvent();
             });

            Number = new DefaultCommand<string>((text) =>
            {
                if (text.Length > MaxLength) return;
                Text = text;
            });
            Confirm = new DefaultCommand<string>((text) =>
            {
                if (text.Length > MaxLength) return;
                Text = text;
            });


            // Backspace assumes PassWordText is at least as long as Text. If it is empty while
            // Text is not, Remove throws.
            Backspace = new DelegateCommand(() =>
            {
                           if (Text != null && Text.Length > 0)
                           { 
                               Text = Text.Remove(Text.Length-1, 1);
                               PassWordText = PassWordText.Remove(PassWordText.Length-1, 1);

                       }
            });



        }
        private void RegisterEvent()
        {
            Focus = true;
        }

        void ProcessUIEvent(UIEventArgs e)
        {
            if (e.UIEventArg == UIEvent.RegionDirty)
            {
                
                  Reset();
               
            }
        }

       
        /// <summary>
        /// Clearing only happens when Text is non-empty, so a stale PassWordText stays behind if
        /// Text is already empty.
        /// </summary>
        public void Reset()
        {
            if (Text != null && Text.Length > 0)
            {
                Text = "";
                PassWordText = "";
                CaretIndex = 0;
            }
        }

        private void AppendZero()
        {
            // The format item is the integer 0, so "12" becomes "120".
            this.Text = $"{this.Text}{0}";
        }

        private bool IsValidText()
        {
            // One or more ASCII letters or digits. An empty Text fails, and a null Text makes
            // IsMatch throw.
            string pattern = "^[a-zA-Z0-9]+$";
            if (System.Text.RegularExpressions.Regex.IsMatch(Text, pattern) == false)
            {
                return false;
            }
            return true;
        }
    }
}
