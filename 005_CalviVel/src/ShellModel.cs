/*
 * Shell view model. Its constructor subscribes to the UI event bus so that handlers run on the UI
 * thread. When a ShowVideoView event arrives, it records this client's identity from the join
 * result. If the main region is showing the whiteboard view at that moment, it navigates that
 * region to the video main view. It also exposes a menu height, a border flag and a size-changed
 * command for binding, and holds the shell window. MonitorEvent counts the calls on which a
 * process of a given name is running.
 */
using log4net;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalviVel.Utility;
using Unity;

namespace CalviVel
{
    public class ShellModel : NotificationObject
    {
        #region Fields

        private bool _ShowBorder;
        private ICommand _SizeChangedCommand;
        private Window _View;

        #endregion

        public ShellModel()
        {
            // The last argument keeps a strong reference to the handler, so the subscription does
            // not lapse through garbage collection. UIThread delivery means ProcessUIEvent touches
            // region views on the UI thread.
            EventBus.UIEvent.Subscribe(this.ProcessUIEvent, ThreadOption.UIThread, true);
        }

        /// <summary>
        /// The height of the menu region above the main region (Global.MenuHeight).
        /// </summary>
        public double MenuHeight
        {
            get;
        } = Global.MenuHeight;

        public bool ShowBorder
        {
            get { return this._ShowBorder; }
            set
            {
                this._ShowBorder = value;
                // Notification is raised on every set, even when the value is unchanged.
                base.RaisePropertyChanged(() => this.ShowBorder);
            }
        }

        #region Get or Set DataContexte

        public ICommand SizeChangedCommand
        {
            get
            {
                if (this._SizeChangedCommand == null)
                {
                    // Built on first read. The delegate ignores its argument and always reports
                    // the command as enabled.
                    this._SizeChangedCommand = new SimpleCommand(a =>
                        {
                            return CommandStatus.Enabled;
                        });
                }
                return (ICommand)this._SizeChangedCommand;
            }
            set
            {
                // Reference comparison: notification is raised only when a different command
                // instance is assigned.
                if (this._SizeChangedCommand != value)
                {
                    this._SizeChangedCommand = value;
                    base.RaisePropertyChanged(() => this.SizeChangedCommand);
                }
            }
        }

        #endregion

        public Window View
        {
            get { return this._View; }
            set
            {
                this._View = value;
            }
        }


        #region WPF Info Operation

        private System.Threading.Timer MonitorTimer = null;
        private int checkTimer = 0;

        /// <summary>
        /// 监控体系建设事件，检查内存
        /// </summary>
        /// <param name="obj"></param>
        private void MonitorEvent(object obj)
        {
            if (HaveProcess("VPTray"))
            {
                // Counts the calls that found the process running; nothing in this class resets
                // it.
                checkTimer += 1;
            }
        }

        #endregion

        /// <summary>
        /// 判断是否有指定的软件正在运行
        /// </summary>
        /// <param name="ProcessName"></param>
        /// <returns></returns>
        private bool HaveProcess(string ProcessName)
        {
            System.Diagnostics.Process[] processs = System.Diagnostics.Process.GetProcesses();
            for (int i = 0; i < processs.Length; i++)
            {
                // Exact, case-sensitive comparison against the process name, which carries no .exe
                // extension.
                if (processs[i].ProcessName == ProcessName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UI消息处理: an entered meeting (ShowVideoView) shows on the video screen. This client
        /// takes part as the meeting's member, and a main region that shows the whiteboard goes
        /// back to the video view.
        /// </summary>
        /// <param name="e"></param>
        private void ProcessUIEvent(UIEventArgs e)
        {
            if (e.Type != UIEventType.ShowVideoView)
            {
                return;
            }
            // The parameter must be a JoinMeetingResultEx; any other type makes this cast throw,
            // and a null parameter throws on reading Identity.
            Global.OwnID = ((ViewModels.Meeting.JoinMeetingResultEx)e.Parameter).Identity;
            var regionManager = Global.UnityContainer.Resolve<IRegionManager>();
            // Navigation happens only when an InkView is among the active views; otherwise the
            // main region is left as it is.
            if (regionManager.Regions[RegionNames.MainRegion].ActiveViews.Any(v => v is Views.Ink.InkView))
            {
                regionManager.RequestNavigate(RegionNames.MainRegion, "VideoMainView");
            }
        }
    }
}
