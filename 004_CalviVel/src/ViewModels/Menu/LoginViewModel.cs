/*
 * Runs the login window's sign-in flows: password login, a skip path, WeChat QR-code login, and
 * phone validation followed by account creation. It also has an IDataErrorInfo validator for an
 * edited e-mail address. Three flags, IsLoginDefault, IsValidateDefault and IsUserInfoDefault,
 * choose the panel that is shown. SetTitleAndBacktion writes the shared window title and
 * back-button action into AppData at each step. Commands call RequestHelper.Instance
 * asynchronously and react in callbacks: they set error tips, switch panels, or on success store
 * the account and call LoadSetting and then LoginSuccessed. A one-second System.Threading.Timer
 * runs the verification-code countdown while IsLoginDefault is false, and the QR window's Closing
 * handler resets the panels, stops the timer and closes the session.
 */
using InkPad.Protocol;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using RestSharp;
using VBoard.Cylanex.RR;
using VBoard.Helpers;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Resources = CalviVel.Properties.Resources;
using Settings = ZenveDex.Properties.Settings;
using CalviVel.Views.Menu;
using System.Text;
using CalviVel.Data;
using VBoard.Common;
using VoiceMeeting.Network;

namespace CalviVel.ViewModels.Menu
{
    public partial class UserEmailInfo : NotificationObject, IDataErrorInfo
    {
        /// <summary>
        /// Set only by ValidateEmail, so it reflects the last time the indexer validated
        /// CurrentEmail; before any validation it is false.
        /// </summary>
        private bool currentMailValid;

        private string _EmailValidateCode;
        /// <summary>
        /// 邮箱验证码
        /// </summary>
        public string EmailValidateCode
        {
            get { return _EmailValidateCode; }
            set { _EmailValidateCode = value; RaisePropertyChanged(); }
        }

        private string _SavedEmail;
        /// <summary>
        /// 文件中保存的邮箱
        /// </summary>
        public string SavedEmail
        {
            get { return _SavedEmail; }
            set { _SavedEmail = value; RaisePropertyChanged(); }
        }
        private string _CurrentEmail;
        /// <summary>
        /// 修改后的邮箱值
        /// </summary>
        public string CurrentEmail
        {
            get { return _CurrentEmail; }
            // After bindings are notified, the setter runs the constructor's callback so the owner
            // reacts to every edit; a null callback is skipped by the ?. call.
            set { _CurrentEmail = value; RaisePropertyChanged(); PropertyChangedCallBack?.Invoke(); }
        }
        /// <summary>
        /// 修改邮箱按钮是否可用
        /// </summary>
        public bool HasError
        {
            // Read-only view of currentMailValid: true before any validation and whenever the last
            // ValidateEmail run rejected the address.
            get { return !currentMailValid; }
        }

        public string Error
        {
            // Null means no object-level error through IDataErrorInfo; errors come only per
            // property from the indexer.
            get { return null; }
        }

        /// <summary>
        /// Stored once by the constructor and run after each CurrentEmail change; null is accepted.
        /// </summary>
        private Action PropertyChangedCallBack;
        public UserEmailInfo(Action proertyChangedCallBack)
        {
            this.PropertyChangedCallBack = proertyChangedCallBack;
        }
        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Only CurrentEmail is validated; every other property name gets null, which WPF
                // bindings treat as no error.
                if (columnName == "CurrentEmail")
                {
                    result = ValidateEmail(CurrentEmail);
                }

                return result;
            }
        }

        private string ValidateEmail(string value)
        {
            string validateInfo = null;
            // Reset first so that an earlier valid result never survives a later failing check.
            currentMailValid = false;
            // The checks read CurrentEmail rather than the value argument; the indexer passes
            // CurrentEmail in, so both hold the same text there.
            if (string.IsNullOrEmpty(CurrentEmail))
            {
                validateInfo = "邮箱不能为空";
            }
            else
            {
                if (Regex.IsMatch(CurrentEmail, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$") == false)
                {
                    validateInfo = "邮箱不符合格式";
                }
                else
                {
                    validateInfo = null;
                    currentMailValid = true;
                }
            }

            return validateInfo;
        }
    }

    public partial class LoginViewModel : NotificationObject
    {
        #region Command

        /// <summary>
        /// Assigned once in the constructor without a canExecute function, so the commands can
        /// always run and each handler does its own guarding.
        /// </summary>
        public DelegateCommand LoginCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand WeChatLoginCommand { get; set; }
        public DelegateCommand ValidateCodeCommand { get; set; }
        public DelegateCommand NextCommand { get; set; }
        public DelegateCommand SkipCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        #endregion      

        #region 属性
        private string _UserName;
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; RaisePropertyChanged(); }
        }
        private string _Password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set { _Password = value; RaisePropertyChanged(); }
        }
        private string _UserPassword;
        /// <summary>
        /// 新建密码
        /// </summary>
        public string UserPassword
        {
            get { return _UserPassword; }
            set { _UserPassword = value; RaisePropertyChanged(); }
        }
        private string _RegisterAccount;
        /// <summary>
        /// 注册账号
        /// </summary>
        public string RegisterAccount
        {
            get { return _RegisterAccount; }
            set { _RegisterAccount = value; RaisePropertyChanged(); }
        }
        private string _RegisterName;
        /// <summary>
        /// 注册昵称
        /// </summary>
        public string RegisterName
        {
            get { return _RegisterName; }
            set { _RegisterName = value; RaisePropertyChanged(); }
        }
        private string _UserConfirmPassword;
        /// <summary>
        /// 确认密码
        /// </summary>
        public string UserConfirmPassword
        {
            get { return _UserConfirmPassword; }
            set { _UserConfirmPassword = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Shared by several flows: login and WeChat failures, the phone-exists check and the code
        /// countdown all write here, so a later step can replace an earlier message.
        /// </summary>
        private string _ErrorTip;
        /// <summary>
        /// 提示
        /// </summary>
        public string ErrorTip
        {
            get { return _ErrorTip; }
            set { _ErrorTip = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Set only by NextCommand here, when the server rejects the entered code.
        /// </summary>
        private string _CodeErrorTip;
        /// <summary>
        /// 验证码提示
        /// </summary>
        public string CodeErrorTip
        {
            get { return _CodeErrorTip; }
            set { _CodeErrorTip = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Holds SaveCommand's messages; the phone check result is assigned straight into it.
        /// </summary>
        private string _UserAccountErrorTip;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string UserAccountErrorTip
        {
            get { return _UserAccountErrorTip; }
            set { _UserAccountErrorTip = value; RaisePropertyChanged(); }
        }


        /// <summary>
        /// Starts true, so the login panel shows first. Commands and callbacks move between the
        /// login, phone-validation and user-info panels by setting the three flags. The flags also
        /// act as state: the timer and the window Closing handler do something only while
        /// IsLoginDefault is false.
        /// </summary>
        private bool _IsLoginDefault = true;
        public bool IsLoginDefault
        {
            get { return _IsLoginDefault; }
            set { _IsLoginDefault = value; RaisePropertyChanged(); }
        }
        private bool _IsValidateDefault;
        public bool IsValidateDefault
        {
            get { return _IsValidateDefault; }
            set { _IsValidateDefault = value; RaisePropertyChanged(); }
        }
        private bool _IsUserInfoDefault;
        public bool IsUserInfoDefault
        {
            get { return _IsUserInfoDefault; }
            set { _IsUserInfoDefault = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Set to Register or Login only inside back actions in this code.
        /// </summary>
        public LoginState State { get; set; }
        /// <summary>
        /// 手机号或者邮箱
        /// </summary>
        public string PhoneNumber
        {
            // Every command here checks it with ValidatePhoneNumber, which accepts only 11 digits
            // starting with 1.
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; RaisePropertyChanged(); }
        }
        private string _PhoneNumber;


        /// <summary>
        /// 步骤按钮是否可用
        /// </summary>
        public bool IsNextStepEnable
        {
            // Only StartTimer writes it here, always with true.
            get { return _IsNextStepEnable; }
            set { _IsNextStepEnable = value; RaisePropertyChanged(); }
        }
        private bool _IsNextStepEnable;

        #region 验证信息

        /// <summary>
        /// 验证码
        /// </summary>
        public string ValidateCode
        {
            // Sent to CheckVeriCode in NextCommand and sent again in the registration request in
            // SaveCommand.
            get { return _ValidateCode; }
            set { _ValidateCode = value; RaisePropertyChanged(); }
        }
        private string _ValidateCode;
        /// <summary>
        /// 验证码倒计时文本
        /// </summary>
        public string ValidateCodeText
        {
            get { return _ValidateCodeText; }
            set { _ValidateCodeText = value; RaisePropertyChanged(); }
        }
        private string _ValidateCodeText;
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool RememberPassword
        {
            get { return _RememberPassword; }
            set { _RememberPassword = value; RaisePropertyChanged(); }
        }
        public bool _RememberPassword;
        /// <summary>
        /// 验证码是否可用: true until a countdown runs, so the first code can be asked for.
        /// </summary>
        public bool ValidateEnable
        {
            get { return _ValidateEnable; }
            set { _ValidateEnable = value; RaisePropertyChanged(); }
        }
        private bool _ValidateEnable = true;
        #endregion
        #endregion

        #region 构造函数

        /// <summary>
        /// Null when no countdown is running. StartTimer creates it only if it is null; CloseTimer
        /// disposes it and sets it to null, so a later StartTimer makes a fresh one.
        /// </summary>
        private System.Threading.Timer timer;
        /// <summary>
        /// Timer period in seconds; it is multiplied by 1000 to get the period in milliseconds.
        /// </summary>
        private int Interner = 1;
        /// <summary>
        /// Seconds left in the countdown; 60 is both the start value and the sign that the next
        /// tick must request a code.
        /// </summary>
        private int TotalTicker = 60;
        /// <summary>
        /// Base server address placed in front of the redirect path in RefreshUrl; WeChatLogin
        /// reads it from settings again.
        /// </summary>
        private string WeChatURL;
        private string AppID;
        public LoginViewModel()
        {
            // Runs before any command exists, so the login fields are filled from the saved
            // current account as soon as the view model is built.
            AutoFillPassword();
            //获取微信登录的Url
            WeChatURL = Settings.Default.OSSUrl;
            AppID = Settings.Default.OSSAppID;
            //二维码登录
            WeChatLoginCommand = new DelegateCommand(() =>
            {
                // The title becomes SelectIdentity, and the back action depends on the flags at
                // the moment back is pressed. From the login panel it only restores the Login
                // title with no back action. From phone validation or user info it shows that
                // panel's title, with a further back action that returns to the login panel in
                // Register state and clears ErrorTip.
                SetTitleAndBacktion(Properties.Resources.SelectIdentity, () =>
                {
                    if (IsLoginDefault)
                    {
                        SetTitleAndBacktion(Properties.Resources.Login, null);
                    }
                    else if (IsValidateDefault)
                    {
                        SetTitleAndBacktion(Properties.Resources.ValidatePhone, () =>
                        {
                            State = LoginState.Register;
                            IsValidateDefault = IsUserInfoDefault = false;
                            IsLoginDefault = true;
                            ErrorTip = null;
                        });
                    }
                    else if (IsUserInfoDefault)
                    {
                        SetTitleAndBacktion(Properties.Resources.CreateAccout, () =>
                        {
                            State = LoginState.Register;
                            IsValidateDefault = IsUserInfoDefault = false;
                            IsLoginDefault = true;
                            ErrorTip = null;
                        });
                    }
                });
                // Each run builds a new LoginView bound to this view model and replaces View with
                // it, so Close calls elsewhere act on the newest window.
                LoginView login1 = new LoginView(this, Properties.Resources.WeChatLogin);
                login1.btnLogin.Visibility = Visibility.Hidden;
                // Must be false before StartTimer runs, because ComputerCodeTimer and
                // PopupWindow_Closing act only while IsLoginDefault is false.
                IsLoginDefault = false;
                // Owned by the main window, so in WPF it stays above that window and minimizes
                // with it.
                login1.Owner = Application.Current.MainWindow;
                login1.Show();
                View = login1;
                // Hooked on each new window; closing it while IsLoginDefault is still false resets
                // the panels, stops the timer and ends the session.
                View.Closing += PopupWindow_Closing;
                // Because IsLoginDefault is now false, the timer's first tick requests a
                // verification code for the current PhoneNumber.
                StartTimer();
            });

            //登录
            LoginCommand = new DelegateCommand(() =>
            {
                // An empty user name or password ends the command silently, without touching
                // ErrorTip.
                if (string.IsNullOrEmpty(UserName))
                {
                    return;
                }
                if (string.IsNullOrEmpty(Password))
                {
                    return;
                }
                // Asynchronous: in the callback, a null response is shown as LoginNetError and a
                // response with IsValid false as LoginFaild.
                RequestHelper.Instance.CreateSession("VB129", UserName, Password, (response) =>
                {
                    if (response == null)
                    {
                        ErrorTip = Properties.Resources.LoginNetError;
                        return;
                    }
                    if (response.IsValid == false)
                    {
                        ErrorTip = Properties.Resources.LoginFaild;
                        return;
                    }
                    // The account is stored under the lower-cased user name, together with the
                    // password, the session response and the RememberPassword choice; the WeChat
                    // path also lower-cases the name.
                    var count = AppData.AccoutManager.AddAccount(UserName.ToLower(), Password, response, RememberPassword);

                    ConData.MyselfInfo = AppData.AccoutManager.CurrentAccount;
                    ConData.IsNewUserLogin = true;
                    ConData.LoginEquipmentCode = response.Code;
                    ConData.RequsetHelper = new NetWorkBase(RequestHelper.Instance.Configuration);
                    // LoadSetting runs before LoginSuccessed, the same order used on the login,
                    // skip and WeChat success paths.
                    LoadSetting();
                    LoginSuccessed();
                });
            });
            //跳过
            SkipCommand = new DelegateCommand(() =>
            {
                // Skip goes in without any session: only the OSS address and download cache come
                // from settings, and then LoadSetting and LoginSuccessed(false) run.
                AppData.UserOssFileAddress = Settings.Default.OSSUrl;
                AppData.Downloadcache = Settings.Default.Downloadcache;
                LoadSetting();
                LoginSuccessed();
            });
            //刷新二维码
            RefreshCommand = new DelegateCommand(() =>
            {
                RefreshUrl();
            });
            #region  验证码

            //获取验证码
            ValidateCodeCommand = new DelegateCommand(() =>
            {
                // The phone must pass ValidatePhoneNumber and the resend button must be enabled;
                // ValidateEnable is false only while a countdown runs.
                if (ValidatePhoneNumber(PhoneNumber) != null)
                {
                    return;
                }
                if (ValidateEnable == false)
                {
                    return;
                }
                // StartTimer resets the countdown to 60 and creates a timer only if none exists.
                // The countdown closes the timer when it reaches zero, so a resend after it ends
                // gets a fresh timer.
                StartTimer();
            });
            //下一步：验证手机号和验证码，完成进入完善用户信息
            NextCommand = new DelegateCommand(() =>
            {
                // Only the phone format is checked here; an empty ValidateCode is sent as it is
                // and left to CheckVeriCode.
                if (ValidatePhoneNumber(PhoneNumber) != null)
                {
                    return;
                }

                RequestHelper.Instance.CheckVeriCode(PhoneNumber, ValidateCode, (response) =>
                {
                    if (response.IsValid == false)
                    {
                        CodeErrorTip = Resources.CodeError;
                        return;
                    }
                    // Once the code is accepted, a second request checks the phone. A response
                    // code of 84 stops the flow with PhoneIsExit; any other code continues to the
                    // user-info panel.
                    RequestHelper.Instance.RequestIsValidatedMobilePhone(PhoneNumber, (respones) =>
                         {
                             if (respones.Code == 84)
                             {
                                 ErrorTip = Properties.Resources.PhoneIsExit;
                                 return;
                             }
                             // The back action set here returns straight to the login panel and
                             // leaves State and ErrorTip unchanged.
                             IsUserInfoDefault = true;
                             IsValidateDefault = false;
                             SetTitleAndBacktion(Properties.Resources.CreateAccout, () =>
                             {
                                 IsLoginDefault = true;
                                 IsUserInfoDefault = false;
                                 IsValidateDefault = false;
                             });
                         });

                });
            });

            //保存
            SaveCommand = new DelegateCommand(() =>
            {
                // Checks run in order (phone, account, nickname, password, confirmation) and stop
                // at the first failure. Because the phone result is assigned directly, a passing
                // phone check clears any earlier message.
                UserAccountErrorTip = ValidatePhoneNumber(PhoneNumber);
                if (UserAccountErrorTip != null)
                {
                    return;
                }
                // Contains(" ") rejects only the space character, anywhere in the value: "ab cd"
                // fails, while a tab would pass.
                if (string.IsNullOrEmpty(RegisterAccount) || RegisterAccount.Contains(" "))
                {
                    UserAccountErrorTip = Resources.AccountName;
                    return;
                }
                if (string.IsNullOrEmpty(RegisterName) || RegisterName.Contains(" "))
                {
                    UserAccountErrorTip = Resources.UseNameHasError;
                    return;
                }
                if (string.IsNullOrEmpty(UserPassword) || UserPassword.Contains(" "))
                {
                    UserAccountErrorTip = Resources.PasswordHasError;
                    return;
                }
                // Exact, case-sensitive comparison: "Abc1" and "abc1" count as different.
                if (UserPassword != UserConfirmPassword)
                {
                    UserAccountErrorTip = Resources.TowInputError;
                    return;
                }

                // Sends the phone, the entered code, the account, the password and the nickname;
                // on failure the server's Description is shown.
                RequestHelper.Instance.UserLoginNameRegist(PhoneNumber, ValidateCode, RegisterAccount, UserPassword, RegisterName, (response) =>
                {
                    if (response.Success == false)
                    {
                        UserAccountErrorTip = response.Description;
                        return;
                    }
                    // On success it only returns to the login panel: no session is created here,
                    // and the window title and back action stay as they were.
                    IsLoginDefault = true;
                    IsValidateDefault = IsUserInfoDefault = false;
                });
            });

            #endregion
        }

        //校验手机号，通过时返回null
        private string ValidatePhoneNumber(string value)
        {
            string validateInfo = null;
            // Null or empty gives the first message; otherwise the value must be exactly 11 digits
            // starting with 1. "13800000000" passes, while "1380000000" (10 digits) and
            // "+8613800000000" fail.
            if (string.IsNullOrEmpty(value))
            {
                validateInfo = "手机号不能为空";
            }
            else if (Regex.IsMatch(value, @"^1[0-9]{10}$") == false)
            {
                validateInfo = "手机号不符合格式";
            }

            return validateInfo;
        }

        /// <summary>
        /// saveUserInfo is true only on the WeChat path; false covers password login and skip.
        /// </summary>
        private void LoginSuccessed(bool saveUserInfo = false)
        {
            // An entry built from LoginInfo is added only when LoginInfo and its DingDingAccounts
            // list both exist; otherwise the ?. chain skips it. Null entries are then removed from
            // the recent-file list.
            AppData.LoginInfo?.DingDingAccounts?.Add(new D_DingDingAccount(AppData.LoginInfo));
            AppData.RecentFile.FileBriefs.RemoveAll(aa => aa == null);
            // Reloads the current account and the account list after the new account was added.
            SaveAccountInfo();
            if (!saveUserInfo)
            {
                var accountList = AppData.AccoutManager.AccountList;
                // With more than one saved account and RememberPassword set, the window stays open
                // on the account-selection title. Its back action ends the session, clears the
                // current account, sets the sign type to NotSign and returns to the login panel.
                if (accountList != null && accountList.Count > 1)//多账号且保存帐号     密码
                {
                    if (RememberPassword)
                    {
                        SetTitleAndBacktion(Properties.Resources.SelectAccout, () =>
                        {
                            RequestHelper.Instance.CloseSession();
                            AppData.AccoutManager.ClearCurrentAccountInfo();
                            SetTitleAndBacktion(Properties.Resources.Login, null);
                            AppData.SignType = SignType.NotSign;
                            IsLoginDefault = true;
                            ErrorTip = null;
                        });
                    }
                    else
                    {
                        // Otherwise RecentFile, and RecentDingDingMinute when present, are saved
                        // and the window closes. View is null if the QR window was never opened;
                        // the ?. then skips the close.
                        AppData.RecentFile.Save();
                        AppData.RecentDingDingMinute?.Save();
                        View?.Close();
                    }
                }
                else
                {
                    AppData.RecentFile.Save();
                    AppData.RecentDingDingMinute?.Save();
                    View?.Close();
                }
            }
            else
            {
                // The QR-code window's state ends first, so closing it keeps the new session.
                IsLoginDefault = true;
                // The timer is stopped here directly, because the Closing handler skips its own
                // cleanup now that IsLoginDefault is true.
                CloseTimer();
                View?.Close();
            }
        }
        #region 账号列表及登录信息

        public List<AppData.Account> Accounts
        {
            get { return _Accounts; }
            set { _Accounts = value; RaisePropertyChanged(); }
        }
        private List<AppData.Account> _Accounts;

        private void SaveAccountInfo()
        {
            //加载当前账号，并加载列表
            AppData.AccoutManager.LoadCurrentAccount();
            AppData.AccoutManager.LoadAccountsList();
        }

        //加载用户名和记住密码的状态
        private void AutoFillPassword()
        {
            // Loads the saved current account, then copies the mobile number into UserName along
            // with the saved remember flag and password; a null password becomes empty.
            // ConData.MyselfInfo and CurrentAccount are dereferenced without checks, so both must
            // be non-null here.
            AppData.AccoutManager.LoadCurrentAccount();
            UserName = ConData.MyselfInfo.Mobile;
            this.RememberPassword = AppData.AccoutManager.CurrentAccount.SafeIsTrue;
            this.Password = string.IsNullOrEmpty(AppData.AccoutManager.CurrentAccount.Password) ? string.Empty : AppData.AccoutManager.CurrentAccount.Password;
        }

        #endregion
        #endregion

        #region 响应微信登录
        //响应微信登录
        public void WeChatLogin(string unionId)
        {
            //获取微信登录的Url
            WeChatURL = Settings.Default.OSSUrl;
            // The unionId is placed after a comma following a fixed prefix, and the result is sent
            // as the WeChatLogin submission.
            string Url = string.Format("YOUR_WECHAT_LOGIN_KEY,{0}", unionId);
            RequestHelper.Instance.SubmitWithLevel(SignInKind.WeChatLogin, 11, Url, "", (respones =>
            {
                // A null response shows NetWorkError, and a response without the ValkongName entry
                // shows NoBind; in both cases nothing else changes.
                if (respones == null || respones.ContainsKey(TitleStandard.ValkongName) == false)
                {
                    if (respones == null)
                    {
                        ErrorTip = Properties.Resources.NetWorkError;
                    }
                    else
                    {
                        ErrorTip = Properties.Resources.NoBind;
                    }
                    return;
                }
                Key key;
                // The ValkongName value must parse as a Key name; a failed parse, or any value
                // other than SignInTrue or Fail, does nothing.
                if (Enum.TryParse(respones[TitleStandard.ValkongName], out key))
                {
                    switch (key)
                    {
                        case Key.SignInTrue:
                            var s = respones[TitleStandard.ValedName];
                            var result = s.Split(',');
                            // The ValedName value is split on commas and needs more than five
                            // parts. For "a,b,c,d,Name,pw" the account is stored as "name" with
                            // password "pw", remembered, with RequestHelper's stored Responses. It
                            // is then looked up by the same lower-cased name for
                            // ConData.MyselfInfo.
                            if (result.Count() > 5)
                            {
                                // The name is lower-cased when stored and when looked up in
                                // GetAccount just below.
                                var count = AppData.AccoutManager.AddAccount(result[4].ToLower(), result[5], RequestHelper.Instance.Responses, true);
                                ConData.IsNewUserLogin = true;
                                ConData.MyselfInfo = AppData.AccoutManager.GetAccount(result[4].ToLower());
                                LoadSetting();
                                LoginSuccessed(true);
                            }
                            else
                            {
                                // With five or fewer parts the user goes to the phone-validation
                                // panel, whose back action returns to the login panel in Login
                                // state.
                                IsLoginDefault = false;
                                IsValidateDefault = true;
                                SetTitleAndBacktion(Properties.Resources.ValidatePhone, () =>
                                {
                                    IsLoginDefault = true;
                                    IsValidateDefault = IsUserInfoDefault = false;
                                    State = LoginState.Login;
                                });
                            }
                            break;
                        case Key.Fail:
                            // Closing the window first runs PopupWindow_Closing, which resets the
                            // panels and ends the session because IsLoginDefault is still false.
                            // That handler does not touch ErrorTip, so the failure tip set
                            // afterwards stays visible.
                            View?.Close();
                            ErrorTip = Properties.Resources.WeChatLoginFaild;
                            break;
                    }
                }
            }));
        }
        //用户初次登陆时登陆头像标题及返回按钮行为 
        private void SetTitleAndBacktion(string title, Action action, bool isClose = false)
        {
            // Writes the title, back action and close-button flag into AppData. Every call here
            // leaves isClose out, so IsShowClose is set false at each step.
            AppData.WinTitle = title;
            AppData.NormalWinBackTrick = action;
            AppData.IsShowClose = isClose;
        }

        #endregion

        #region 响应弹出窗口关闭事件
        //响应弹出窗口关闭事件
        private void PopupWindow_Closing(object sender, CancelEventArgs e)
        {
            // Acts only when the popup closes while a non-login panel is active; the close is
            // never cancelled.
            if (IsLoginDefault == false)
            {
                IsValidateDefault = IsUserInfoDefault = false;
                IsLoginDefault = true;
                CloseTimer();
                RequestHelper.Instance.CloseSession();
                SetTitleAndBacktion(Properties.Resources.Login, null);
            }
        }
        #endregion

        #region 计时器
        private void StartTimer()
        {
            // 倒计时开始
            TotalTicker = 60;
            // TotalTicker has just been reset to 60. An existing timer is reused, and its next
            // tick sees 60 and requests a new code.
            if (timer == null)
            {
                // A due time of 0 fires the first callback at once, then one fires every Interner
                // * 1000 = 1000 ms; callbacks run on thread-pool threads, not the UI thread.
                timer = new System.Threading.Timer(new System.Threading.TimerCallback(ComputerCodeTimer), null, 0, Interner * 1000);
            }
            this.IsNextStepEnable = true;
        }

        private void CloseTimer()
        {
            // Dispose stops further callbacks, and setting the field to null lets StartTimer
            // create a new timer; when no timer exists, both steps do nothing.
            timer?.Dispose();
            timer = null;
        }

        /// <summary>
        /// 验证码计时器
        /// </summary>
        /// <param name="obj"></param>
        private void ComputerCodeTimer(object obj)
        {
            // The timer fires once at start and then every second, but only acts while the login
            // panel is not shown: on the phone validation panel, and in the QR-code window (the
            // QR-code command clears IsLoginDefault before starting it).
            if (IsLoginDefault == false)
            {
                // The first tick of a countdown asks for one code for PhoneNumber; the countdown
                // moves only once that request succeeds, so a failed or rejected request leaves
                // TotalTicker unchanged and the next tick asks again. Later ticks only count down.
                Action<SignInResponse> tick = (response) =>
                {
                    // Codes 80, 81 and 82 are all shown as PhoneFormatError and, like any invalid
                    // response, stop before the countdown moves.
                    if (response.Code == 80 || response.Code == 81 || response.Code == 82)
                    {
                        ErrorTip = Properties.Resources.PhoneFormatError;
                        return;
                    }
                    if (response.IsValid == false)
                    {
                        ErrorTip = Properties.Resources.GetCodeFaild;
                        return;
                    }
                    ErrorTip = null;
                    // After a successful request TotalTicker goes from 60 to 59 and the text reads
                    // "59秒后重新获取". Each later second lowers it by one. On the step from 1 to 0 the
                    // timer is closed, the text becomes "重新获取" and ValidateEnable turns true,
                    // about 60 seconds after the code was sent.
                    --TotalTicker;
                    if (TotalTicker == 0)
                    {
                        CloseTimer();
                        ValidateCodeText = "重新获取";
                        ValidateEnable = true;
                    }
                    else
                    {
                        // Stays false through the countdown, which is what stops
                        // ValidateCodeCommand from restarting it.
                        ValidateEnable = false;
                        ValidateCodeText = TotalTicker + "秒后重新获取";
                    }
                };
                if (TotalTicker == 60)
                {
                    // Only this first tick calls the server, and its callback runs tick with the
                    // real response.
                    RequestHelper.Instance.RequestValidateCode(PhoneNumber, tick);
                }
                else
                {
                    // Later ticks pass a new SignInResponse with IsValid true, so tick only counts
                    // down.
                    tick(new SignInResponse { IsValid = true });
                }
            }

        }
        //二维码刷新
        public void RefreshUrl()
        {
            // Builds the WeChat QR-connect address: appid from settings; redirect_uri made of
            // WeChatURL followed directly by "OssTransformServer/api/wx/WxLogin", so WeChatURL
            // must end in a slash; fixed response_type, scope and state values; and the
            // "#wechat_redirect" fragment.
            var HeadUrl = "https://open.weixin.qq.com/connect/qrconnect?appid=" + AppID + "&";
            StringBuilder builder = new StringBuilder(HeadUrl);
            var TotalUrl = builder.AppendFormat("redirect_uri={0}OssTransformServer/api/wx/WxLogin", WeChatURL) + "&";
            TotalUrl = TotalUrl + "response_type=code&scope=snsapi_login&state=UserLogin#wechat_redirect";
            // View is dereferenced without a null check, so the QR window must already be open
            // when this runs; the address goes to its ifocx member.
            View.ifocx = TotalUrl;
            ErrorTip = null;
        }

        #endregion

        #region 填充+当前视图
        /// <summary>
        /// The QR window created by WeChatLoginCommand; null until that command first runs, which
        /// the ?. close calls allow.
        /// </summary>
        public CalviVel.Views.Menu.LoginView View { get; set; }


        #endregion
    }
}
