/*
 * Models an on-screen keypad: Text holds the typed keys, PassWordText holds a parallel copy, and
 * MaxLength caps what Number and Confirm accept. Number appends a key, Backspace trims both
 * strings, and Confirm replaces the text or, after StartInput, reports it to the caller. The
 * parameterless constructor builds all the commands. The constructor with an input type runs it
 * first, then swaps in a Number that consults an optional filter. Only the visible-state
 * properties raise PropertyChanged; MaxLength, TextWidth and the command properties do not.
 */
using System;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Controls;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Toolbar
{
    /// <summary>
    /// 输入控件 ViewModel
    /// </summary>
    public class NumericKeyboardViewModel : NotificationObject
    {

        /// <summary>
        /// Number appends the key it receives to Text; a key that would pass MaxLength is ignored.
        /// </summary>
        private DefaultCommand<string> _Number;
        public DefaultCommand<string> Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        /// <summary>
        /// The default action replaces Text with the confirmed string unless that string is longer
        /// than MaxLength; owners such as JoinMeetingViewModel and StartInput also set
        /// DataExecuted.
        /// </summary>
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
            set { isVisible = value; RaisePropertyChanged("IsVisible"); }
        }

        private bool _Focus;
        public bool Focus
        {
            get { return _Focus; }
            set { _Focus = value; RaisePropertyChanged("Focus"); }
        }
        private int _CaretIndex;
        public int CaretIndex
        {
            get { return _CaretIndex; }
            set { _CaretIndex = value; RaisePropertyChanged("CaretIndex"); }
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
            set { _Placeholder = value; RaisePropertyChanged("Placeholder"); }
        }

        private string _Error;
        public string Error
        {
            get { return _Error; }
            set { _Error = value; RaisePropertyChanged("Error"); }
        }
        private string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                _Text = value;
                RaisePropertyChanged("Text");
            }
        }

        private string _PassWordText;
        public string PassWordText
        {
            get { return _PassWordText; }
            set { _PassWordText = value; RaisePropertyChanged("PassWordText"); }
        }

        /// <summary>
        /// Starts at 0, so a keypad built without a length and never given one refuses every key: a
        /// one-key text already exceeds it.
        /// </summary>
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
             // A key press on an unfocused keypad sets Focus; the command parameter is not read.
             KeyDown = new Microsoft.Practices.Prism.Commands.DelegateCommand<CommandParameterEx>((par) =>
             {
                 if(Focus==false)
                  RegisterEvent();
             });

            Number = new DefaultCommand<string>((text) =>
            {
                // Text starts null here, and null plus "5" is "5". With MaxLength 6 and Text
                // "12345", "6" is added and a following "7" (length 7) is dropped. PassWordText is
                // not touched.
                if ((Text + text).Length > MaxLength) return;
                Text += text;
            });
            Confirm = new DefaultCommand<string>((text) =>
            {
                if (text.Length > MaxLength) return;
                Text = text;
            });


            // Backspace trims PassWordText with Text while it has characters; a key that an input
            // filter put in itself is in Text alone.
            Backspace = new DelegateCommand(() =>
            {
                           if (Text != null && Text.Length > 0)
                           { 
                               Text = Text.Remove(Text.Length-1, 1);
                               // Once PassWordText is empty, only Text loses a character.
                               if (PassWordText.Length > 0)
                                   PassWordText = PassWordText.Remove(PassWordText.Length-1, 1);

                       }
            });



        }
        /// <summary>
        /// A keypad that takes up to maxLength characters, one key at a time (Number gets one key);
        /// the input filter, when given, may refuse a key (false) or put it in itself.
        /// </summary>
        public NumericKeyboardViewModel(InputType inputType, int maxLength)
            : this(inputType, maxLength, null)
        {
        }

        public NumericKeyboardViewModel(InputType inputType, int maxLength, Func<string, bool> input)
            : this()
        {
            // this() has already run, so KeyDown, Confirm and Backspace come from it, and only
            // Number is replaced below.
            this.InputType = inputType;
            this.MaxLength = maxLength;
            this.Text = "";
            Number = new DefaultCommand<string>((key) =>
            {
                string before = Text;
                if (input != null && !input(key)) return;
                // A filter that put the key in itself has changed Text already.
                if (Text == before && before.Length + key.Length <= MaxLength)
                {
                    Text = before + key;
                    PassWordText += key;
                }
            });
        }

        public InputType InputType { get; private set; }

        /// <summary>
        /// Opens the keypad for the view with empty text and the caret at caretIndex. Confirming
        /// gives result the confirm step's button and confirmed the text.
        /// </summary>
        public void StartInput(UserControl view, int caretIndex, ConfirmDialogType confirmType, Action<ConfirmDialogType> result, Action<string> confirmed)
        {
            Text = "";
            PassWordText = "";
            CaretIndex = caretIndex;
            IsVisible = true;
            Focus = true;
            Confirm.DataExecuted = (text) =>
            {
                result(confirmType);
                confirmed(Text);
            };
        }

        private void RegisterEvent()
        {
            Focus = true;
        }

        /// <summary>
        /// Only RegionDirty triggers a reset; every other event is ignored.
        /// </summary>
        void ProcessUIEvent(UIEventArgs e)
        {
            if (e.UIEventArg == UIEvent.RegionDirty)
            {
                
                  Reset();
               
            }
        }

       
        /// <summary>
        /// Clears only when Text has characters; when Text is empty, PassWordText and CaretIndex
        /// keep their values.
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
            // The interpolated 0 appends the character "0", so "12" becomes "120", with no
            // MaxLength check.
            this.Text = $"{this.Text}{0}";
        }

        private bool IsValidText()
        {
            // True only for one or more ASCII letters or digits: "A1b2" passes, while "12-3" and
            // an empty Text fail. A null Text makes Regex.IsMatch throw.
            string pattern = "^[a-zA-Z0-9]+$";
            if (System.Text.RegularExpressions.Regex.IsMatch(Text, pattern) == false)
            {
                return false;
            }
            return true;
        }
    }
}
