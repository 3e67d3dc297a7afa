using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Data;
using CalviVel.Utility;
using VBoard.Local;
using VPCommonTool;
using VBoard.Utils;
using InkPad.Protocol;
using RR = InkPad.Protocol.RR;
using VBoard.Events;
using VBoard.Events.Document;

namespace CalviVel.ViewModels.Document
{
    /// <summary>
    /// 声明二维码分享ViewModel类
    /// </summary>
    public class QRShareViewModel : NotificationObject
    {
        #region 公开事件

        public Action BackCallback { get; set; }

        #endregion

        #region 私有字段

        private Clip[] clips;
        private bool isBusy;//true表示正忙不能进行下一个锁定的操作
        private string groupSystemId;

        #endregion

        #region 本页面的属性,命令

        //自动加密选项
        private bool _IsLockedFileChecked;
        public bool IsLockedFileChecked
        {
            get { return Debug1.LockVboardFile; }
            set
            {
                if (Debug1.LockVboardFile == value)
                    return;
                Debug1.LockVboardFile = value;
                //锁定文件
                LockFileCommand.Execute(null);
            }
        }
        //返回按钮命令
        public ICommand Back { get; private set; }

        //刷新二维码命令
        public ICommand QRRefreshCommand { get; private set; }

        //展开锁定文件
        public ICommand ExpandLockFileCommand { get; private set; }

        //锁定文件命令
        public ICommand LockFileCommand { get; private set; }

        //放大或缩小二维码命令
        public ICommand ZoomOutQRCodeCommand { get; private set; }
        /// <summary>
        /// user_control的键盘事件，回车键以及esc键
        /// </summary>
        private DelegateCommand<CommandParameterEx> _KeyDown;
        public DelegateCommand<CommandParameterEx> KeyDown
        {
            get { return _KeyDown; }
            set { _KeyDown = value; }
        }

        #region 锁定文件窗口右侧部分的实现

        private bool _ImageLoaded;
        public bool ImageLoaded
        {
            get { return _ImageLoaded; }
            set { _ImageLoaded = value; }
        }

        private bool _isAddQRShare;
        public bool IsAddQRShare
        {
            get { return _isAddQRShare; }
            set { _isAddQRShare = value; }
        }

        private string _LockFilePassword;

        /// <summary>
        /// 锁定时所用的访问密码
        /// </summary>
        public string LockFilePassword
        {
            get { return _LockFilePassword; }
            set { _LockFilePassword = value; }
        }

        private string _LoadPercent;
        public string LoadPercent
        {
            get { return _LoadPercent; }
            set
            {
                if (value != null && value.StartsWith("-")) value = "0.0";
                _LoadPercent = value;
            }
        }

        private ImageSource _QRImageSource;
        /// <summary>
        /// 二维码图片的imagesource对象
        /// </summary>
        public ImageSource QRImageSource
        {
            get { return _QRImageSource; }
            set { _QRImageSource = value; RaisePropertyChanged("QRImageSource"); }
        }


        private Visibility _LockFileVisible;
        /// <summary>
        /// 锁定文件部分的可见性属性
        /// </summary>
        public Visibility LockFileVisible
        {
            get { return _LockFileVisible; }
            set
            {
                _LockFileVisible = value;
                RaisePropertyChanged("LockFileVisible");
            }
        }

        #endregion

        #endregion

        #region 构造器和私有方法

        public QRShareViewModel()
        {
            LockFileVisible = Visibility.Collapsed;

            Back = new DefaultCommand((p) =>
            {
                if (isBusy)
                    return;
                if (BackCallback != null)
                {
                    Reset();
                    BackCallback();
                }
            });

            //锁定文件
            ExpandLockFileCommand = new DefaultCommand(o =>
            {
                if (LockFileVisible == Visibility.Visible)
                    LockFileVisible = Visibility.Collapsed;
                else
                    LockFileVisible = Visibility.Visible;
            });
            //刷新二维码命令绑定
            QRRefreshCommand = new DefaultCommand(o => 
            {
                if (!isBusy)
                    AsyncQRShare();
            });

            //放大或缩小二维码命令绑定
            ZoomOutQRCodeCommand = new DefaultCommand(o =>
            {
                EventAggregatorWrap.GetEvent<ShowQRImageContent>().Publish(new QRImageContent() { QRImageSource = QRImageSource, LockFilePassword = LockFilePassword });
            });

            #region 展开锁定文件部分

            // 锁定或者取消锁定文件命令
            LockFileCommand = new DefaultCommand(o =>
            {
                //判断下群是否存在
                if (Debug1.LockVboardFile && !Global.GroupIsExits(groupSystemId))
                {
                    PopupMessage.Popup("群组不存在，二维码已失效！");
                    Debug1.LockVboardFile = false;
                    return;
                }

                isBusy = Debug1.LockVboardFile;
            });
            #endregion
            GroupChangedDispatcher.QRCodeGroupChanged += (system_id, pwd) =>
            {
                //返回上一层（分享文件列表）
                if (Back.CanExecute(null)) Back.Execute(null);
                //重置状态
                Reset();
            };
        }

        private void Reset()
        {
            isBusy = false;//重新设置二维码状态
            _IsLockedFileChecked = false;//取消自动上传
            if(Debug1.LockVboardFile)
                Debug1.LockVboardFile = false;
            RaisePropertyChanged("IsLockedFileChecked");
            LockFileVisible = Visibility.Collapsed;
            LockFilePassword = "";
            LoadPercent = "0.0";
            QRImageSource = null;
        }
        #endregion

        #region 异步开始上传图片（二维码锁定的时候）
        public void BeginUploadClipImage(Clip[] clips)
        {
            if (clips == null) return;
            this.clips = clips;

            //首先请求服务器，生成二维码（可见部分）
            AsyncQRShare();
        }

        private void AsyncQRShare()
        {
            //1初始化相关的信息
            ServerDataProvider inputResourceHelper = ServerDataProvider.CreateInstance(ViewConstant.Instance.ServerAddr, 9090);
            string groupID = LocalDataProvider.CreateInstance().GetMeetingInfo().ID;
            string ip = IPHelper.GetLocalIP();
            int port = inputResourceHelper.GetPort();

            //在线会议请求type = 1
            RR.Request request = new RR.Request(1, (int)DocShareResourceType.Meeting, groupID, ip, MonitorTaskType.None);
            RR.Response response;
            Response responseNew = new Response();
            if (port != -1)
            {
                response = inputResourceHelper.GetRespData(request);
                //2、将响应的response里的信息写入新的response
                responseNew.status = response.status;
                responseNew.url = response.url;
                responseNew.password = LockFilePassword;
            }
            else
            {
                response = new RR.Response(new UID() { roomID=-1,clientType=""},
                    "所请求的数据通道不存在，请联系技术人员。", null);
                System.Windows.MessageBox.Show(response.error, "数据通道不存在", MessageBoxButton.OK, MessageBoxImage.Information);
                Back.Execute(null);
                return;
            }
            groupSystemId = response.id.CID;

            String Data = string.Format("http://{0}/{1}?{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
               response.Ip, response.Groupcode, response.about, response.Host, response.Port, response.roomPassword, response.Roomhost, response.Roomport, 1, LockFilePassword, response.accessToken, TokenRefreshHelper.CurrentUserToken.Username, 2);
            CalviVel.Common.Models.XMLData xmlData = new CalviVel.Common.Models.XMLData() { Description = Data };
#if DEBUG//window的效果（注意大小是660）
            responseNew.description = xmlData.GetWindowEncodeCode();
#else
            responseNew.description = xmlData.GetEncodeCode();//640大小
#endif
            if (response.id.RoomID == -1)
            {
                if (ViewConstant.Instance.TopPage == 0)
                {
                    EventAggregatorWrap.GetEvent<DisplayBoardWin>().Publish(new DisplayBoardWinArgs() { Response = responseNew, ExeCommandAfterSerCreated = BackCallback });
                    return;
                }
                else
                {
                    System.Windows.MessageBox.Show(response.status, "请联系管理员获取授权", MessageBoxButton.OK, MessageBoxImage.Information);
                    Back.Execute(null);
                    return;
                }
            }

            //显示二维码
            QRImageSource = ImageFromCode(responseNew.description);

            //显示锁定部分
            if (LockFileCommand != null) LockFileCommand.Execute(null);
        }

        /// <summary>The QR code's PNG (Base64 text) as an image.</summary>
        private static ImageSource ImageFromCode(string code)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new System.IO.MemoryStream(Convert.FromBase64String(code));
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }
        #endregion
    }
}
