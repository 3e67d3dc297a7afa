/*
 * Drives the create-meeting screen. The constructor loads the saved microphone and camera choices
 * through a delegate taken from a resource dictionary. The KeyDown command opens a numeric
 * keyboard, and the text confirmed on it becomes the meeting password. OnCreateMeeting passes that
 * password straight to CreateMeeting when the cached ability table holds the key constant;
 * otherwise it asks the user first and signs in through Login, which caches the abilities and then
 * creates the meeting. CreateMeeting reacts to the server reply by showing the main form, possibly
 * starting a free-meeting countdown through StartFreeTimer, or offering dialogs that loop back
 * into OnCreateMeeting.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using log4net;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalviVel.Controls.Commands;
using CalviVel.Toolbar;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Toolbar
{
    public partial class CreateMeetingExViewModel : NotificationObject
    {
        public ICommand Back { get; private set; }

        /// <summary>
        /// Bound to key presses. The command parameter is ignored, and every press opens the
        /// password keyboard through KeyDownHandle.
        /// </summary>
        public DelegateCommand<CommandParameterEx> KeyDown { get; set; }

        /// <summary>
        /// Run by the Back command. While this is null, Back does nothing.
        /// </summary>
        public Action BackCallback { get; set; }

        /// <summary>
        /// Passed to NumericKeyboard.StartInput as the control the keyboard works with.
        /// </summary>
        public UserControl View { get; set; }

        /// <summary>
        /// The setter keeps the choice, writes it into the video settings section and raises the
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
                // The choice is copied into the config section on every set, including the first
                // assignment in the constructor, so the section and the property stay in step.
                VideoSettingSecion videoSetting = ApplicationClass.configManager.nodeForSection<VideoSettingSecion>();
                videoSetting.OpenMic = value;
                this.RaisePropertyChanged("IsOpenMic");
            }
        }

        /// <summary>
        /// As with IsOpenMic, the setter keeps the choice and stores it in the video settings
        /// section.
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

        public NumericKeyboardViewModel NumericKeyboard { get; private set; }

        private bool _IsOpenMic;

        private bool _IsOpenCamera;

        private System.Windows.Visibility isVideoMode;

        /// <summary>
        /// Plain property. Unlike IsOpenMic and IsOpenCamera, setting it raises no change
        /// notification.
        /// </summary>
        public System.Windows.Visibility IsVideoMode
        {
            get { return isVideoMode; }
            set { isVideoMode = value; }
        }

        /// <summary>
        /// Static, so one flag is shared by every instance (and the join screen); it is false while
        /// a sign-in is under way, and later Login calls on any instance return at once then.
        /// </summary>
        internal static bool IsLoginFinished=true;

        public CreateMeetingExViewModel()
        {
            // The saved microphone and camera choices come from a delegate held in the global
            // resource dictionary under User_LoadingData_ResID, which fills both out values.
            ResourceDictionary dic = ResourceDictionaryUtil.CreateResource(GlobalResourceName);
            InitLazyLoadingDataEvent resDic = dic[User_LoadingData_ResID] as InitLazyLoadingDataEvent;
            bool isOpenMicrophone = true;
            bool isOpenVideo = true;
            resDic(out isOpenMicrophone, out isOpenVideo);

            // Assigning through the properties rather than the fields also copies the loaded
            // values into the video settings section and raises change notifications.
            IsOpenMic = isOpenMicrophone;
            IsOpenCamera = isOpenVideo;
            this.KeyDown = new DelegateCommand<CommandParameterEx>((p) => KeyDownHandle());
            this.Back = new DelegateCommand(() => BackCallback?.Invoke());
        }



        /// <summary>
        /// Signs in, caches the returned abilities, and then creates the meeting with the same
        /// password.
        /// </summary>
        private void Login(string password)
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
                // The flag is released before the result is checked, so a failed sign-in still
                // lets the next attempt through.
                IsLoginFinished = true;
                if (response.ResponseCode != (uint)ResponseCode.RES_SUCCESS)
                {
                    ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_ServerErrorConnect, () => 1);
                    return;
                }
                // With the abilities cached, a later OnCreateMeeting call skips the sign-in prompt
                // whenever the key constant is present.
                ApplicationClass.AbilityRes = response.Abilities;
                CreateMeeting(password);
            };
        }

        /// <summary>
        /// Entry point for a confirmed password. For example, with AbilityRes null, the
        /// standard-mode dialog is shown, and its confirm action runs Login, which sets AbilityRes
        /// and then calls CreateMeeting.
        /// </summary>
        private void OnCreateMeeting(string password)
        {
            if (ApplicationClass.AbilityRes != null && ApplicationClass.AbilityRes.ContainsKey(Constants.KeyConstant))
            {
                CreateMeeting(password);
            }
            else
            {
                ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_to_standard, () =>
                {
                    Login(password);
                    return 1;
                });
            }

        }

        /// <summary>
        /// Sends the create request and attaches the handler for the reply; the outcome is known
        /// only inside that callback.
        /// </summary>
        private void CreateMeeting(string password)
        {
            var responsor = FunctionControler.CreateMeeting(password);
            // IsLogin is stored as true as soon as the request is sent, before any reply arrives.
            Storage.StoreValue("IsLogin", true);

            responsor.RequestCallback = (response) =>
            {
                VLog.info("CreateMeetingViewModel CreateMeeting Response reciver datetime :"+DateTime.Now.ToShortDateString()+" A responsor.ResponseCode：" + responsor.ResponseCode);
                // On a failed reply, the connection-error dialog's action restores the main form
                // with the current window background image, hiding the taskbar first when Aero is
                // on.
                if (response.ResponseCode != (uint)ResponseCode.RES_SUCCESS)
                {
                    VLog.info("CreateMeetingViewModel CreateMeeting get Response responsor.ResponseCode：" + responsor.ResponseCode);
                    ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_ServerErrorConnect, () =>
                    {
                        BitmapSource bs = (ApplicationClass.context.Resolve<IMainForm>().MainWindow.Background as ImageBrush)?.ImageSource as BitmapSource;

                        if (InkPad.Common.Util.VersionUtil.IsAeroOn())
                        {
                            WindowsHelper wh = new WindowsHelper(new System.Windows.Interop.WindowInteropHelper(ApplicationClass.context.Resolve<IMainForm>().MainWindow).Handle);
                            wh.HideTaskbar();
                        }

                        ApplicationClass.context.Resolve<IMainForm>().ShowMainForm(bs);
                        return 1;
                    });
                    return;
                }

                // Detaches this handler from the responsor. From here on, the branch is chosen by
                // the responsor's own ResponseCode rather than by the callback argument.
                responsor.RequestCallback = null;
                VLog.info("CreateMeetingViewModel CreateMeeting get Response 2 responsor.ResponseCode：" + responsor.ResponseCode);

                if (responsor.ResponseCode == (uint)ResponseCode.RES_SUCCESS)
                {
                    ApplicationClass.VIA_INFO.isUserLogin = true;
                    // The main form is shown here only when the main window has a background.
                    // ShowMainForm receives its bitmap, or null when the background is not an
                    // image brush holding a BitmapSource.
                    if (System.Windows.Application.Current.MainWindow.Background != null)
                    {
                        BitmapSource bs = (System.Windows.Application.Current.MainWindow.Background as ImageBrush)?.ImageSource as BitmapSource;
                        ApplicationClass.context.Resolve<IMainForm>().ShowMainForm(bs);
                    }

                    // Stays 0 when AbilityRes is null, and a countdown that starts from 0 never
                    // shows a toast.
                    double remainingSeconds = 0;
                    if (FreeMeetingState.meetingState == 1)
                    {
                        if (ApplicationClass.AbilityRes != null)
                        {
                            remainingSeconds = FreeMeetingState.RemainingSeconds(ApplicationClass.AbilityRes[Constants.OverTimeKeyConstant]);
                        }
                        // If the main form is hidden, starting the countdown is deferred by
                        // handing it to mainFormExShow, which captures the same remainingSeconds.
                        if (ApplicationClass.context.Resolve<IMainForm>().IsVisible)
                        {
                            StartFreeTimer(remainingSeconds);
                        }
                        else
                        {
                            ApplicationClass.context.Resolve<IMainForm>().mainFormExShow = () =>
                            {
                                StartFreeTimer(remainingSeconds);
                            };
                        }
                    }
                    return;
                }
                else
                {
                    // The main form is restored for every non-success code. Each of the three
                    // dialogs below loops back through OnCreateMeeting with the same password, so
                    // the ability check runs again.
                    ApplicationClass.context.Resolve<IMainForm>().ShowMainForm();
                    if (responsor.ResponseCode == (uint)ResponseCode.RES_DB_PERMITTED_COUNT)
                    {
                        ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_licence, () =>
                        {
                            OnCreateMeeting(password);
                            return 1;
                        });
                    }
                    else if (responsor.ResponseCode == (uint)ResponseCode.RES_DB_MEMBER_EXPIRE)
                    {
                        ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_Expired, () =>
                        {
                            OnCreateMeeting(password);
                            return 1;
                        });
                    }
                    else if (responsor.ResponseCode == (uint)ResponseCode.RES_COMMON_SERVER_VERSION_NOT_CORRECT)
                    {
                        ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_to_standard, () =>
                        {
                            OnCreateMeeting(password);
                            return 1;
                        });
                    }
                    return;
                }
            };
        }

        /// <summary>
        /// Installs a closure on the main form's IsShowMainForm. Each call of that closure counts
        /// one off its own captured copy of remainingSeconds, so calling StartFreeTimer again
        /// replaces the countdown and restarts it.
        /// </summary>
        private void StartFreeTimer(double remainingSeconds)
        {
            ApplicationClass.context.Resolve<IMainForm>().IsShowMainForm = () =>
            {
                if (FreeMeetingState.meetingState == 1 && remainingSeconds > 0)
                {
                    // The match on the double is exact. For example, starting at 182, the third
                    // call sees 180 and the 123rd call sees 60, and each shows a toast; starting
                    // at 180.5, neither value is ever reached.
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
                        VLog.info("CreateMeetingViewModel StartMeetingAudioModeView show txt  :" + txt);
                        ApplicationClass.context.Resolve<IMainForm>().ToastMessage(string.Format(Properties.Resources.FreeMeetingStateRemainingTip, txt));
                    }

                    remainingSeconds -= 1;
                }

                // Returns true on every call, whether or not the countdown is still running.
                return true;
            };
        }

        /// <summary>
        /// Hands the ID and password to FunctionControler.JoinMeeting; no reply is handled here.
        /// </summary>
        private void JoinMeeting(string meetingID, string password)
        {
            FunctionControler.JoinMeeting(meetingID, password);
        }

        private void KeyDownHandle()
        {
            // Key filter for the keyboard: it returns false for CancelText and true for any other
            // key text.
            Func<string, bool> input = (text) =>
            {
                if (text == CancelText)
                {
                    return false;
                }
                return true;
            };

            // The keyboard is created once with a 15-character limit and reused on later key
            // presses.
            if (NumericKeyboard == null)
            {
                NumericKeyboard = new NumericKeyboardViewModel(InputType.NumberInputType, 15, input);
            }
            // The confirm action sends the typed text to OnCreateMeeting as the password; the
            // other callback does nothing.
            NumericKeyboard.StartInput(View, 0, ConfirmDialogType.OK,
                (reslult) => { }, (text) =>
                {
                    OnCreateMeeting(text);
                });
        }
    }
}
