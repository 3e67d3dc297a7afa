/*
 * Runs the join-meeting panel through two numeric keypads, one for the meeting number (up to 9
 * keys) and one for the password (up to 6). Confirm on either keypad reads both keypads' Text and
 * calls JoinMeeting. JoinMeeting fills the join parameters with the logged-in account's token,
 * logs the attempt and sends the request. Each keypad's Number callback mirrors typed keys into
 * its PassWordText. The Back command and a successful join both call BackCallback, so the owner
 * closes the panel in one place.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using Calvivel.Log;
using CalviVel.Views.Toolbar;
using System.Windows;
using Calvivel.Log.dymaicLog;
using Microsoft.Practices.Prism.Commands;

namespace CalviVel.ViewModels.Toolbar
{
    public class JoinMeetingViewModel: NotificationObject
    {
        private Action _BackCallback;
        public Action BackCallback
        {
            get { return _BackCallback; }
            set { _BackCallback = value; }
        }

        private ICommand _Back;
        public ICommand Back
        {
            get { return _Back; }
            private set { _Back = value; }
        }

        private ICommand _BackToJoinMeeting;
        public ICommand BackToJoinMeeting
        {
            get { return _BackToJoinMeeting; }
            set { _BackToJoinMeeting = value; }
        }


        private NumericKeyboardViewModel _InputMeetingIDNumericKeyboard;
        public NumericKeyboardViewModel InputMeetingIDNumericKeyboard
        {
            get { return _InputMeetingIDNumericKeyboard; }
            set { _InputMeetingIDNumericKeyboard = value; }
        }

        private NumericKeyboardViewModel _InputPasswordNumericKeyboard;
        public NumericKeyboardViewModel InputPasswordNumericKeyboard
        {
            get { return _InputPasswordNumericKeyboard; }
            set { _InputPasswordNumericKeyboard = value; }
        }

        /// <summary>
        /// Starts true, and is set true again by the constructor and by MoreViewModel when it
        /// prefills a password.
        /// </summary>
        private bool _InputPasswordState = true;
        public bool InputPasswordState
        {
            get { return _InputPasswordState; }
            set { _InputPasswordState = value; }
        }

        private UserControl _View;
        public UserControl View
        {
            get { return _View; }
            set { _View = value; }
        }

        public JoinMeetingViewModel()
		{
            // The null-conditional call makes Back do nothing until an owner sets BackCallback.
            Back = new DelegateCommand(() => BackCallback?.Invoke());
            InputMeetingIDNumericKeyboard = new NumericKeyboardViewModel();
            InputMeetingIDNumericKeyboard.PassWordText = "";
            InputMeetingIDNumericKeyboard.Text = "";
            InputMeetingIDNumericKeyboard.MaxLength = 9;
            // The lambda reads both keypads' Text when Confirm runs rather than its own argument.
            // By then the password keypad below exists, so either keypad sends the same number and
            // password pair.
            InputMeetingIDNumericKeyboard.Confirm.DataExecuted = (str) => this.JoinMeeting(InputMeetingIDNumericKeyboard.Text.ToString(), InputPasswordNumericKeyboard.Text.ToString());
            // Each typed key is appended to PassWordText here, as the keypad's own Number
            // command appends it to Text.
            InputMeetingIDNumericKeyboard.Number.DataExecuted = InputMeetingIDChanged;
            InputMeetingIDNumericKeyboard.Placeholder = "请输入会议号";
            InputMeetingIDNumericKeyboard.IsVisible = true;



            InputPasswordNumericKeyboard = new NumericKeyboardViewModel();
            InputPasswordNumericKeyboard.Text = "";
            InputPasswordNumericKeyboard.MaxLength = 6;
            InputPasswordNumericKeyboard.Confirm.DataExecuted = (str) => this.JoinMeeting(InputMeetingIDNumericKeyboard.Text.ToString(), InputPasswordNumericKeyboard.Text.ToString());
            InputPasswordNumericKeyboard.Number.DataExecuted = InputPasswordChanged;
            InputPasswordNumericKeyboard.Placeholder = "请输入会议密码";
            InputPasswordState = true;
        }

        private void JoinMeeting(string meetingID, string password)
        {
            // An empty meeting number sends nothing and leaves BackCallback uncalled.
            if (meetingID != "")
            {
                VPSDK.RR.VPRR_JoinMeetingParams joinIn = new VPSDK.RR.VPRR_JoinMeetingParams();
                joinIn.MeetingID = meetingID;
                joinIn.UserToken = ViewModels.ViewModelLocator.ClientLogin.AccountInfo.UserToken;
                joinIn.Password = password;
       
                // Parsing drops leading zeros before the comparison, so "0012" matches a stored
                // "12". A number equal to Home's JoinMeetingErrorInfo.MeetingID returns with no
                // request, no log line and no callback. Nine digits at most (999999999) stay
                // within uint's range.
                if (uint.Parse(joinIn.MeetingID).ToString() == ViewModels.ViewModelLocator.Home.JoinMeetingErrorInfo.MeetingID)
                {
                    return;
                }
                // The log line records the number keypad's Text, the same value just sent as
                // MeetingID; JoinMeetingRequest returns a code that is checked against
                // RES_SUCCESS.
                VPSC.VPSC_VPSCInterface_Share.instance().SaveLog(Calvivel.Log.dymaicLog.enumThemeType.ALL,
                    Calvivel.Log.dymaicLog.enumActionType.JOIN, "加入会议 ", "加入会议:" + InputMeetingIDNumericKeyboard.Text.ToString()); uint code = VPSC.VPSC_VPSCInterface_Share.instance().JoinMeetingRequest(joinIn);

                // A refused join (wrong number or password) shows on the password keypad, and the
                // panel stays open.
                if (code != (uint)CalviVel.Toolbar.ResponseCode.RES_SUCCESS)
                {
                    InputPasswordNumericKeyboard.Error = "会议号或密码错误";
                    return;
                }
                // The panel is closed through the callback only after the join was accepted.
                if (BackCallback != null)
                    BackCallback();
            }            
        }


        void InputMeetingIDChanged(string text)
        {
            InputMeetingIDNumericKeyboard.PassWordText += text;
        }

        /// <summary>
        /// Shows only the number keypad and puts back its 9-key limit and placeholder, then focuses
        /// it and clears any Error on it.
        /// </summary>
        void SwitchToInputMeetingID()
        {
            InputMeetingIDNumericKeyboard.IsVisible = true;
            InputPasswordNumericKeyboard.IsVisible = false;
            InputMeetingIDNumericKeyboard.MaxLength = 9;
            InputMeetingIDNumericKeyboard.Placeholder = "请输入会议号";
            InputMeetingIDNumericKeyboard.Focus = true;
            InputMeetingIDNumericKeyboard.Error = "";
        }

        void InputPasswordChanged(string text)
        {
            InputPasswordNumericKeyboard.PassWordText += text;
        }

        /// <summary>
        /// Mirrors SwitchToInputMeetingID for the password keypad; clearing Error here removes the
        /// message that a refused join leaves.
        /// </summary>
        void SwitchToInputPassword()
        {
            InputMeetingIDNumericKeyboard.IsVisible = false;
            InputPasswordNumericKeyboard.IsVisible = true;
            InputPasswordNumericKeyboard.MaxLength = 6;
            InputPasswordNumericKeyboard.Placeholder = "请输入会议密码";
            InputPasswordNumericKeyboard.Focus = true;
            InputPasswordNumericKeyboard.Error = "";
        }

    }
}
