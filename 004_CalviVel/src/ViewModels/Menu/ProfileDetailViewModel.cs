/*
 * Backs a profile screen where a signed-in user edits their nickname, phone number, email and
 * password, and asks for phone or email codes. The State setter is the hub: it either removes all
 * commands or builds them afresh, clears the name-edit flag and both countdowns, refreshes every
 * binding, then fires UIStateChanged. Each edit action sets a flag and a state; each submit action
 * checks its input, opens a wait dialog and posts a service request. The request callback closes
 * the dialog, shows the server message or a network error, and on success returns to Logined. The
 * three editor classes call back into the view model on every change, so the can-execute checks of
 * the submit commands are asked again.
 */
using System;
using System.ComponentModel;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Threading;
using InkPad.Protocol.RR;
using CalviVel.Controls;
using System.Windows.Controls;
using VBoard.Events;
using System.Windows.Threading;
using VPCommonTool;
using CalviVel.Utility;
using UCMessageBox = CalviVel.Controls.MessageBox;

namespace CalviVel.ViewModels.Menu
{
    public partial class ProfileDetailViewModel : NotificationObject
    {
        /// <summary>
        /// Current screen mode; only the State setter writes it, so every change of mode goes
        /// through the reset and refresh steps there.
        /// </summary>
        private LoginUIState _State;
        public event LoginUIStateChangDelegate UIStateChanged;

        private string _UserId;
        private string _UserName;
        private string _UserIDName;
        private bool _IsUserNameEdit;
        private PasswordInfo _PasswordInfo;
        private PhoneNumberInfo _CellPhone;
        private UserEmailInfo _UserEmail;
        private string _CellPhoneValidateCode;
        private ICommand _EditUserNameCommand;
        private ICommand _EditEmailCommand;
        private ICommand _CancelUserEditCommand;
        private ICommand _GetPhoneValidateCode;
        private ICommand _GetEmailValidateCode;
        private ICommand _EditPasswordCommand;
        private ICommand _Loginout;
        private DelegateCommand _ModifyPwdCommand;
        private DelegateCommand _PhoneEditCommand;
        private DelegateCommand _SumbitPhoneChange;

        private DelegateCommand _SumbitEmailChange;
        private string _CurrentPhoneNumberDesc;
        private bool _IsEditMode;
        private bool _IsUserLogin;
        private bool _isSuccess;
        private string _ErrorTip;
        private string _CurrentEmailDesc;
        private string _updateResult;

        /// <summary>
        /// The control this view model serves; Close uses it to find and close its host window.
        /// </summary>
        private UserControl _View;

        /// <summary>
        /// Countdown text shown next to the phone code button; "-1" means no countdown is running
        /// and is the value the State setter and the timer both leave behind.
        /// </summary>
        private string _LeftSeconds;
        private string _LeftEmailSeconds;

        /// <summary>
        /// Both flags start true and are only read and written through their properties here; no
        /// logic in this class consults them.
        /// </summary>
        private bool _SMSEnabled = true;
        private bool _EmailSMSEnabled = true;
        #region properties

        public LoginUIState State
        {
            get { return _State; }
            set
            {
                // The field is set before the switch so that handlers called from UIStateChanged
                // already see the new mode.
                _State = value;
                switch (_State)
                {
                    // Default removes every command, so any control bound to one has nothing to
                    // run until the state becomes Logined again.
                    case LoginUIState.Default:
                        IsUserLogin = false;
                        ErrorTip = string.Empty;
                        EditUserNameCommand = null;
                        EditEmailCommand = null;
                        CancelUserEditCommand = null;
                        GetPhoneValidateCode = null;

                        GetEmailValidateCode = null;
                        EditPasswordCommand = null;
                        ModifyPwdCommand = null;
                        PhoneEditCommand = null;
                        SumbitPhoneChange = null;
                        SumbitEmailChange = null;
                        SumbitUserChange = null;
                        Loginout = null;

                        // Restore writes empty strings, not null, which the password length and
                        // equality checks later rely on.
                        PasswordInfo.Restore();
                        break;
                    // Logined builds new command objects each time, so the submit commands'
                    // can-execute links are always tied to this instance's current editors.
                    case LoginUIState.Logined:
                        PasswordInfo.Restore();
                        EditUserNameCommand = new DelegateCommand(EditUserName);
                        EditEmailCommand = new DelegateCommand(EditUserMail);
                        CancelUserEditCommand = new DelegateCommand(CancelUserEdit);
                        EditPasswordCommand = new DelegateCommand(EditPassword);
                        // Both code-request commands depend on this one switch; when it is off
                        // they keep whatever they held before, which is null after Default.
                        if (SMSCenter.SMSEnabled)
                        {
                            GetPhoneValidateCode = new DelegateCommand(GetPhoneCode);//获取手机验证码
                        }

                        if (SMSCenter.SMSEnabled)
                        {
                            GetEmailValidateCode = new DelegateCommand(GetEmailCode);//获取邮箱验证码
                        }


                        // The three submit commands with a can-execute check are refreshed through
                        // RaiseSubmitCanExecuteChanged, which the editors and
                        // CellPhoneValidateCode call on every change.
                        ModifyPwdCommand = new DelegateCommand(ChangePassword, CanUpdatePwd);
                        PhoneEditCommand = new DelegateCommand(PhoneEdit);
                        SumbitPhoneChange = new DelegateCommand(ChangePhone, CanSavePhoneProfile);
                        SumbitEmailChange = new DelegateCommand(ChangeEmail, CanUpdateEmail);
                        SumbitUserChange = new DelegateCommand(ChangeUser);
                        Loginout = new DelegateCommand(LoginOut);

                        break;
                }

                // Every state change closes the nickname editor, so callers that want it open must
                // set the flag after setting State.
                IsUserNameEdit = false;

                // Resetting the text lets a new code request pass the "still counting" guard; a
                // timer that is still running keeps writing its own value on later ticks.
                LeftSeconds = "-1";
                LeftEmailSeconds = "-1";

                // The commands are new objects after Logined and gone after Default, so the view
                // reads every property again.
                RaisePropertyChanged(string.Empty);

                // The event fires after the refresh, so listeners see the view already updated for
                // the new mode.
                if (this.UIStateChanged != null)
                {

                    this.UIStateChanged(_State);
                }
            }
        }

        public string UserID
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// One of the few setters here that raises its own notification; the plain ones reach the
        /// view only through the State setter's full refresh.
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                RaisePropertyChanged();
            }
        }

        public string UserIDName
        {
            get { return _UserIDName; }
            set { _UserIDName = value; }
        }

        /// <summary>
        /// 用户可编辑名称
        /// </summary>
        public bool IsUserNameEdit
        {
            get { return _IsUserNameEdit; }
            set { _IsUserNameEdit = value; }
        }

        /// <summary>
        /// 密码数据
        /// </summary>
        public PasswordInfo PasswordInfo
        {
            get { return _PasswordInfo; }
            set { _PasswordInfo = value; }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        public PhoneNumberInfo CellPhone
        {
            get { return _CellPhone; }
            set { _CellPhone = value; }
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        public UserEmailInfo UserEmail
        {
            get { return _UserEmail; }
            set { _UserEmail = value; }
        }

        /// <summary>
        /// 手机验证码
        /// </summary>
        public string CellPhoneValidateCode
        {
            get { return _CellPhoneValidateCode; }
            // Changing the code re-evaluates the phone submit command, whose check needs exactly
            // four characters here.
            set { _CellPhoneValidateCode = value; RaiseSubmitCanExecuteChanged(); }
        }

        public string CurrentPhoneNumberDesc
        {
            get { return _CurrentPhoneNumberDesc; }
            set { _CurrentPhoneNumberDesc = value; }
        }

        public string CurrentEmailDesc
        {
            get { return _CurrentEmailDesc; }
            set { _CurrentEmailDesc = value; }
        }
        public string UpdateResult
        {
            get { return _updateResult; }
            set { _updateResult = value; }
        }

        /// <summary>
        /// 剩余秒数
        /// </summary>
        public string LeftSeconds
        {
            get
            {
                return _LeftSeconds;
            }
            set
            {
                _LeftSeconds = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 邮箱剩余秒数
        /// </summary>
        public string LeftEmailSeconds
        {
            get
            {
                return _LeftEmailSeconds;
            }
            set
            {
                _LeftEmailSeconds = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 短信唯一
        /// </summary>
        public bool SMSEnabled
        {
            get { return _SMSEnabled; }
            set
            {
                _SMSEnabled = value;
            }
        }

        /// <summary>
        /// 邮箱唯一
        /// </summary>
        public bool EmailSMSEnabled
        {
            get { return _EmailSMSEnabled; }
            set
            {
                _EmailSMSEnabled = value;
            }
        }

        /// <summary>
        /// 编辑用户信息
        /// </summary>
        public ICommand EditUserNameCommand
        {
            get {
                return _EditUserNameCommand; }
            set { _EditUserNameCommand = value; }
        }

        public ICommand EditEmailCommand
        {
            get {
                return _EditEmailCommand; }
            set { _EditEmailCommand = value; }
        }

        /// <summary>
        /// 取消编辑用户信息
        /// </summary>
        public ICommand CancelUserEditCommand
        {
            get { return _CancelUserEditCommand; }
            set { _CancelUserEditCommand = value; }
        }

        /// <summary>
        /// 获取手机验证码
        /// </summary>
        public ICommand GetPhoneValidateCode
        {
            get { return _GetPhoneValidateCode; }
            set { _GetPhoneValidateCode = value; }
        }

        /// <summary>
        /// 获取邮箱验证码
        /// </summary>
        public ICommand GetEmailValidateCode
        {
            get { return _GetEmailValidateCode; }
            set { _GetEmailValidateCode = value; }
        }

        /// <summary>
        /// 编辑密码
        /// </summary>
        public ICommand EditPasswordCommand
        {
            get { return _EditPasswordCommand; }
            set { _EditPasswordCommand = value; }
        }

        public ICommand Loginout
        {
            get { return _Loginout; }
            set { _Loginout = value; }
        }

        public DelegateCommand ModifyPwdCommand
        {
            get { return _ModifyPwdCommand; }
            set { _ModifyPwdCommand = value; }
        }

        public DelegateCommand PhoneEditCommand
        {
            get
            {
                return _PhoneEditCommand;
            }
            set { _PhoneEditCommand = value; }
        }

        public DelegateCommand SumbitPhoneChange
        {
            get { return _SumbitPhoneChange; }
            set
            {
                _SumbitPhoneChange = value;
            }
        }

        public DelegateCommand SumbitEmailChange
        {
            get
            {
                return _SumbitEmailChange;
            }
            set
            {
                _SumbitEmailChange = value;
            }
        }

        public bool IsEditMode
        {
            get
            {
                return _IsEditMode;
            }

            set
            {
                _IsEditMode = value;
            }
        }

        public bool IsUserLogin
        {
            get
            {
                return _IsUserLogin;
            }

            set
            {
                _IsUserLogin = value;
            }
        }

        public bool IsSuccess
        {
            get
            {
                return _isSuccess;
            }

            set
            {
                _isSuccess = value;
            }
        }


        /// <summary>
        /// Each check and each callback writes its message here; clearing it to empty is the
        /// success signal in the submit callbacks.
        /// </summary>
        public string ErrorTip
        {
            get
            {
                return _ErrorTip;
            }

            set
            {
                _ErrorTip = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 界面控件
        /// </summary>
        public UserControl View
        {
            get { return _View; }
            set { _View = value; }
        }

        #endregion

        #region constructor/destructor

        public ProfileDetailViewModel()
        {
            // The three editors exist before the first State set, which restores the passwords.
            // Each tells the submit commands to ask their can-execute again when it changes.
            PasswordInfo = new PasswordInfo(RaiseSubmitCanExecuteChanged);
            CellPhone = new PhoneNumberInfo(RaiseSubmitCanExecuteChanged);
            UserEmail = new UserEmailInfo(RaiseSubmitCanExecuteChanged);
            LoadUserInfo();
        }
        #endregion

        #region private methods

        private void Close()
        {
            // GetWindow returns null when the control has no host window, and the null-conditional
            // call then does nothing.
            System.Windows.Window.GetWindow(View)?.Close();
        }

        /// <summary>
        /// 锁定编辑按钮
        /// </summary>
        /// <returns></returns>
        private bool CanUpdateEmail()
        {
            // Email submission is only enabled while the editor's Value passes the shared email
            // check.
            return CommonHelper.EmailValid(UserEmail.Value); ;
        }


        private bool CanUpdatePwd()
        {
            // Both strings must be longer than six characters, so "abcdef" keeps the button off
            // and "abcdefg" turns it on; the current password is not checked here.
            return (this.PasswordInfo.ConfirmPassword.Length > 6) && (this.PasswordInfo.OldPassword.Length > 6);
        }

        private bool CanSavePhoneProfile()
        {
            // Enabled only for a phone number that passes the shared check together with a code of
            // exactly four characters, the same rules ChangePhone applies again on submit.
            return CommonHelper.IsCN_PhoneNumber(this.CellPhone.CurrentPhoneNumber) && !string.IsNullOrEmpty(this.CellPhoneValidateCode) && this.CellPhoneValidateCode.Length == 4;
        }


        /// <summary>
        /// 编辑昵称
        /// </summary>
        private void EditUserName()
        {
            // The flag has no change notification; it reaches the view through the full refresh
            // that the State set below triggers.
            this.IsEditMode = true;
            // The state is set before the edit flag, as its setter clears that flag.
            State = LoginUIState.Logined;
            this.IsUserNameEdit = true;//用户编辑状态打开
            // The name box is reloaded from the stored user info, so any earlier unsaved text is
            // replaced.
            UserName = ApplicationLibrary.Instance.UserInfo.Value.Nickname;
        }

        private void EditUserMail()
        {
            // The State setter does not touch the email editor's flag, so setting it before the
            // state change is safe.
            this.UserEmail.IsUserEmailEdit = true;//用户编辑状态打开
            this.IsEditMode = true;
            State = LoginUIState.Logined;
            // Private mode edits the stored Mail value; otherwise NormalMail is used.
            if(LibSystemConfig.IsPrivateMode)
            {
                UserEmail.EmailValue= ApplicationLibrary.Instance.UserInfo.Value.Mail;
            }else
            {
                UserEmail.EmailValue= ApplicationLibrary.Instance.UserInfo.Value.NormalMail;
            }

            
        }

        private void CancelUserEdit()
        {
            // These flags raise no notifications of their own; only the UserName set below updates
            // the view right away.
            this.IsUserNameEdit = false;
            this.UserEmail.IsUserEmailEdit = false;
            this.IsEditMode = false;
            UserName = ApplicationLibrary.Instance.UserInfo.Value.Nickname;
        }

        /// <summary>
        /// 获取手机验证码
        /// </summary>
        private void GetPhoneCode()
        {
            // The number is checked before anything else, so an invalid one only sets the error
            // text and starts no request or countdown.
            if (!CommonHelper.IsCN_PhoneNumber(this.CellPhone.CurrentPhoneNumber))
            {
                this.ErrorTip = "手机号不正确，请重新输入！";
                return;
            }
            // A countdown above zero blocks a second request; "-1", "0" or empty text let it
            // through.
            if (!string.IsNullOrEmpty(LeftSeconds) && int.Parse(LeftSeconds) > 0)
            {
                return;
            }
            LogUserHelper.Trace("UserAPI_GetShortMsg", _LOGSOURCE);
            // The wait dialog is closed inside the callback, whichever way the response comes
            // back.
            var win = ShowWaitting();
            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_AccountProfileSMS,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion, this.CellPhone.CurrentPhoneNumber, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID,
                response =>
                {
                    if (win != null)
                        win.Close();

                    // A null response is treated as a network failure; a response whose Success is
                    // false shows the server's own message.
                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            UCMessageBox.Show(response.Message);
                            return;
                        }
                        UCMessageBox.Show("短信验证码已发送，请您注意查收！");
                    }
                    else
                    {
                        UCMessageBox.Show(DEFINE.NETWORKERROR);
                    }
                }


            ), DEFINE.NETWORKERROR, RR_OfflineCallHandler);

            // The countdown starts as soon as the request is posted, without waiting for the
            // response, and runs even if the request later fails.
            int totalSeconds = 60;
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Enabled = true;
            timer.Interval = 1000;
            // System.Timers.Timer raises Elapsed on a pool thread, so LeftSeconds is written from
            // there. Each tick shows the current count and then lowers it: start shows 60, the
            // first tick shows 60 again, and the tick that shows 0 stops the timer and sets "-1",
            // about 61 seconds in all.
            timer.Elapsed += (sender, e) =>
            {
                LeftSeconds = totalSeconds.ToString();
                if (totalSeconds == 0)
                {
                    timer.Stop();
                    timer.Close();
                    LeftSeconds = "-1";
                    return;
                }
                totalSeconds -= 1;
            };
            timer.Start();
            // Set right away so the guard above blocks a repeat click before the first tick.
            LeftSeconds = totalSeconds.ToString();
        }

        private void GetEmailCode()
        {
            // The check uses the editor's Value while the request sends EmailValue; the two are
            // read from different members of the editor.
            if (!CommonHelper.EmailValid(UserEmail.Value))
            {
                this.ErrorTip = "邮箱格式不正确，请重新输入！";
                return;
            }
            // Same countdown guard as for the phone code, using the email countdown text.
            if (!string.IsNullOrEmpty(LeftEmailSeconds) && int.Parse(LeftEmailSeconds) > 0)
            {
                return;
            }
            LogUserHelper.Trace("UserAPI_GetShortMsg", _LOGSOURCE);
            var win = ShowWaitting();
            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_AccountProfileEmail,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion, this.UserEmail.EmailValue, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID,
                response =>
                {
                    if (win != null)
                        win.Close();

                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            UCMessageBox.Show(response.Message);
                            return;
                        }
                        UCMessageBox.Show("邮件验证码已发送，请您注意查收！");
                    }
                    else
                    {
                        UCMessageBox.Show(DEFINE.NETWORKERROR);
                    }
                }


            ), DEFINE.NETWORKERROR, RR_OfflineCallHandler);

            // Same 60-step countdown as for the phone code, driving LeftEmailSeconds instead.
            int totalSeconds = 60;
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Enabled = true;
            timer.Interval = 1000;
            timer.Elapsed += (sender, e) =>
            {
                LeftEmailSeconds = totalSeconds.ToString();
                if (totalSeconds == 0)
                {
                    timer.Stop();
                    timer.Close();
                    LeftEmailSeconds = "-1";
                    return;
                }
                totalSeconds -= 1;
            };
            timer.Start();
            LeftEmailSeconds = totalSeconds.ToString();
        }

        /// <summary>
        /// 提交昵称
        /// </summary>
        private void ChangeUser()
        {
            // Saving the nickname also demands a valid phone number and a four-character phone
            // code, because the same update request carries all of these values.
            if (!CommonHelper.IsCN_PhoneNumber(this.CellPhone.CurrentPhoneNumber))
            {
                this.ErrorTip = "手机号不正确，请重新输入！";
                return;
            }

            if (string.IsNullOrEmpty(this.CellPhoneValidateCode) || this.CellPhoneValidateCode.Length != 4)
            {
                this.ErrorTip = "手机验证码不正确，请重新输入！";
                return;
            }

            LogUserHelper.Trace("UserAPI_ChangeUser", _LOGSOURCE);
            // The wait dialog opens before the unchanged-name check, so that branch must close it
            // itself.
            var win = ShowWaitting();

            var _Nickname = this.UserName;
            // The phone check here always passes, because invalid numbers returned above; the
            // branch turns on an unchanged nickname and a non-empty email.
            if ((UserName == ApplicationLibrary.Instance.UserInfo.Value.Nickname) && !string.IsNullOrEmpty(this.UserEmail.EmailValue) && CommonHelper.IsCN_PhoneNumber(this.CellPhone.CurrentPhoneNumber))
            {
                if (win != null)
                    win.Close();
                this.ErrorTip = "与当前昵称一致，不需要修改！";
                return;
            }
            else if (string.IsNullOrEmpty(UserName))
            {
                // An empty name box sends the stored nickname instead of an empty one.
                _Nickname = ApplicationLibrary.Instance.UserInfo.Value.Nickname;//USERCODE
            }



            string _EmailValue = ApplicationLibrary.Instance.UserInfo.Value.NormalMail;

            // The email sent is what the editor holds, replacing the stored value read on the line
            // above.
            _EmailValue = this.UserEmail.EmailValue;

            // The same update request is used by the phone, email and password actions; the
            // argument order is nickname, phone, phone code, session, error id, email, email code,
            // then the callback.
            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion, _Nickname, this.CellPhone.CurrentPhoneNumber, this.CellPhoneValidateCode, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID, _EmailValue, this.UserEmail.EmailSMSvalue,
                response =>
                {
                    if (win != null)
                        win.Close();

                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            this.ErrorTip = response.Message;
                            return;
                        }
                        // Edit flags are cleared before the State set so the full refresh it
                        // triggers shows the closed editors.
                        this.ErrorTip = string.Empty;
                        this.IsUserNameEdit = false;
                        this.UserEmail.IsUserEmailEdit = false;
                        this.IsEditMode = false;

                        UCMessageBox.Show("保存成功！");
                        State = LoginUIState.Logined;
                    }
                    else
                    {
                        this.ErrorTip = DEFINE.NETWORKERROR;
                    }
                },DEFINE.RR_OfflineCallHandler
            ));
        }

        private void ChangePhone()
        {
            // Same phone and four-character code rules as CanSavePhoneProfile, checked again at
            // submit time.
            if (!CommonHelper.IsCN_PhoneNumber(this.CellPhone.CurrentPhoneNumber))
            {
                this.ErrorTip = "手机号不正确，请重新输入！";
                return;
            }

            if (string.IsNullOrEmpty(this.CellPhoneValidateCode) || this.CellPhoneValidateCode.Length != 4)
            {
                this.ErrorTip = "手机验证码不正确，请重新输入！";
                return;
            }

            LogUserHelper.Trace("UserAPI_ChangeCellPhone", _LOGSOURCE);
            var win = ShowWaitting();
            // Unlike ChangeUser and ChangeEmail, this sends the current UserName text as the
            // nickname, with no fallback when it is empty.
            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion, this.UserName, this.CellPhone.CurrentPhoneNumber, this.CellPhoneValidateCode, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID, this.UserEmail.EmailValue,
                 this.UserEmail.EmailSMSvalue,
                response =>
                {
                    if (win != null)
                        win.Close();

                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            this.ErrorTip = response.Message;
                            return;
                        }
                        // On success the new number becomes the user id for logging, so later
                        // trace entries are tagged with it.
                        var cellPhone = this.CellPhone.CurrentPhoneNumber;
                        LogUserHelper.SetUserID(cellPhone);
                        LogUserHelper.Trace("UserAPI_ChangeCellPhoneSuccess "+ cellPhone, _LOGSOURCE);
                        ErrorTip = string.Empty;

                        UCMessageBox.Show("保存成功！");
                        State = LoginUIState.Logined;
                    }
                    else
                    {
                        this.ErrorTip = DEFINE.NETWORKERROR;
                    }
                },DEFINE.RR_OfflineCallHandler
            ));
        }

        private void ChangeEmail()
        {
            // Email codes must be exactly six characters, unlike the four needed for phone codes.
            if (!CommonHelper.EmailValid(this.UserEmail.EmailValue))
            {
                this.ErrorTip = "请输入正确的邮箱";
                return;
            }

            if (string.IsNullOrEmpty(this.UserEmail.EmailSMSvalue) || this.UserEmail.EmailSMSvalue.Length != 6)
            {
                this.ErrorTip = "邮箱验证码不正确，请重新输入！";
                return;
            }

            LogUserHelper.Trace("UserAPI_ChangeEmail", _LOGSOURCE);
            var win = ShowWaitting();
            // The nickname always comes from stored user info, so an unsaved name edit is not sent
            // with the email change.
            var _Nickname = ApplicationLibrary.Instance.UserInfo.Value.Nickname;//USERCODE

            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion,
                _Nickname, this.CellPhone.CurrentPhoneNumber, this.CellPhoneValidateCode, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID, this.UserEmail.EmailValue, this.UserEmail.EmailSMSvalue,
                response =>
                {
                    if (win != null)
                        win.Close();

                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            this.ErrorTip = response.Message;
                            return;
                        }
                        this.ErrorTip = string.Empty;
                        this.IsUserNameEdit = false;
                        this.UserEmail.IsUserEmailEdit = false;
                        this.IsEditMode = false;
                        UCMessageBox.Show("保存成功！");
                        State = LoginUIState.Logined;
                    }
                    else
                    {
                        this.ErrorTip = DEFINE.NETWORKERROR;
                    }
                },DEFINE.RR_OfflineCallHandler
            ));
        }

        /// <summary>
        /// 编辑密码
        /// </summary>
        private void EditPassword()
        {
            // Only switches the mode; the Logined commands stay in place because the setter only
            // rebuilds them for Logined.
            State = LoginUIState.ChangePwd;
        }

        private void ChangePassword()
        {
            // Restore leaves both fields as empty strings, so Equals is not called on null once
            // the Logined state has been set; a mismatch shows PasswordInfo's error text.
            if (!this.PasswordInfo.ConfirmPassword.Equals(this.PasswordInfo.OldPassword))
            {
                ErrorTip = PasswordInfo.Error;
                return;
            }

            LogUserHelper.Trace("UserAPI_ChangePassword", _LOGSOURCE);
            var win = ShowWaitting();
            // This call fills the nickname, mobile, email and email-code slots from the stored
            // user info. Only the new and the current password come from this form.
            ServiceHandlerHelper.PostServiceRequest(DEFINE.RR_CRI(InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate,
                ApplicationLibrary.Instance.UserInfo.Value.ClientDevice, ApplicationLibrary.Instance.UserInfo.Value.Device,
                ApplicationLibrary.Instance.UserInfo.Value.ProductType, ApplicationLibrary.Instance.UserInfo.Value.OSVersion,
                ApplicationLibrary.Instance.UserInfo.Value.Nickname, ApplicationLibrary.Instance.UserInfo.Value.Mobile,
                this.PasswordInfo.OldPassword, ApplicationLibrary.Instance.UserInfo.Value.SessionID,
                DEFINE.ERROR_ID, ApplicationLibrary.Instance.UserInfo.Value.Mail,
                ApplicationLibrary.Instance.UserInfo.Value.EmailSMSValue,
                response =>
                {
                    if (win != null)
                        win.Close();

                    // On success only the name-edit flag is cleared here, and the Logined state
                    // set below clears the password fields again through Restore.
                    if (response != null)
                    {
                        if (!response.Success)
                        {
                            this.ErrorTip = response.Message;
                            return;
                        }
                        this.ErrorTip = string.Empty;
                        this.IsUserNameEdit = false;
                        UCMessageBox.Show("保存成功！");
                        State = LoginUIState.Logined;
                    }
                    else
                    {
                        this.ErrorTip = DEFINE.NETWORKERROR;
                    }
                },DEFINE.RR_OfflineCallHandler, this.PasswordInfo.CurrentPassword
            ));
        }

        private void PhoneEdit()
        {
            // Switches the screen to phone editing; like EditPassword it leaves the existing
            // commands in place.
            State = LoginUIState.PhoneChange;
        }
        #endregion

    }

    /// <summary>
    /// Holds the three password boxes for the password form; every setter raises its own change and
    /// then calls the owner's callback so the password command's can-execute is checked again.
    /// </summary>
    public class PasswordInfo : NotificationObject, IDataErrorInfo
    {
        private bool currentPasswordValid = false;
        private string _CurrentPassword;

        /// <summary>
        /// 当前密码
        /// </summary>
        public string CurrentPassword
        {
            get { return _CurrentPassword; }
            set
            {
                _CurrentPassword = value;
                RaisePropertyChanged();
                PropertyChangedCallBack?.Invoke();
            }
        }

        private bool oldPasswordValid = false;
        private string _OldPassword;

        /// <summary>
        /// 新密码
        /// </summary>
        public string OldPassword
        {
            get { return _OldPassword; }
            set
            {
                _OldPassword = value;
                RaisePropertyChanged();
                PropertyChangedCallBack?.Invoke();
            }
        }

        private bool confirmPasswordValid = false;
        private string _ConfirmPassword;

        /// <summary>
        /// 确认密码
        /// </summary>
        public string ConfirmPassword
        {
            get { return _ConfirmPassword; }
            set
            {
                _ConfirmPassword = value;
                RaisePropertyChanged();
                PropertyChangedCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Supplied by the owner at construction and called after every change to a password; a
        /// null callback is skipped.
        /// </summary>
        private Action PropertyChangedCallBack;

        public PasswordInfo(Action proertyChangedCallBack)
        {
            PropertyChangedCallBack = proertyChangedCallBack;
        }

        public string this[string columnName]
        {
            // Every column gets the same result, so a mismatch marks each bound password box, not
            // only the confirmation box.
            get { return ValidatePassword(""); }
        }

        /// <summary>
        /// 密码验证
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ValidatePassword(string value)
        {

            // The argument is ignored; the result depends only on whether ConfirmPassword and
            // OldPassword differ, with an empty string meaning no error.
            if (this.ConfirmPassword != this.OldPassword)
            {
                return "两次密码输入不一致";
            }
            return string.Empty;
        }

        public string Error
        {
            get
            {
                return ValidatePassword("");
            }
        }

        public bool HasError
        {
            get
            {
                // Same test as ValidatePassword, given as a bool.
                return this.ConfirmPassword != this.OldPassword;
            }
        }

        public void Restore()
        {
            // Each set raises a notification and calls the owner's callback, so the view and the
            // submit command update three times.
            this.CurrentPassword = "";
            this.OldPassword = "";
            this.ConfirmPassword = "";
        }

    }

    /// <summary>
    /// 手机号验证
    /// </summary>
    public class PhoneNumberInfo : NotificationObject, IDataErrorInfo
    {
        /// <summary>
        /// Holds the phone number being entered for the phone form and reports its errors to the
        /// binding; changes to CurrentPhoneNumber call the owner's callback.
        /// </summary>
        private bool currentPhoneValid = false;
        private string _SavedPhoneNumber;

        /// <summary>
        /// A plain store with no notification or validation, unlike CurrentPhoneNumber.
        /// </summary>
        public string SavedPhoneNumber
        {
            get { return _SavedPhoneNumber; }
            set
            {
                _SavedPhoneNumber = value;
            }
        }

        private string _CurrentPhoneNumber;

        public string CurrentPhoneNumber
        {
            get { return _CurrentPhoneNumber; }
            set
            {
                _CurrentPhoneNumber = value;
                RaisePropertyChanged();
                PropertyChangedCallBack?.Invoke();
            }
        }


        private Action PropertyChangedCallBack;
        public bool HasError
        {
            // True whenever ValidatePhone returns a non-empty message, which includes a null or
            // empty number.
            get { return !string.IsNullOrEmpty(ValidatePhone(CurrentPhoneNumber)); }
        }


        public string Error
        {
            get { return ValidatePhone(CurrentPhoneNumber); }
        }

        public PhoneNumberInfo(Action proertyChangedCallBack)
        {
            PropertyChangedCallBack = proertyChangedCallBack;
        }

        public string this[string columnName]
        {
            get
            {
                // Only CurrentPhoneNumber is validated; every other column returns null, which the
                // binding reads as no error.
                if (columnName == "CurrentPhoneNumber")
                    return ValidatePhone(this.CurrentPhoneNumber);
                return null;
            }
        }

        private string ValidatePhone(string value)
        {
            // Length is checked before the shared phone test, so a ten-character string gets the
            // 11-digit message, while an eleven-character string that fails the shared test gets
            // the shorter message below.
            if (string.IsNullOrEmpty(value) || value.Length != 11)
                return "无效的手机号（11位数字）";

            if (!CommonHelper.IsCN_PhoneNumber(value))
            {
                return "无效的手机号";
            }

            return string.Empty;
        }
    }

}
