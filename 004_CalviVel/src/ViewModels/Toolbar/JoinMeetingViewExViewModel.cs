/*
 * Drives the join-meeting screen in two keyboard steps. Confirming on the meeting ID keyboard
 * switches InputPasswordState on and opens the password keyboard, whose confirm hands both values
 * to OnJoinMeeting. OnJoinMeeting joins directly when the cached ability table holds the key
 * constant; otherwise a dialog leads to Login, which caches the abilities and then joins. The
 * constructor loads the saved microphone and camera choices the same way the create screen does.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using log4net;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalviVel.Controls.Commands;
using CalviVel.Toolbar;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Toolbar
{
    public partial class JoinMeetingViewExViewModel : NotificationObject
    {
        /// <summary>
        /// Run by Back. While this is null, Back does nothing.
        /// </summary>
        public Action BackCallback { get; set; }

        public ICommand Back { get; private set; }

        public ICommand BackToJoinMeeting { get; set; }

        /// <summary>
        /// Created on first use with the meeting ID limit. Its Text supplies the meeting ID when
        /// the password is confirmed.
        /// </summary>
        public NumericKeyboardViewModel InputMeetingIDNumericKeyboard { get; set; }

        /// <summary>
        /// Created on first use with a filter that builds the password up in Text.
        /// </summary>
        public NumericKeyboardViewModel InputPasswordNumericKeyboard { get; set; }

        private bool _IsOpenMic;

        /// <summary>
        /// The setter keeps the choice, stores it in the video settings section and raises the
        /// change.
        /// </summary>
        public bool IsOpenMic
        {
            get
            {
                return _IsOpenMic;
            }
            set
            {
                _IsOpenMic = value;
                VideoSettingSecion videoSetting = ApplicationClass.configManager.nodeForSection<VideoSettingSecion>();
                videoSetting.OpenMic = value;
                this.RaisePropertyChanged("IsOpenMic");
            }
        }

        private System.Windows.Visibility isVideoMode;

        /// <summary>
        /// Plain property that raises no change notification when set.
        /// </summary>
        public System.Windows.Visibility IsVideoMode
        {
            get { return isVideoMode; }
            set { isVideoMode = value; }
        }

        private bool _IsOpenCamera;

        /// <summary>
        /// The setter keeps the camera choice and writes it into the video settings section.
        /// </summary>
        public bool IsOpenCamera
        {
            get
            {
                return _IsOpenCamera;
            }
            set
            {
                _IsOpenCamera = value;
                VideoSettingSecion videoSetting = ApplicationClass.configManager.nodeForSection<VideoSettingSecion>();
                videoSetting.OpenVideo = value;
                this.RaisePropertyChanged("IsOpenCamera");
            }
        }

        private bool _InputPasswordState;

        /// <summary>
        /// Becomes true once a meeting ID is confirmed, which marks the password step.
        /// </summary>
        public bool InputPasswordState
        {
            get { return _InputPasswordState; }
            set
            {
                _InputPasswordState = value;
                this.RaisePropertyChanged("InputPasswordState");
            }
        }

        public UserControl View { get; set; }

        public JoinMeetingViewExViewModel()
        {
            // A delegate from the global resource dictionary fills in the saved microphone and
            // camera choices.
            ResourceDictionary dic = ResourceDictionaryUtil.CreateResource(GlobalResourceName);
            InitLazyLoadingDataEvent resDic = dic[User_LoadingData_ResID] as InitLazyLoadingDataEvent;
            bool isOpenMicrophone = true;
            bool isOpenVideo = true;
            resDic(out isOpenMicrophone, out isOpenVideo);

            // Assigning through the properties copies the values into the video settings section
            // and notifies bindings.
            IsOpenMic = isOpenMicrophone;
            IsOpenCamera = isOpenVideo;
            this.Back = new DelegateCommand(() => BackCallback?.Invoke());
        }

        /// <summary>
        /// Uses the same IsLoginFinished guard as the create screen. It returns at once while a
        /// sign-in is in progress and releases the flag as soon as any reply arrives.
        /// </summary>
        private void Login(string meetingID, string password)
        {
            //detach the situations that we have not finished login process
            if (!IsLoginFinished)
            {
                return;
            }
            //set the flag for the finish state that the login state
            IsLoginFinished = false;
            var responsor = FunctionControler.Login();
            responsor.RequestCallback = (response) =>
            {
                IsLoginFinished = true;
                if (response.ResponseCode != (uint)ResponseCode.RES_SUCCESS)
                {
                    ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_ServerErrorConnect, () => 1);
                    return;
                }
                // Abilities are cached before joining, so a later OnJoinMeeting can skip the
                // prompt.
                ApplicationClass.AbilityRes = response.Abilities;
                JoinMeeting(meetingID, password);
            };
        }

        /// <summary>
        /// For example, with AbilityRes lacking the key constant, the standard-mode dialog's
        /// confirm action runs Login, which caches the abilities and then joins with the same ID
        /// and password.
        /// </summary>
        private void OnJoinMeeting(string meetingID, string password)
        {
            if (ApplicationClass.AbilityRes != null && ApplicationClass.AbilityRes.ContainsKey(Constants.KeyConstant))
            {
                JoinMeeting(meetingID, password);
            }
            else
            {
                ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_to_standard, () =>
                {
                    Login(meetingID, password);
                    return 1;
                });
            }
        }

        /// <summary>
        /// Runs the same countdown as the create screen. The closure on IsShowMainForm counts its
        /// own copy down by one per call while the free meeting state is 1, shows a toast at
        /// exactly 180 and at exactly 60, and always returns true.
        /// </summary>
        private void StartFreeTimer(double remainingSeconds)
        {
            ApplicationClass.context.Resolve<IMainForm>().IsShowMainForm = () =>
            {
                if (FreeMeetingState.meetingState == 1 && remainingSeconds > 0)
                {
                    if (remainingSeconds == 180 || remainingSeconds == 60)
                    {
                        string txt = remainingSeconds.ToString();

                        if (remainingSeconds == 180)
                        {
                            txt = Properties.Resources.FiveMin;
                        }
                        else if (remainingSeconds == 60)
                        {
                            txt = Properties.Resources.OneMin;
                        }
                        VLog.info("JoinMeetingViewExViewModel StartMeetingAudioModeView show txt  :" + txt);
                        ApplicationClass.context.Resolve<IMainForm>().ToastMessage(string.Format(Properties.Resources.FreeMeetingStateRemainingTip, txt));
                    }

                    remainingSeconds -= 1;
                }

                return true;
            };
        }

        private void JoinMeeting(string meetingID, string password)
        {
            // Passes both values to FunctionControler.JoinMeeting; no reply is handled here.
            FunctionControler.JoinMeeting(meetingID, password);
        }

        private void _InputMeetingIDNumericKeyCommand_Click(string text)
        {
            // Creates the meeting ID keyboard on the first call and reuses it afterwards.
            if (InputMeetingIDNumericKeyboard == null)
            {
                InputMeetingIDNumericKeyboard = new NumericKeyboardViewModel(InputType.NumberInputType, LimitUtil.MeetingIDMaxLimit);
            }
            InputMeetingIDNumericKeyboard.StartInput(View, 0, ConfirmDialogType.OK,
                (reslult) => { }, (text1) =>
                {
                    // Flags the password step, then opens the password keyboard.
                    InputPasswordState = true;
                    _InputPasswordNumericKeyCommand_Click(text1);
                });
        }

        private void _InputPasswordNumericKeyCommand_Click(string text)
        {
            if (InputPasswordNumericKeyboard == null)
            {
                // Filter run for each key. CancelText is refused, and so is any key once the
                // keyboard's Text has reached PasswordMaxLimit; otherwise the key is appended to
                // Text and copied into the keyboard's Text. For example, if the limit is 6 and
                // five digits are in, the sixth is accepted and every later key is refused.
                Func<string, bool> input = (txt) =>
                {
                    if (txt == CancelText)
                    {
                        return false;
                    }
                    if (InputPasswordNumericKeyboard.Text.Length >= LimitUtil.PasswordMaxLimit)
                    {
                        return false;
                    }

                    Text += txt;
                    InputPasswordNumericKeyboard.Text = Text;
                    return true;
                };
                InputPasswordNumericKeyboard = new NumericKeyboardViewModel(InputType.NumberInputType, LimitUtil.PasswordMaxLimit, input);
            }
            InputPasswordNumericKeyboard.StartInput(View, 0, ConfirmDialogType.OK,
                (reslult) => { }, (text1) =>
                {
                    // The meeting ID is read from the first keyboard's Text at confirm time and
                    // sent together with the typed password.
                    OnJoinMeeting(InputMeetingIDNumericKeyboard.Text, text1);
                });
        }
    }
}
