using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalviVel.Utility;
using CalviVel.Views.Menu;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// The members the settings screen calls that the other half of this class lacks.
    /// </summary>
    public partial class SettingViewModel
    {
        /// <summary>A meeting server of the list.</summary>
        public class ServerItem
        {
            public string ServerName { get; set; }

            public string ServerID { get; set; }
        }

        /// <summary>The server list and how getting it went.</summary>
        public class ServerListResult
        {
            public VPService.EMeetingServerStatus Code { get; set; }

            public List<ServerItem> Cameras { get; set; }
        }

        /// <summary>The largest number the four number boxes of the settings take.</summary>
        public int ExTagNumber
        {
            get { return 10; }
        }

        /// <summary>
        /// The meeting servers to choose from. The server list service is not here: the stand-in is
        /// the [Servers] list of the setting file.
        /// </summary>
        private ServerListResult GetCameraList()
        {
            return new ServerListResult
            {
                Code = VPService.EMeetingServerStatus.Normal,
                Cameras = Global.SerializeIniAccessor.Servers.Select(p => new ServerItem { ServerName = p.Key, ServerID = p.Value }).ToList(),
            };
        }

        /// <summary>Tells the meeting that its board type changed.</summary>
        private void SendRequest()
        {
            EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.MeetingDataUpdated, Global.CurrentMeeting.BoardType));
        }

        /// <summary>
        /// The touch tip: the calibration's tip window, then the six-region touch calibration.
        /// </summary>
        private void OnGestureTip()
        {
            var owner = Application.Current.MainWindow;
            var tip = new Window
            {
                Content = new TouchCalibrationTipView { DataContext = new TouchCalibrationTipViewModel() },
                SizeToContent = SizeToContent.WidthAndHeight,
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            tip.ShowDialog();
            new Window
            {
                Content = new TouchCalibrationView { DataContext = new TouchCalibrationViewModel() },
                WindowState = WindowState.Maximized,
                WindowStyle = WindowStyle.None,
                Owner = owner,
            }.Show();
        }
    }
}
