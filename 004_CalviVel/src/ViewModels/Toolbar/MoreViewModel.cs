/*
 * Backs the toolbar's More panel: it owns the create- and join-meeting view models and a
 * FunctionViewModel whose commands show the matching keypads or start a screen capture. Prism
 * events keep the panel in step: a function-state change remeasures View, a break-line event hides
 * it, and a UI event prefills the join password. A capture hides the main window and the panel's
 * popup, grabs a frame and opens a full-screen capture window. The result is saved as a PNG in the
 * temp folder and shown in a display window. Both capture and cancel bring the main window back in
 * the state saved in wsBeforeSanp, and View must be assigned before any of these handlers run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Media;
using CalviVel.Views.Toolbar;
using CalviVel.Events.Toolbar;
using Microsoft.Practices.Prism.Events;
using CalviVel.Events;
using Microsoft.Practices.Prism.Commands;
using System.Diagnostics;
using System.Windows;
using VPSDK;
using CalviVel.Utility;
using Calvivel.Log.dymaicLog;
using CalviVel.Configuration;
using Microsoft.Practices.Prism.Regions;
using Newtonsoft.Json.Linq;
using CalviVel.Controls;
using System.IO;
using System.Windows.Interop;
using VPCommonTool;
using VPSDK.RR;
using System.Windows.Threading;
using Calvivel.Log;
using CalviVel.Controls.Commands;
using CalviVel.Model;

namespace CalviVel.ViewModels.Toolbar
{
    public class MoreViewModel : NotificationObject
    {
        /// <summary>
        /// SetUIFunctionHeight leaves View.Height alone only when the measured height is exactly
        /// 150.
        /// </summary>
        private const double FixHeight = 150;
        private const string CreateMeetingPermissionCode = "8002";

        public MoreViewModel()
        {
            EventAggregator aggregator = ApplicationServices.EventAggregator;
            // Each subscription passes keepSubscriberReferenceAlive true, so the aggregator holds
            // these handlers, and with them this view model, strongly. With PublisherThread, the
            // handlers run on the publishing thread and touch View there.
            aggregator.GetEvent<FunctionUIStateChangeEvt>().Subscribe((evt) =>
            {
                SetUIFunctionHeight();
            }, ThreadOption.PublisherThread, true);
            aggregator.GetEvent<EvtBreakLine>().Subscribe((evt) =>
            {
                // While State is Undefined, a break-line event changes nothing. Otherwise the
                // panel is marked hidden and View.Height is copied through the ViewHeight setter,
                // which may show the rabbit button.
                if (State == UIState.Undefined)
                    return;

                this.State = UIState.Hide;
                this.ViewHeight = this.View.Height;
            }, ThreadOption.PublisherThread, true);

            // The create and join screens show as their keypads in the panel; a join sent closes them.
            this.CreateMeetingViewModel = new CreateMeetingViewModel();
            // Back and a successful join both call ShowMeetingKeyboards(null), which hides every
            // keypad.
            this.JoinMeetingViewModel = new JoinMeetingViewModel { BackCallback = () => ShowMeetingKeyboards(null) };
            // Hides all keypads at start, overriding the visible number keypad that the
            // JoinMeetingViewModel constructor sets.
            ShowMeetingKeyboards(null);
            this.FunctionViewModel = new FunctionViewModel
            {
                CreateMeeting = new DelegateCommand(() => ShowMeetingKeyboards(true)),
                JoinMeeting = new DelegateCommand(() => ShowMeetingKeyboards(false)),
                ScreenSnap = new DelegateCommand(OnScreenSnapCommandExecuted),
                CreateMeetingPermissionCode = CreateMeetingPermissionCode,
            };

            RegisterUIEvent();
        }

        private UIState _State;
        public UIState State
        {
            get { return _State; }
            set { _State = value; }
        }

        private double _ViewHeight;
        public double ViewHeight
        {
            get { return _ViewHeight; }
            set
            {
                // At 612 or more, with the rabbit shown, the top button appears unchecked: 650
                // shows it, 600 does not. A lower height never hides it again, and the value is
                // stored in every case.
                if (value >= 612 && MainWindow.Current.IsShowRabbit == Visibility.Visible)
                {
                    MainWindow.Current.RabbitTopBtn.Visibility = Visibility.Visible;
                    MainWindow.Current.RabbitTopBtn.IsChecked=false;
                }
                _ViewHeight = value;
            }
        }

        private CreateMeetingViewModel _CreateMeetingViewModel;
        public CreateMeetingViewModel CreateMeetingViewModel
        {
            get { return _CreateMeetingViewModel; }
            set { _CreateMeetingViewModel = value; }
        }

        private JoinMeetingViewModel _JoinMeetingViewModel;
        public JoinMeetingViewModel JoinMeetingViewModel
        {
            get { return _JoinMeetingViewModel; }
            set { _JoinMeetingViewModel = value; }
        }

        private UserControl _View;
        public UserControl View
        {
            get { return _View; }
            set { _View = value; }
        }

        private FunctionViewModel _FunctionViewModel;
        public FunctionViewModel FunctionViewModel
        {
            get { return _FunctionViewModel; }
            set
            {
                _FunctionViewModel = value;
            }
        }

        /// <summary>
        /// Holds the capture window from the latest snap; each snap replaces it.
        /// </summary>
        ScreenCapturedWindow win;
        /// <summary>
        /// 检测是否已经登录
        /// </summary>
        /// <returns> true 已登录，false 未登录 </returns>
        private bool CheckLogin(string previousAction = null)
        {
            // Returns true whatever previousAction holds.
            return true;
        }



        /// <summary>
        /// Takes the main window and this panel off the screen, grabs a frame, then covers the
        /// full screen bounds with a capture window. Any other capture windows still open are
        /// closed after the new one starts, so only one stays.
        /// </summary>
        async void OnScreenSnapCommandExecuted()
        {
            Logger.Info("----------------单击了截屏工具按钮-------------");
            VPSC.VPSC_VPSCInterface_Share.instance().SaveLog(Calvivel.Log.dymaicLog.enumThemeType.ALL, enumActionType.OPERATE, "截屏工具", "单击了截屏工具按钮");
            // Saved before hiding so that ShowMainWindow and RestoreMainWindow can put the window
            // back as it was.
            wsBeforeSanp = MainWindow.Current.WindowState;
            // When the panel sits in a popup, closing the popup takes it off the screen before the
            // frame is grabbed.
            if (View.Parent is System.Windows.Controls.Primitives.Popup popup)
                popup.IsOpen = false;
            MainWindow.Current.Hide();
            // The desktop repaints where the window was before the grab.
            await System.Threading.Tasks.Task.Delay(200);
            CalviVel.ThirdParty.PCHelper.oSC.CaptureFrame();
            Rect rect = CalviVel.OSToolkit.OSM.GetFullScreenBounds();
            win = new ScreenCapturedWindow();
            win.Width = rect.Width;
            win.Height = rect.Height;
            win.ScreenCaptureCanceledEvent += new EventHandler(win_ScreenCaptureCanceledEvent);
            win.ScreenCaptured += new EventHandler<ImageEventArgs>(win_ScreenCaptured);
            CalviVel.OSToolkit.OSP.oWD.hwndPin = win.hwndMain;
            win.Start();
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                if (window is ScreenCapturedWindow)
                {
                    ScreenCapturedWindow scw = window as ScreenCapturedWindow;
                    if (scw != win)
                    {
                        scw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The main window's state before the capture hid it, restored after a capture or a cancel.
        /// </summary>
        WindowState wsBeforeSanp;
        /// <summary>
        /// Cancel restores the main window and nothing else; the saved state is reused as it is.
        /// </summary>
        void win_ScreenCaptureCanceledEvent(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        void ShowMainWindow()
        {
            MainWindow.Current.Show();
            // This notice appears on every return, after a capture as well as after a cancel.
            MainWindow.Current.Services.GetService<Events.Notification.ICommonNoticeManager>().Show(Events.Notification.CommonNoticeLevel.Info, "", "按Esc键可退出截屏状态", null);

            MainWindow.Current.WindowState = wsBeforeSanp;
        }


        /// <summary>
        /// 截屏工具事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void win_ScreenCaptured(object sender, ImageEventArgs e)
        {
            // A failure is logged and told, and the adorners are shown again; the early return on
            // a null whiteboard leaves them hidden.
            WhiteboardManager wbmanager = null;
            try
            {
                // The main window comes back before anything that can throw, so a failure below
                // still leaves it shown.
                ShowMainWindow();
                wbmanager = MainWindow.Current.Services.GetService<WhiteboardManager>();
                // Adorners are hidden from here until the display window has opened, covering the
                // page handler and the file save.
                foreach (System.Windows.Documents.Adorner ad in wbmanager.Down.WhiteBoardView.AdornerCanvas.Children)
                {
                    ad.Visibility = Visibility.Hidden;
                }
                VWhiteboard whiteboard = VPSDK.VSDK.instance().GetCurrentWhiteboard(e.Host.CurrentHost);
                if (whiteboard == null)
                    return;
                CalviVel.ViewModels.ViewModelLocator.Board.PageCCHandler(null);
                // CreateDirectory does nothing when the temp folder already exists.
                System.IO.Directory.CreateDirectory(CalviVel.Configuration.UserPath.TempPath);

                // The pattern gives 20 digits, from the year down to millionths of a second, so
                // names sort by capture time.
                string fileName = DateTime.Now.ToString("yyyyMMddHHmmssffffff") + ".png";
                String filePath = System.IO.Path.Combine(UserPath.TempPath, fileName);
                System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Png;
                e.Capture.Image.Save(filePath, format);

                // Builds a one-view list; the 0 passed to ScreenCaptureDisplayWindow selects this
                // view. Its width and height are the image's pixel size.
                List<VPSDK.SlideShow.View> _Views = new List<VPSDK.SlideShow.View>();
                VPSDK.SlideShow.MediaFile scMediaFile = new VPSDK.SlideShow.MediaFile();
                scMediaFile.MediaType = VPSDK.SlideShow.MediaType.SCREENSHOT;
                scMediaFile.DocType = VPSDK.SlideShow.DocType.DT_SCREENCAPTURE;
                VPSDK.SlideShow.View view = new VPSDK.SlideShow.View();
                VPSDK.SlideShow.Width width = new VPSDK.SlideShow.Width();
                width.IntValue = e.Capture.Image.Width;
                VPSDK.SlideShow.Height height = new VPSDK.SlideShow.Height();
                height.IntValue = e.Capture.Image.Height;
                view.Width = width;
                view.Height = height;
                scMediaFile.OriginalFilePath = filePath;
                // FileName holds the stamp without its extension, and FileExtension holds ".png"
                // with its dot, from Path.GetExtension.
                scMediaFile.FileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                scMediaFile.FileExtension = System.IO.Path.GetExtension(scMediaFile.OriginalFilePath);
                view.TmpScreenCapMediaFile = scMediaFile;
                view.Name = scMediaFile.FileName;
                view.MediaType = scMediaFile.MediaType;
                view.DocType = scMediaFile.DocType;
                _Views.Add(view);

                // This local win shadows the capture-window field.
                ScreenCaptureDisplayWindow win = new ScreenCaptureDisplayWindow(_Views, 0);
                win.Host=CalviVel.ViewModels.ViewModelLocator.Host;
                win.Activate();
                win.Focus();
                foreach (System.Windows.Documents.Adorner ad in wbmanager.Down.WhiteBoardView.AdornerCanvas.Children)
                {
                    ad.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Any exception above lands here: it is logged, the user gets a short notice, and
                // the adorners come back if the whiteboard manager was reached.
                Logger.Log("截屏失败 " + ex, EventLogEntryType.Error);
                MainWindow.Current.Services.GetService<Events.Notification.ICommonNoticeManager>().Show(Events.Notification.CommonNoticeLevel.Info, "", "截屏失败", null);
                if (wbmanager != null)
                {
                    foreach (System.Windows.Documents.Adorner ad in wbmanager.Down.WhiteBoardView.AdornerCanvas.Children)
                    {
                        ad.Visibility = Visibility.Visible;
                    }
                }
            }
        }


        private void RegisterUIEvent()
        {
            // Passing keepSubscriberReferenceAlive true keeps OnUIEvent, and so this view model,
            // referenced by the bus.
            EventBus.UIEvent.Subscribe(OnUIEvent, ThreadOption.PublisherThread, true);
        }

        /// <summary>
        /// Shows the create screen's password keypad (true), the join screen's number and password
        /// keypads (false), or neither (null).
        /// </summary>
        private void ShowMeetingKeyboards(bool? create)
        {
            // Error on the join password keypad is cleared for every value, so reopening the join
            // screen shows no old refusal message.
            CreateMeetingViewModel.NumericKeyboard.IsVisible = create == true;
            JoinMeetingViewModel.InputMeetingIDNumericKeyboard.IsVisible = create == false;
            JoinMeetingViewModel.InputPasswordNumericKeyboard.IsVisible = create == false;
            JoinMeetingViewModel.InputPasswordNumericKeyboard.Error = "";
        }

        private void SetUIFunctionHeight()
        {
            // Measuring with unlimited size gives the panel's natural height. A measured 640
            // becomes View.Height and, through ViewHeight, may reveal the rabbit button; exactly
            // 150 changes nothing.
            View.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            if (View.DesiredSize.Height != FixHeight)
            {
                View.Height = View.DesiredSize.Height;
                ViewHeight = View.Height;
            }
        }

        void OnUIEvent(UIEventArgs e)
        {
            switch (e.UIEventArg)
            {


                case UIEvent.JumpFocusToJoinMeeting:
                    {
                        // The event must be a MeetingInputEventArgs. The assert checks this only
                        // in debug builds; otherwise a null ea fails at ea.Password below.
                        MeetingInputEventArgs ea = e as MeetingInputEventArgs;
                        Debug.Assert(ea != null);

                        // Both keypads are emptied and their placeholders cleared, then only the
                        // password keypad is shown.
                        JoinMeetingViewModel.InputMeetingIDNumericKeyboard.PassWordText = "";
                        JoinMeetingViewModel.InputMeetingIDNumericKeyboard.Text = "";
                        JoinMeetingViewModel.InputMeetingIDNumericKeyboard.Placeholder = "";
                        JoinMeetingViewModel.InputMeetingIDNumericKeyboard.IsVisible = false;
                        JoinMeetingViewModel.InputMeetingIDNumericKeyboard.Focus = false;

                        JoinMeetingViewModel.InputPasswordNumericKeyboard.PassWordText = "";
                        JoinMeetingViewModel.InputPasswordNumericKeyboard.Text = "";
                        JoinMeetingViewModel.InputPasswordNumericKeyboard.Placeholder = "";
                        JoinMeetingViewModel.InputPasswordNumericKeyboard.IsVisible = true;
                        JoinMeetingViewModel.InputPasswordState = true;

                        // Text and PassWordText get the same password so that Backspace trims them
                        // together.
                        JoinMeetingViewModel.InputPasswordNumericKeyboard.PassWordText = ea.Password;
                        JoinMeetingViewModel.InputPasswordNumericKeyboard.Text = ea.Password;
                    }
                    break;


                default:
                    break;
            }
        }

        /// <summary>
        /// Does the same as ShowMainWindow but without the notice.
        /// </summary>
        private void RestoreMainWindow()
        {
            MainWindow.Current.Show();
            MainWindow.Current.WindowState = wsBeforeSanp;
        }

        private void ExitGraphPublishApplication()
        {
            // The library is disposed when the block ends, after the main window has been
            // restored.
            using (GraphPublishLibrary lib = new GraphPublishLibrary())
            {
                lib.ExitApplication();
                RestoreMainWindow();
            }
        }

        private void ExitToolAssistantApplication()
        {
            // Unlike ExitGraphPublishApplication, this does not restore the main window.
            using (GraphPublishLibrary lib = new GraphPublishLibrary())
            {
                lib.ExitToolAssistantApplication();
            }
        }
    }
}
