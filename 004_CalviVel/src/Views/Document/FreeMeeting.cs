/*
 * View models for a trial meeting screen. A nine-digit keyboard model collects a meeting ID. A
 * tips model fetches the trial's limits on a worker thread and turns them into display text. A
 * meeting model drives creating, joining and timing a trial meeting. Its flows start worker
 * threads that call FS APIs and REST or HTTP endpoints, continue in RestSharp callbacks, and route
 * every failure through FreeShowTips. The main path starts in OnNavigatedTo: after the VR link
 * reports Connect, a meeting ID is taken from the navigation parameters or requested from the
 * service, and StartFreeMeeting follows. Properties are often set from these worker threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using InkPad.Protocol;
using RestSharp;
using CalviVel.ViewModels;
using CalviVel.Controls.Commands;
using System.Threading;
using VBoard.Services;
using VBoard.Controllers;
using System.Configuration;
using VBoard.Models;
using CalviVel.ViewModels.Meeting;
using CalviVel.Controls;
using CalviVel.Properties;
using VPCommonTool;
using VBoard.Events;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace CalviVel.Views.Document
{
    /// <summary>
    /// 体验房软键盘
    /// </summary>
    public class FreeMeetingIdKeyboardViewModel : NotificationObject
    {
        /// <summary>
        /// Built once in the constructor. Confirm starts as this same command, but its public
        /// setter lets outside code swap in another; InnerConfirm always stays this one.
        /// </summary>
        private DefaultCommand<string> _innerConfirm;

        /// <summary>
        /// The single digit cap, used both by ValidateTextChanged (the setter) and by
        /// ValidateMembers (the key's can-execute).
        /// </summary>
        public int MaxLength { get { return 9; } }
        public DefaultCommand<string> Confirm { get; set; }
        /// <summary>
        /// 连接
        /// </summary>
        public DefaultCommand<string> InnerConfirm { get { return _innerConfirm; } }

        /// <summary>
        /// 数字
        /// </summary>
        public DefaultCommand<string> Number { get { return new DefaultCommand<string>(InputNumberExecute, ValidateMembers, null, "输入"); } }

        /// <summary>
        /// 回退
        /// </summary>
        public ICommand Backspace { get { return new DelegateCommand<string>(this.BackspaceExecute); } }

        /// <summary>
        /// A new command is built on each get. It takes the CommandParameterEx overload of
        /// BackspaceExecute, which acts only on the Back key.
        /// </summary>
        public DelegateCommand<CommandParameterEx> KeyDown { get { return new DelegateCommand<CommandParameterEx>(this.BackspaceExecute); } }
        private string _Text;
        /// <summary>
        /// Values that fail ValidateTextChanged are dropped without notice and the old text stays.
        /// Setting "12a" or a ten-digit string leaves Text as it was, while null or empty is always
        /// accepted.
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                if (_Text == value) return;
                if (ValidateTextChanged(value))
                {
                    _Text = value;
                    RaisePropertyChanged(() => Text);
                }
            }

        }
        private bool _Vis;
        /// <summary>
        /// Cleared by InnerConfirmExecute when confirm is pressed.
        /// </summary>
        public bool Vis
        {
            get { return _Vis; }
            set
            {
                if (_Vis == value) return;
                _Vis = value;
                RaisePropertyChanged(() => Vis);
            }

        }

        private bool _Focus;
        /// <summary>
        /// Unlike Text and Vis, this raises PropertyChanged on every set, even when the value is
        /// unchanged, so setting true again notifies bindings again.
        /// </summary>
        public bool Focus
        {
            get { return _Focus; }
            set
            {
                _Focus = value;
                RaisePropertyChanged(() => Focus);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FreeMeetingIdKeyboardViewModel()
        {
            // The confirm command gets no can-execute check, so it stays enabled even while Text
            // is empty.
            this._innerConfirm = new DefaultCommand<string>(InnerConfirmExecute, null, null, "确定");
            this.Confirm = this.InnerConfirm;
        }

        #region Command Methods

        /// <summary>
        /// 输入的前进后TEXT的改变
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool ValidateTextChanged(string value)
        {
            // 最多MaxLength位数字
            return string.IsNullOrEmpty(value) || (value.Length <= MaxLength && value.All(char.IsDigit));
        }

        /// <summary>
        /// 输入数字执行
        /// </summary>
        /// <param name="key"></param>
        private void InputNumberExecute(string key)
        {
            // Goes through the Text setter, so a non-digit or a tenth digit is dropped. "12345678"
            // plus "9" becomes "123456789", and from then on ValidateMembers disables the number
            // keys.
            Text += key;
        }

        /// <summary>
        /// 验证会议成功
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool ValidateMembers(string a)
        {
            // The number keys are enabled only while Text holds fewer than 9 characters and the
            // key is all digits; a null key disables them. With Text "12345678" (8 characters)
            // they are enabled, and with "123456789" disabled.
            return (Text == null || Text.Length < MaxLength) && a != null && a.All(char.IsDigit);
        }
        
        /// <summary>
        /// 退格执行
        /// </summary>
        private void BackspaceExecute(string key)
        {
            // Null is turned into empty first, so the Length check below cannot throw on a fresh
            // keyboard whose Text was never set. "123" becomes "12", and empty stays empty.
            Text = string.IsNullOrEmpty(Text) ? string.Empty : Text.TrimEnd();
            if (Text.Length > 0)
            {
                Text = Text.Remove(this.Text.Length - 1);
            }
        }

        private bool ValidateConfirm(string a)
        {
            // True only once at least one character has been typed.
            return !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// 确定执行
        /// </summary>
        /// <param name="key"></param>
        private void InnerConfirmExecute(string key)
        {
            // 键盘收起；加入由会议界面的 DataExecuted 接着进行
            Vis = false;
        }

        /// <summary>
        /// 按下 DOWN
        /// </summary>
        /// <param name="p"></param>
        private void BackspaceExecute(CommandParameterEx p)
        {
            // Only the Back key is forwarded, by building the Backspace command and running it
            // with a null key. Every other key, and a null parameter, is ignored.
            if (p != null && p.Key == "Back")
                this.Backspace.Execute(null);
        }
        #endregion
    }

    /// <summary>
    /// 免费体验房的提示
    /// </summary>
    public class FreeTipsViewModel : NotificationObject
    {
        /// <summary>
        /// Holds the trial's limits as display text. It fills itself from the service right after
        /// construction and needs no call order from the caller.
        /// </summary>
        private bool _Vis;
        public bool Vis
        {
            get { return _Vis; }
            set
            {
                if (value == _Vis) return;
                _Vis = value;
                RaisePropertyChanged(() => Vis);
            }
        }
        /// <summary>
        /// Neither this command nor CreateMeeting is created here; both are assigned from outside.
        /// </summary>
        private ICommand _JoinMeeting;
        /// <summary>
        /// 加入会议按钮
        /// </summary>
        public ICommand JoinMeeting
        {
            get { return _JoinMeeting; }
            set
            {
                if (_JoinMeeting == value) return;
                _JoinMeeting = value;
                RaisePropertyChanged(() => JoinMeeting);
            }
        }

        private ICommand _CreateMeeting;
        /// <summary>
        /// 创建会议
        /// </summary>
        public ICommand CreateMeeting
        {
            get { return _CreateMeeting; }
            set
            {
                if (_CreateMeeting == value) return;
                _CreateMeeting = value;
                RaisePropertyChanged(() => CreateMeeting);
            }
        }

        private string _MeetingDurationTip;
        /// <summary>
        /// 会议时长
        /// </summary>
        public string MeetingDurationTip
        {
            get { return _MeetingDurationTip; }
            set
            {
                if (_MeetingDurationTip == value) return;
                _MeetingDurationTip = value;
                RaisePropertyChanged(() => MeetingDurationTip);
            }
        }

        private string _MemberLimitTip;
        /// <summary>
        /// 会议成员数量限制
        /// </summary>
        public string MemberLimitTip
        {
            get { return _MemberLimitTip; }
            set
            {
                if (_MemberLimitTip == value) return;
                _MemberLimitTip = value;
                RaisePropertyChanged(() => MemberLimitTip);
            }
        }

        private DateTime _Expired;
        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime Expired
        {
            get { return _Expired; }
            set
            {
                if (_Expired == value) return;
                _Expired = value;
                RaisePropertyChanged(() => Expired);
            }
        }

        private string _tip;
        /// <summary>
        /// 创建提示
        /// </summary>
        public string CreateMeetingTip
        {
            get { return _tip; }
            set
            {
                if (_tip == value) return;
                _tip = value;
                RaisePropertyChanged(() => CreateMeetingTip);
            }
        }

        private bool _CanCreate;
        /// <summary>
        /// 是否能创建会议
        /// </summary>
        public bool CanCreate
        {
            get { return _CanCreate; }
            set
            {
                if (_CanCreate == value) return;
                _CanCreate = value;
                RaisePropertyChanged(() => CanCreate);
            }
        }

        /// <summary>
        /// 是否显示体验
        /// </summary>
        public bool ShowTrialTip
        {
            // Computed on each read with no change notification, so a binding sees the
            // authorization state only at the moment it reads it.
            get { return !UpgradeAuthorization.HasAuthorized; }
        }

        public FreeTipsViewModel()
        {
            // The request begins in the constructor, so the tip properties stay at their defaults
            // until the worker thread's reply arrives.
            Init();
        }

        /// <summary>
        /// Asks the service for the trial's limits on a worker thread; InitTips shows them.
        /// </summary>
        private void Init()
        {
            // A background thread, so it does not keep the process alive. An empty reply, or any
            // result other than "200", leaves the tips at their defaults and shows no error.
            new Thread(o =>
            {
                var result = Utils.HttpGetResponse(Constant.RequestFreeExperience);
                LoggerService.Instance.WriteLine("Http freeMeeting/experience Response:" + result, LogType.Info);
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                var response = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(result);
                if (response != null && response.Result == "200")
                {
                    InitTips(response);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Reads GetResult by position. The first entry's key is the member limit and its value the
        /// per-meeting duration; the second entry's value is the total time; the third entry's
        /// value is the number of days until expiry. A value that does not parse becomes 0. With
        /// fewer than three entries, First throws on the worker thread.
        /// </summary>
        private void InitTips(InkPad.Protocol.RR.Response response)
        {
            string vidsp = ((KeyValuePair<string, string>)response.GetResult.First()).Key;
            string vdura = ((KeyValuePair<string, string>)response.GetResult.First()).Value;
            // Skip(0).Skip(1).Take(1).First() is simply the second entry.
            string vtime = ((KeyValuePair<string, string>)response.GetResult.Skip(0).Skip(1).Take(1).First()).Value;
            int videoSpec, videoDura, videoTime, expiredDays;
            int.TryParse(vidsp, out videoSpec);//在线人数限制
            int.TryParse(vdura, out videoDura);//每场时长限制
            int.TryParse(vtime, out videoTime);//总时长限制
            int.TryParse(response.GetResult.Skip(0).Skip(2).Take(1).First().Value, out expiredDays);//过期时间
            MemberLimitTip = videoSpec.ToString();
            // Divided by 60 for the minute figure in the tip: a duration of 1800 shows as "30".
            MeetingDurationTip = (videoDura / 60).ToString();
            // Expiry is the end of the day that lies expiredDays ahead: 0 means 23:59:59 today and
            // 3 means 23:59:59 three days from now. A negative count lands in the past, so
            // CanCreate becomes false.
            Expired = DateTime.Now.Date.AddDays(expiredDays).AddHours(23).AddMinutes(59).AddSeconds(59);
            CanCreate = Expired > DateTime.Now;
            if (!CanCreate)
            {
                CreateMeetingTip = string.Format("视频会议试用期已到期，请联系客户经理或400-000-0000。");
            }
            else
            {
                // With duration "30", 5 members and a total of 7200, the text reads
                // "视频会议30分钟有效，限5人，总共120分钟。", then the expiry date, then "有效。".
                CreateMeetingTip = string.Format("视频会议{0}分钟有效，限{1}人，总共{2}分钟。", MeetingDurationTip, videoSpec, videoTime / 60) + Expired.ToString("至yyyy年MM月dd日") + "有效。";
            }
        }
    }



    #region 返回结果

    /// <summary>
    /// Data shape for the trial limits, with start and expiry dates kept as strings.
    /// </summary>
    public class Experience
    {
        /// <summary>
        /// 会议人数限制
        /// </summary>
        public int FreeVideoSpec { get; set; }

        /// <summary>
        /// 会议时长限制
        /// </summary>
        public int FreeVideoDuration { get; set; }

        /// <summary>
        /// 总时长限制
        /// </summary>
        public int FreeVideoTime { get; set; }

        /// <summary>
        /// 是否第一次创建
        /// </summary>
        public bool FirstCreate { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        public string ExpiredDate { get; set; }
    }
    #endregion


    /// <summary>
    /// 免费体验房界面
    /// </summary>
    public partial class FreeJoinMeetingViewModel : NotificationObject, INavigationAware
    {
        #region Properties

        /// <summary>
        /// Screen model for the trial meeting. Its flows run on worker threads and RestSharp
        /// callbacks, and report failures only through FreeShowTips.
        /// </summary>
        private UserControl _View;
        public UserControl View
        {
            get { return _View; }
            set
            {
                if (_View == value) return;
                _View = value;
                RaisePropertyChanged(() => View);
            }
        }

        /// <summary>
        /// CreateMeeting uses this model's CreateMeetingTip as the display name; if the model is
        /// null, the resulting exception is caught there and shown.
        /// </summary>
        FreeTipsViewModel tipsViewModel;
        public FreeTipsViewModel FreeTipsViewModel
        {
            get { return tipsViewModel; }
            set
            {
                if (tipsViewModel == value) return;
                tipsViewModel = value;
                RaisePropertyChanged(() => FreeTipsViewModel);
            }
        }

        /// <summary>
        /// JoinMeetingById reads this keyboard's Text, and OnNavigatedFrom clears it.
        /// </summary>
        FreeMeetingIdKeyboardViewModel _keyboardViewModel;
        public FreeMeetingIdKeyboardViewModel MeetingIdKeyboardViewModel
        {
            get { return _keyboardViewModel; }
            set
            {
                if (_keyboardViewModel == value)
                    return;
                _keyboardViewModel = value;
                RaisePropertyChanged(() => MeetingIdKeyboardViewModel);
            }
        }

        private bool _Step1;
        public bool Step1
        {
            get { return _Step1; }
            set
            {
                if (_Step1 == value) return;
                _Step1 = value;
                RaisePropertyChanged(() => Step1);
            }
        }

        #endregion

        #region 方法


        /// <summary>
        /// 创建我的会议
        /// </summary>
        private void CreateMeeting()
        {
            // The FS instance result must be at least 17 characters, because the 9 characters from
            // index 8 become both the conference ID and the account. A shorter result throws
            // ArgumentOutOfRangeException, which the outer catch logs and shows.
            new System.Threading.Thread(o =>
            {
                try
                {
                    var _result = FS.API_CreateInstance();
                    RestClient client = new RestClient(Constant.RquestNewFreeFirstCreated);
                    RestRequest request = new RestRequest() { RequestFormat = RestSharp.DataFormat.Json };
                    var n = _result.Substring(8, 9);
                    request.AddBody(new
                    {
                        ConfID = n,
                        Account = n,
                        DisplayName = FreeTipsViewModel.CreateMeetingTip,
                        Domain = 0
                    });

                    // The callback runs later, outside the outer try, so it has its own catch.
                    // Result "202" takes the same path as "200"; any other result code ends the
                    // flow with nothing shown. Null content fails deserialization and lands in the
                    // catch below.
                    client.PostAsync(request, (response, handle) =>
                    {
                        LoggerService.Instance.WriteLine("CreateMeeting Request:" + response.Content, LogType.Debug);
                        InkPad.Protocol.RR.Response _xResponse = null;
                        try
                        {
                            LoggerService.Instance.WriteLine("CreateMeeting Request:" + response.Content, LogType.Debug);

                            _xResponse = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(response.Content);
                            switch (_xResponse.Result)
                            {
                                case "202":
                                case "200":
                                    // The create call gets empty strings for all five arguments.
                                    // Its reply must deserialize as HttpCreateMeetingResponse
                                    // before the full-screen and join steps run; if it does not,
                                    // those steps are skipped and the error is shown.
                                    var result = FS.API_Create_Instance("", "", "", "", "");
                                    LoggerService.Instance.WriteLine("Http create_instance Response:" + result, LogType.Debug);

                                    string mcuid, ip, port, state, allowstart;
                                    mcuid = ip = port = state = allowstart = string.Empty;
                                    try
                                    {
                                        var _mcuResponse = JsonConvert.DeserializeObject<HttpCreateMeetingResponse>(result);
                                        mcuid = _mcuResponse.Mcuid;
                                        ip = _mcuResponse.Ip;
                                        port = _mcuResponse.Port;
                                        state = _mcuResponse.State;
                                        allowstart = _mcuResponse.Allowstart;
                                        Thread.Sleep(500);
                                        var ResultTemp = FS.API_GoFullScreen();
                                        FreeJoinMeeting();
                                    }
                                    catch (Exception e)
                                    {
                                        LoggerService.Instance.WriteLine("Http create_instance Response Deserialize Result Error:" + result, LogType.Debug);
                                        FreeShowTips(e.Message);
                                    }

                                   

                                    break;

                            }


                        }
                        catch (Exception e)
                        {

                            LoggerService.Instance.WriteLine("CreateMeeting Response Deserialize Result Error:" + response.Content, LogType.Debug);

                            FreeShowTips(e.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                    FreeShowTips(ex.Message);
                }
            }).Start();
        }

        /// <summary>
        /// 创建免费体验会议
        /// </summary>
        private void InnerCreateMeeting()
        {
            // A random eight-digit ID in 10000000 to 99999998 (the upper bound is exclusive).
            // Seeding from a GUID hash keeps two Random objects made in quick succession from
            // drawing the same ID. The same ID is sent as meetingID in the body and as both mtid
            // and topic in the request below.
            string id = new Random(Guid.NewGuid().GetHashCode()).Next(10000000, 99999999).ToString();
            string eid = "1212131231";
            //获取当前局域网IP
            string ip = SystemInfoEx.GetLocalAddrOfNetCard();
            // Both FS create calls run before the meeting request is posted, and their results are
            // not checked.
            new System.Threading.Thread(o =>
            {
                try
                {
                    var _result = FS.API_CreateInstance();
                    var _re = FS.API_Create_Instance("9", "123456", "test", "1212", ip);
                    RestClient client = new RestClient(Constant.RquestNewPaasMeeting);
                    RestRequest request = new RestRequest() { RequestFormat = RestSharp.DataFormat.Json };
                    request.AddBody(new
                    {
                      Description = "testDesc", 
                      InitiatorAccount = "Administrator", 
                      InitiatorEid = "2bf00764860e47ce98afa0028551a17a", 
                      InitiatorName = "Administrator", 
                      Interactive = "0", 
                      Interval = 600, 
                      MaxMember = 20, 
                      MaxSpace = 800, 
                      Password = "",
                      Recv = "0", 
                      ServerIp = "172.16.30.80" , 
                      SN = "5B49BFE189F4", 
                      TotalTime = 3600, 
                      meetingID = id,
                     type = "0"
                    });

                    client.PostAsync(request, (response, handle) =>
                    {
                        try
                        {
                            var _xResponse = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(response.Content);
                            // Only "200" continues; any other result code ends the flow silently.
                            switch (_xResponse.Result)
                            {
                                case "200":

                                    string mcuid, mcuIp, port, state, allowstart;
                                    mcuid = mcuIp = port = state = allowstart = string.Empty;
                                    // A plain GET on port 18089. The login name becomes
                                    // emcee_name, and eid fills both emcee_eid and group_eid. If
                                    // the reply is null or not valid JSON, the deserialize or the
                                    // field reads below throw, and FreeJoinMeeting is not reached.
                                    var result = Utils.HttpGetResponse(string.Format("http://{0}:18089/api/create_meeting?mtid={1}&topic={2}&emcee_name={3}&emcee_eid={4}&use_abs=1&zj_room=1&group_eid={5}", Constant.MeetingServiceIp, id, id, SettingManager.Setting.UserStatus.LoginName, eid, eid));
                                    LoggerService.Instance.WriteLine("Http create_meeting Response:" + result, LogType.Debug);
                                    var _mcuResponse = JsonConvert.DeserializeObject<HttpCreateMeetingResponse>(result);
                                    mcuid = _mcuResponse.Mcuid;
                                    mcuIp = _mcuResponse.Ip;
                                    port = _mcuResponse.Port;
                                    state = _mcuResponse.State;
                                    allowstart = _mcuResponse.Allowstart;
                                    FreeJoinMeeting();

                                    break;
                            }
                        }
                        catch (Exception e )
                        {                           
                            // FreeShowTips also calls ShowErrorTipsV2, so the same message reaches
                            // it twice.
                            InitiativeProxy.Instance.ShowErrorTipsV2(e.Message);
                            FreeShowTips(e.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                    FreeShowTips(ex.Message);
                }
            }).Start();
        }

        /// <summary>
        /// 加入会议
        /// </summary>
        /// <param name="meetingID"></param>
        /// <param name="password"></param>
        private void JoinMeeting(string meetingID, string password)
        {
            // Sends the MD5 of the password for checking, but on success passes the plain password
            // to FS.API_JoinInstance.
            new Thread(o =>
            {
                try
                {
                    var _result = FS.API_CreateInstance();
                    RestClient client = new RestClient(Constant.RquestNewPaasMeetings);
                    RestRequest request = new RestRequest() { RequestFormat = RestSharp.DataFormat.Json };
                    request.AddBody(new
                    {
                        MeetingId = meetingID,//房间Id邀请人
                        Password = Utils.Md5Hash(password)
                    });
                    client.PostAsync(request, (response, handle) =>
                    {
                        try
                        {
                            var _xResponse = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(response.Content);
                            // "202" means wrong password and "203" means no such meeting. Any
                            // other code besides "200" ends the flow with nothing shown.
                            switch (_xResponse.Result)
                            {
                                case "200":
                                    var result = FS.API_JoinInstance(meetingID,password);
                                    FreeJoinMeeting();
                                    break;
                                case "202":
                                    FreeShowTips("密码错误,请检查会议密码是否正确");
                                    break;
                                case "203":
                                    FreeShowTips("会议不存在，请检查会议ID是否正确");
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            InitiativeProxy.Instance.ShowErrorTipsV2(e.Message);
                            FreeShowTips(e.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    InitiativeProxy.Instance.ShowErrorTipsV2(ex.Message);
                    LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                    FreeShowTips(ex.Message);
                }
            }).Start();
        }
        /// <summary>
        /// 加入会议(服务器IP直接是公网IP的调用)
        /// </summary>
        /// <param name="meetingID"></param>
        /// <param name="password"></param>
        private void InnerJoinMeeting(string meetingID, string password, bool isHost = false)
        {
            // These two calls run on the caller's thread before any worker starts, so the instance
            // is ended before the join steps below begin.
            var _instanceResult = FS.API_CreateInstance();
            FS.API_EndInstance();
            // Defined here but run only from the worker thread below, and only after
            // API_Enter_Instance returns non-null. It joins, then pulls the EID and meeting ID
            // from the join reply's <eid> and <mtid> elements; a missing element gives whatever
            // GetDesignatedValue returns for it.
            Action AboutToJoinAction = () =>
            {
                var result = "";
                result = FS.API_JoinInstance(meetingID,password);
                LoggerService.Instance.WriteLine("Http AboutToJoinInstance ResponseForProtocol:" + result, LogType.Debug);
                var parameter = new
                {
                    EID = Utils.GetDesignatedValue(result, "<eid>", "</eid>"),
                    meetingID = Utils.GetDesignatedValue(result, "<mtid>", "</mtid>")
                };

                new Thread(o =>
                {
                    try
                    {
                        if (parameter == null)
                        {
                            return;
                        }
                        var appUpgradeController = ServiceInjector.Resolve<AppUpgradeController>() as AppUpgradeController;
                        if (appUpgradeController != null)
                        {
                            // The upgrade status is applied only when the container resolves an
                            // AppUpgradeController.
                            appUpgradeController.ApplyUpgradeStatus();
                        }
                        var _result = FS.API_CreateInstance();
                        LoggerService.Instance.WriteLine("Http JoinInstance ResponseForProtocol:" + result, LogType.Debug);
                        // The extracted meeting ID is passed as the work item's state p, so it
                        // fills both mtid and MeetingName. IsHost is sent as 1 or 0. The work item
                        // is only queued, so the join call below can run before the auth request
                        // finishes.
                        ThreadPool.QueueUserWorkItem(p =>
                        {
                            var response = Utils.HttpGetResponse(string.Format("http://{0}:{1}/api/auth_account?mtid={2}&EID={3}&DisplayName={4}&IsHost={5}&MeetingName={6}",
                                    Constant.MeetingServiceIp, Constant.MeetingServicePort, ((dynamic)parameter).meetingID,
                                    ((dynamic)parameter).EID, SettingManager.Setting.UserStatus.LoginName, isHost ? 1 : 0, p));
                            LoggerService.Instance.WriteLine("Http auth_account Response:" + response, LogType.Debug);
                        }, parameter.meetingID);
                        // This second join uses the meeting ID taken from the reply, not the
                        // caller's meetingID.
                        FS.API_JoinInstance(((dynamic)parameter).meetingID,password);
                    }
                    catch (Exception ex)
                    {
                        InitiativeProxy.Instance.ShowErrorTipsV2(ex.Message);
                        FreeShowTips(ex.Message);
                    }
                }).Start();
            };

            // Two separate try blocks. Saving the password record can fail without stopping the
            // enter-and-join step, because that failure is only logged.
            new Thread(o =>
            {
                try
                {
                    var _result = FS.API_CreateInstance();

                    // Path.Combine with an empty first part gives just "MeetingPassword.db", a
                    // path relative to the working directory. The directory handed to Create below
                    // is "DB".
                    var meetingPasswordLastDbPath = Path.Combine("", "MeetingPassword.db");

                    MeetingPasswordDB db = null;
                    // 本机IP
                    string deviceIp = SystemInfoEx.GetLocalAddrOfNetCard();

                    // A host starts with a fresh file. File.Delete does not throw when the file is
                    // absent.
                    if(isHost)
                        File.Delete(meetingPasswordLastDbPath);
                    db = MeetingPasswordDB.Create(Path.GetDirectoryName("DB/MeetingPassword.db"), meetingPasswordLastDbPath);
                    // A host's password is stored as given and anyone else's as its MD5.
                    // IpPasswordMd5 is the MD5 of that stored value, the literal salt text and the
                    // meeting ID joined in that order.
                    db.Add(
                        new MeetingPasswordModel
                        {
                            LocalIp = deviceIp,
                            MeetingId = meetingID,
                            Password = isHost ? password : Utils.Md5Hash(password),
                            IpPasswordMd5 = Utils.Md5Hash((isHost ? password : Utils.Md5Hash(password))
                                                          + "<VERIFY_SALT>"
                                                          + meetingID),
                            LastEditTime = DateTime.Now,
                            LastUsedTime = DateTime.Now
                        });
                    LoggerService.Instance.WriteLine("添加会议密码到sqlite3成功", LogType.Error);
                    LoggerService.Instance.WriteLine(string.Format("outDevide={0} 本地ip={1} 服务ip={2} 服务端口号={3} 会议ID={4}",
                                                                 "",
                                                                 deviceIp, Constant.MeetingServiceIp, Constant.MeetingServicePort,
                                                                 meetingID),
                                                                 LogType.Error);
                }
                catch (Exception ex)
                {
                    LoggerService.Instance.WriteLine("添加会议密码到sqlite3失败:" + ex.Message, LogType.Error);
                }
                try
                {
                    ServiceInjector.EventAggregator.GetEvent<MeetingMemberChangedEvent>().Publish(null);
                    FS.API_EndInstance();
                    var _result = FS.API_CreateInstance();
                    // The log line masks the passwords with "***".
                    LoggerService.Instance.WriteLine("Basic Request : " + string.Format("http://{0}:18089/api/enter_meeting?mtid={1}&pwd={2}&pwd_utf8={3}&pwd_md5={4}&ip={5}&port={6}&EID=&DisplayName=&IsHost=0&WriteDatabase=1",
                                        Constant.MeetingServiceIp, meetingID,
                                        "", "***", "***",
                                        SystemInfoEx.GetLocalAddrOfNetCard(), Constant.MeetingServicePort), LogType.Debug);
                    // Any non-null reply counts as success. AboutToJoinAction then runs on this
                    // same worker thread, and a null reply shows a generic join error.
                    if (FS.API_Enter_Instance(meetingID, "", password, SystemInfoEx.GetLocalAddrOfNetCard(), ClientService.WebServicePort.ToString())!=null)
                    {
                        AboutToJoinAction();
                    }
                    else
                    {
                        FreeShowTips("加入会议发生异常");
                    }
                }
                catch (Exception ex)
                {
                    FreeShowTips(ex.Message);
                }
            }).Start();
        }

        /// <summary>
        /// Called from worker threads and RestSharp callbacks. It logs the message at Error level
        /// with a "FreeMeeting:" prefix, then hands it to ShowErrorTipsV2.
        /// </summary>
        private void FreeShowTips(string msg)
        {
            LoggerService.Instance.WriteLine(string.Format("FreeMeeting:{0}", msg), LogType.Error);
            InitiativeProxy.Instance.ShowErrorTipsV2(msg);
            return;
        }

        #region 定时器


        /// <summary>
        /// 启动定时器
        /// </summary>
        private void StartFreeTimer(double remainingSeconds)
        {
            // Counts down in whole seconds, so 90.2 rounds up to 91; zero or less skips the loop
            // and exits at once. Unlike Init's thread, this one is not background, so it keeps
            // running until the count ends.
            new Thread(o =>
            {
                try
                {
                    LoggerService.Instance.WriteLine("Http freeMeeting/remainingSeconds Request:" + Constant.RequestFreeRemainingTime, LogType.Info);
                    long totalCount = (long)Math.Ceiling(remainingSeconds);
                    while (totalCount > 0)
                    {
                        Thread.Sleep(1000);
                        totalCount--;
                        // The usage tip is sent at each multiple of 15, including 0 just before
                        // the exit. Below 60, the other multiples of 5 (55, 50, 40, 35 and so on)
                        // send the warning tip instead. The hh:mm:ss format drops whole days, so
                        // counts of 24 hours or more show only the remainder.
                        if (totalCount % 15 == 0 || totalCount == 60)
                            ServiceInjector.EventAggregator.GetEvent<MeetingTipsEvent>().Publish(new MeetingTipMessage(4, string.Format(Resources.FreeIsUsage, TimeSpan.FromSeconds(totalCount).ToString(@"hh\:mm\:ss"))));
                        else if (totalCount % 5 == 0 && totalCount < 60)
                            ServiceInjector.EventAggregator.GetEvent<MeetingTipsEvent>().Publish(new MeetingTipMessage(4, string.Format(Resources.FreeIsUsageWaring, TimeSpan.FromSeconds(totalCount).ToString(@"hh\:mm\:ss"))));
                    }
                    LoggerService.Instance.WriteLine("倒计时结束", LogType.Info);
                    // Published once the count reaches zero, after the final usage tip.
                    ServiceInjector.EventAggregator.GetEvent<ExitMeetingEvent>().Publish(null);
                }
                catch (Exception ex)
                {
                    LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                }
            }).Start();
        }

        #endregion

        #region INavigationAware

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ServiceInjector.EventAggregator.GetEvent<MeetingUpdateFloatBlurRectagleEvent>().Publish(null);
            ServiceInjector.EventAggregator.GetEvent<MeetingNativeEvent>().Publish(new MeetingNativeMessage(2));

            // The meeting work waits for the VR link. On Connect it runs on a new thread; on Error
            // it only reports, and ShowErrorTipsV2 ends up called twice because FreeShowTips calls
            // it too.
            ServiceInjector.EventAggregator.GetEvent<MeetingVrEvent>().Subscribe(arg =>
            {
                if (arg.Type == MeetingVrEventType.Connect)
                {
                    LoggerService.Instance.WriteLine(arg.Msg.ToString() + " vr连接成功", LogType.Error);
                    new Thread(o =>
                    {
                        try
                        {
                            var meetingId = navigationContext.Parameters["MeetingId"];
                            // Without a MeetingId navigation parameter, the service is asked to
                            // allocate one using the user's EID, login name and SN; a supplied ID
                            // skips that request.
                            if (meetingId == null)
                            {
                                RestClient client = new RestClient(Constant.RquestNewPaasMeetingsId);
                                RestRequest request = new RestRequest() { RequestFormat = RestSharp.DataFormat.Json };
                                request.AddBody(new
                                {
                                    initiatorEid = SettingManager.Setting.UserStatus.EID,
                                    initiatorAccount = SettingManager.Setting.UserStatus.LoginName,
                                    SnCode = Constant.Sn,
                                    Type = "0"
                                });

                                client.PostAsync(request, (response, handle) =>
                                {
                                    try
                                    {
                                        var _xResponse = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(response.Content);
                                        if (_xResponse.Result == "200")
                                        {
                                            LoggerService.Instance.WriteLine("分配ID会议成功: " + _xResponse.GetResult, LogType.Debug);
                                            // The whole result object's string form is passed on
                                            // as the meeting ID.
                                            StartFreeMeeting(_xResponse.GetResult.ToString());
                                        }
                                        else
                                        {
                                            LoggerService.Instance.WriteLine("分配ID会议失败: " + _xResponse.GetResult, LogType.Debug);

                                            FreeShowTips("分配ID会议失败: " + _xResponse.GetResult);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        LoggerService.Instance.WriteLine("分配ID会议失败：" + e, LogType.Debug);

                                        FreeShowTips("分配ID会议失败：" + e);
                                    }
                                });
                            }
                            else
                            {
                                StartFreeMeeting(meetingId.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                            InitiativeProxy.Instance.ShowErrorTipsV2(ex.Message);
                            FreeShowTips(ex.Message);
                        }
                    }).Start();
                }
                else if (arg.Type == MeetingVrEventType.Error)
                {
                    InitiativeProxy.Instance.ShowErrorTipsV2(arg.Msg.ToString() + " vr连接失败");
                    LoggerService.Instance.WriteLine(arg.Msg.ToString() + " vr连接失败", LogType.Error);
                    FreeShowTips("vr连接失败");
                }
            });
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so Prism reuses this instance for every navigation to the view.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            if (this.MeetingIdKeyboardViewModel != null)
            {
                // Clearing the keyboard on leaving means the next visit starts with an empty
                // meeting ID.
                this.MeetingIdKeyboardViewModel.Text = string.Empty;
            }
        }
        #endregion

        #endregion
        #region [commands]

        /// <summary>
        /// The id is only logged. It creates an FS instance and then calls FreeJoinMeeting.
        /// </summary>
        private void StartFreeMeeting(string id)
        {
            //创建会议
            var result = FS.API_CreateInstance();

            FreeJoinMeeting();
            LoggerService.Instance.WriteLine("创建体验会议：" + id, LogType.Error);
        }

        /// <summary>
        /// 加入会议
        /// </summary>
        private void JoinMeetingExecute()
        {
            // Goes through AskMeetingInfo to JoinMeetingById; neither takes arguments.
            this.AskMeetingInfo();
        }
        /// <summary>
        /// 加入会议
        /// </summary>
        private void JoinMeetingById()
        {
            new Thread(o =>
            {
                try
                {
                    // Spaces are stripped, and empty text returns silently. Text that was never
                    // set is null, so Replace throws, and the outer catch logs and shows the
                    // message.
                    string meetingId = this.MeetingIdKeyboardViewModel.Text.Replace(" ", string.Empty);
                    if (string.IsNullOrEmpty(meetingId))
                    {
                        return;
                    }

                    RestClient client = new RestClient(Constant.RquestNewPaasMeetingsBy);
                    RestRequest request = new RestRequest() { RequestFormat = RestSharp.DataFormat.Json };
                    request.AddBody(new
                    {
                        id = meetingId
                    });
                    LoggerService.Instance.WriteLine("入会: " + request.Body, LogType.Info);
                    client.PostAsync(request, (response, handle) =>
                    {
                        try
                        {
                            var _xResponse = JsonConvert.DeserializeObject<InkPad.Protocol.RR.Response>(response.Content);
                            if (_xResponse.Result == "200")
                            {
                                LoggerService.Instance.WriteLine("询问会议信息成功: " + _xResponse.GetResult, LogType.Debug);
                                //是会议所有者，不需要密码直接加入
                                switch (_xResponse.Source)
                                {
                                    case "1":
                                        {
                                            LoggerService.Instance.WriteLine("入会: " + string.Format("{0}是会议的举行者,不需要输入密码，直接开始会议。", meetingId), LogType.Debug);

                                            // With isHost true, InnerJoinMeeting deletes the old
                                            // password file and stores the empty password as
                                            // given.
                                            InnerJoinMeeting(meetingId, "", true);

                                            break;
                                        }
                                    case "0":
                                        {
                                            //显示输入会议密码界面
                                            FreeShowTips("入会: " + string.Format("{0}不是会议的举行者,请输入密码。", meetingId));
                                            break;
                                        }
                                    default:
                                        {
                                            LoggerService.Instance.WriteLine("入会: " + _xResponse.GetResult, LogType.Debug);

                                            FreeShowTips(_xResponse.GetResult.ToString());
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                LoggerService.Instance.WriteLine("询问会议信息失败: " + _xResponse.GetResult, LogType.Debug);

                                FreeShowTips("询问会议信息失败: " + _xResponse.GetResult);
                            }
                        }
                        catch (Exception e)
                        {
                            LoggerService.Instance.WriteLine("询问会议信息失败: " + e, LogType.Debug);

                            FreeShowTips("询问会议信息失败: " + e);
                        }
                    });
                }
                catch (Exception ex)
                {
                    LoggerService.Instance.WriteLine(ex.Message, LogType.Error);
                    FreeShowTips(ex.Message);
                }
            }).Start();
        }

        /// <summary>
        /// 查询体验会议剩余时间并启动计时
        /// </summary>
        /// <param name="response"></param>
        private void QueryFreeRemainingTime(InkPad.Protocol.RR.Response response)
        {

            // The response argument is not read; the remaining time comes from a fresh GET.
            new Thread(o =>
            {
                LoggerService.Instance.WriteLine("Http freeMeeting/remainingSeconds Request:" + Constant.RequestFreeRemainingTime, LogType.Info);
                var result = Utils.HttpGetResponse(Constant.RequestFreeRemainingTime);
                LoggerService.Instance.WriteLine("Http freeMeeting/remainingSeconds Response:" + result, LogType.Info);
                if (!string.IsNullOrEmpty(result))
                {
                    var dynamicResponse = JsonConvert.DeserializeObject<dynamic>(result);
                    // The JSON must carry a numeric result of 200 and a remainingSeconds field,
                    // which becomes the countdown length.
                    if (dynamicResponse == null || (int)dynamicResponse.result != 200)
                    {
                        FreeShowTips("FreeMeeting Get Remaining Seconds Error:" + result);
                        return;
                    }

                    this.StartFreeTimer((double)dynamicResponse.remainingSeconds);
                }
                else
                {
                    FreeShowTips("FreeMeeting/remainingSeconds Error");
                }
            }).Start();

        }

        private void AskMeetingInfo()
        {
            // A single step that forwards to JoinMeetingById with no checks of its own.
            this.JoinMeetingById();
        }

        #endregion
    }
}
