/*
 * Runs a simpler create-meeting screen. The constructor builds one numeric keyboard capped at the
 * password limit, and its Confirm command sends the keyboard's Text to OnCreateMeeting as the
 * password. OnCreateMeeting creates the meeting only when the cached ability table holds the key
 * constant; otherwise it shows the standard-mode dialog and does not sign in. CreateMeeting
 * handles the server reply much as the extended screen does, but starts no countdown and offers a
 * retry on RES_COMMON_CODE_ERR instead of the server-version code.
 */
using Unity;
using log4net;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using CalviVel.Controls.Commands;
using CalviVel.Toolbar;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Toolbar
{
    /// <summary>
    /// Not a NotificationObject, so none of its properties raise change notifications.
    /// </summary>
    public class CreateMeetingViewModel
    {
        public ICommand Back { get; private set; }

        public Action BackCallback { get; set; }

        public UserControl View { get; set; }

        public NumericKeyboardViewModel NumericKeyboard { get; private set; }

        public CreateMeetingViewModel()
        {
            this.Back = new DelegateCommand(() => BackCallback?.Invoke());
            this.NumericKeyboard = new NumericKeyboardViewModel();
            // Text starts empty, and MaxLength is set to the password limit before any handlers
            // are attached.
            this.NumericKeyboard.Text = "";
            this.NumericKeyboard.MaxLength = LimitUtil.PasswordMaxLimit;
            // The confirm argument is ignored; the password is read from the keyboard's Text at
            // the moment of confirming.
            this.NumericKeyboard.Confirm.DataExecuted = (text) => this.OnCreateMeeting(this.NumericKeyboard.Text);
            // Each key is kept in PassWordText too, so Backspace trims both together.
            this.NumericKeyboard.Number.DataExecuted = (key) => this.NumericKeyboard.PassWordText += key;
        }

        private void OnCreateMeeting(string password)
        {
            if (ApplicationClass.AbilityRes != null && ApplicationClass.AbilityRes.ContainsKey(Constants.KeyConstant))
            {
                CreateMeeting(password);
            }
            else
            {
                // Without the key ability, only this dialog is shown. Its action just returns 1,
                // and no sign-in or create request follows.
                ApplicationClass.xamlDialog.ShowDialog(DialogStrings.Dialog_Switch_to_standard, () =>
                {
                    return 1;
                });
            }
        }

        private void CreateMeeting(string password)
        {
            // Sends the request; everything after this happens inside the callback.
            var responsor = FunctionControler.CreateMeeting(password);
            // IsLogin is stored as true before the reply arrives, whatever the reply turns out to
            // be.
            Storage.StoreValue("IsLogin", true);

            responsor.RequestCallback = (response) =>
            {
                VLog.info("CreateMeetingViewModel CreateMeeting Response reciver datetime :" + DateTime.Now.ToShortDateString() + " A responsor.ResponseCode：" + responsor.ResponseCode);
                if (response.ResponseCode != (uint)ResponseCode.RES_SUCCESS)
                {
                    VLog.info("CreateMeetingViewModel CreateMeeting get Response responsor.ResponseCode：" + responsor.ResponseCode);
                    // On failure, the dialog's action restores the main form with the current
                    // background image, hiding the taskbar first when Aero is on.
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

                // Detaches the handler. The branches below read the responsor's own ResponseCode.
                responsor.RequestCallback = null;
                VLog.info("CreateMeetingViewModel CreateMeeting get Response 2 responsor.ResponseCode：" + responsor.ResponseCode);

                if (responsor.ResponseCode == (uint)ResponseCode.RES_SUCCESS)
                {
                    ApplicationClass.VIA_INFO.isUserLogin = true;
                    if (System.Windows.Application.Current.MainWindow.Background != null)
                    {
                        BitmapSource bs = (System.Windows.Application.Current.MainWindow.Background as ImageBrush)?.ImageSource as BitmapSource;
                        ApplicationClass.context.Resolve<IMainForm>().ShowMainForm(bs);
                    }

                    double remainingSeconds = 0;
                    if (FreeMeetingState.meetingState == 1)
                    {
                        if (ApplicationClass.AbilityRes != null)
                        {
                            remainingSeconds = FreeMeetingState.RemainingSeconds(ApplicationClass.AbilityRes[Constants.OverTimeKeyConstant]);
                        }
                    }
                    return;
                }
                else
                {
                    // The main form is shown for any non-success code. The three listed codes also
                    // offer a dialog that re-enters OnCreateMeeting with the same password.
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
                    else if (responsor.ResponseCode == (uint)ResponseCode.RES_COMMON_CODE_ERR)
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
        /// Hands the ID and password to FunctionControler.JoinMeeting and handles no reply.
        /// </summary>
        private void JoinMeeting(string meetingID, string password)
        {
            FunctionControler.JoinMeeting(meetingID, password);
        }
    }
}
