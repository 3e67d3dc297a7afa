/*
 * Drives the ink board view: the constructor reads the clip-group settings, connects the remote
 * clip manager and makes it the active one, or falls back to the local manager when no connection
 * is made, then builds the view. When the view loads, InitInkPadCanvas binds the canvas to the
 * active manager and subscribes to its events, so element, stroke, transform, background,
 * thickness and clip changes raised by the manager are mirrored onto the canvas. Zoom is tracked
 * in three shared fields (currentScaleValue, _scaleRate, MoveCanvasRate) that SendZoomProtocol,
 * ZoomIn, ZoomOut, RecoverCanvasRate and the clip handlers read and reset, sending scale protocols
 * so other clients follow. Instance_LockCanvas and OnActiveClipChanged apply host and permission
 * rules to the current clip and publish lock protocols, while the remote manager's close and
 * reconnect events and the main window's close handle the connection's lifecycle.
 */
using InkPad.Common;
using InkPad.Protocol;
using InkPad.Protocol.RR;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Meta;
using InkPad.Protocol.WP.Request;
using log4net;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CalviVel.Controls;
using CalviVel.Controls.Commands;
using CalviVel.Controls.InkPad;
using CalviVel.Data;
using VBoard.ES.Common;
using VBoard.Events;
using VBoard.Tools;
using CalviVel.Utility;
using CalviVel.Views.Ink;
using VBoard.VPCommon;
using VBoard.VPCommon.Service;
using DrawingColor = System.Drawing.Color;

namespace CalviVel.ViewModels.Ink
{
    public partial class InkViewModel : NotificationObject
    {
        /// <summary>
        /// Kept as set by the caller; OnClipPrepared passes it, with the canvas's rendered size, to
        /// OnSizeChanged when a clip is ready.
        /// </summary>
        private Size _Size;

        public Size Size
        {
            get { return _Size; }
            set { _Size = value; }
        }

        /// <summary>
        /// Created in the constructor, which passes this view model to it; the UI handlers below
        /// reach the canvas, borders and background grid through it.
        /// </summary>
        private InkView _View = null;

        public InkView View
        {
            get { return _View; }
            set
            {
                _View = value;
            }
        }

        private Thickness _Margin;

        public Thickness Margin
        {
            get { return _Margin; }
            set { _Margin = value; }
        }

        /// <summary>
        /// Manager used when no whiteboard server connection is made; it is always marked as host,
        /// whatever the user's role.
        /// </summary>
        private ClipManager _LocalClipManager;

        /// <summary>
        /// Connected to the dispatched server address in the constructor; closed, disposed and set
        /// to null when the main window closes.
        /// </summary>
        private RemoteClipManager _RemoteClipManager;

        /// <summary>
        /// Chosen in the constructor: the remote manager if it connected, otherwise the local one.
        /// The handlers wired in InitInkPadCanvas are attached to this manager.
        /// </summary>
        private ClipManager _ActiveClipManager;

        public ClipManager ActiveClipManager
        {
            get { return _ActiveClipManager; }
            private set
            {
                _ActiveClipManager = value;
            }
        }

        /// <summary>
        /// Shared pen settings for the pad. The constructor creates it before SetPenAttribute reads
        /// its Width; clip creation and eraser thickness changes overwrite its Width and Height.
        /// </summary>
        private DrawingAttributes _DrawingAttributes;

        public DrawingAttributes DrawingAttributes
        {
            get { return _DrawingAttributes; }
            set { _DrawingAttributes = value; }
        }

        /// <summary>
        /// Starts from the login's IsHost flag, then is overwritten by the server's
        /// InitializeProtocol and by Instance_LockCanvas (false when locking, true when unlocking).
        /// When it is true, OnActiveClipChanged and OnStrokesStrokesChanged skip their
        /// restrictions.
        /// </summary>
        private bool isHostMeeting; // 是不是会议的创建者
        /// <summary>
        /// Set by the constructor's member scan: false when this user's own entry is found muted,
        /// true otherwise once at least one member was scanned, and left false on an empty member
        /// list.
        /// </summary>
        private bool HasVideoLogin;

        private System.Windows.Input.ICommand screenSnapCommand;

        /// <summary>
        /// Scale last passed to SendZoomProtocol. It is also written there when shrinking below 1,
        /// and reset to 1 when a clip is created.
        /// </summary>
        private double currentScaleValue = 1.0f;

        /// <summary>
        /// 当前的缩放比率 放大   大于1  缩小 大于0 小于1
        /// </summary>
        private double _scaleRate = 1.0f;

        /// <summary>
        /// 记的有没有发过恢复缩放比率命令
        /// </summary>
        private double MoveCanvasRate = 1.0f;

        /// <summary>
        /// Shortcut to the view's canvas; it throws while View is null, so only code running after
        /// the constructor has built the view can use it.
        /// </summary>
        public InkPadCanvas InkPad
        {
            get { return View.InkPadCanvas; }
        }

        /// <summary>
        /// Built in the constructor; its Completed handler is attached only once the view has
        /// loaded.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard _NavigateStoryboard;

        private ICommand navigateFistClipCommand;

        private ICommand navigateLastClipCommand;

        private ICommand navigateNextClipCommand;

        private ICommand navigatePreClipCommand;

        private AutoResetEvent videoProcessLoadedAutoReset;

        private IPEndPoint endPoint;

        private string identity;

        #region Drag Drop Property
        public ICommand DragFileCommand { get; set; }

        #endregion

        /// <summary>
        /// Pen width last recorded by SetPenAttribute, or by the clip-scale reset, which takes it
        /// from the meeting pen attribute.
        /// </summary>
        private double CurrentInkThickness;

        private ScreenCapturedWindow ScreenCapturedWindow;

        private WindowState wsBeforeSanp;

        /// <summary>
        /// Every clip-group setting is read with int.Parse, so a missing or non-numeric value
        /// throws and no view model is built. Both managers get the same four settings; only the
        /// remote one takes its host flag from the login.
        /// </summary>
        public InkViewModel()
        {
            // IsHost is an int flag; only 1 counts as host.
            isHostMeeting = SharedInfo.Instance.UserLogDataShell.IsHost == 1 ? true : false;

            _LocalClipManager = new ClipManager();
            _LocalClipManager.IsHost = true;
            _LocalClipManager.SCGInkMode = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.InkMode);
            _LocalClipManager.SCGImageMode = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.ImageMode);
            _LocalClipManager.SCGIsAllowSwitch = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowSwitch);
            _LocalClipManager.SCGIsAllowMove = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowMove);

            // The else branch sets true for every entry that is not this user's muted entry, so
            // the outcome depends on whether the loop breaks. Example: members [A, self muted]
            // gives true, then false, and stops; members [A, B] gives true; an empty list leaves
            // the default false.
            for (int i = 0; i < SharedInfo.Instance.MeetingMemberDataShell.Count; i++)
            {
                if (SharedInfo.Instance.MeetingMemberDataShell[i].MemberIdentity.Equals(SharedInfo.Instance.UserLogDataShell.UserIdentity)
                    && SharedInfo.Instance.MeetingMemberDataShell[i].MicMute == (int)Constant.MuteState.Mute)
                {
                    HasVideoLogin = false;
                    break;
                }
                else
                {
                    HasVideoLogin = true;
                }
            }

            // Must be created before SetPenAttribute, which reads its Width.
            _DrawingAttributes = new DrawingAttributes();
            SetPenAttribute(Matrix.Identity);
            _RemoteClipManager = new RemoteClipManager(SharedInfo.Instance.distDispatchedServerIP,
                SharedInfo.Instance.distDispatchedPort);

            _RemoteClipManager.IsHost = isHostMeeting;
            _RemoteClipManager.SCGInkMode = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.InkMode);
            _RemoteClipManager.SCGImageMode = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.ImageMode);
            _RemoteClipManager.SCGIsAllowSwitch = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowSwitch);
            _RemoteClipManager.SCGIsAllowMove = int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowMove);
            // Connect runs before the handlers below are attached, and IsConnected is checked
            // right after it to choose the active manager.
            _RemoteClipManager.Connect();
            _RemoteClipManager.Closed += OnRemoteClipManagerClosed;
            _RemoteClipManager.Reconnect += _RemoteClipManager_Reconnect;
            _RemoteClipManager.Received += OnRemoteClipManagerReceived;
            _ActiveClipManager = _RemoteClipManager;
            // No meeting runs (no whiteboard server answered): the local board stays the active one.
            if (!_RemoteClipManager.IsConnected)
                _ActiveClipManager = _LocalClipManager;
            // The commands, the menus and the undo messages reach the board through the process's
            // current manager.
            ClipManager.Current = _ActiveClipManager;
            // The storyboard exists before the view is built; OnViewLoaded later hooks its
            // Completed event.
            _NavigateStoryboard = CreateNavigateStoryboard();
            // The view is built after ClipManager.Current is set, and CommandInvoker is
            // initialised only once the view exists.
            _View = new InkView(this);
            // The shared toolbar commands act on this view model (the view binds the routed
            // commands to CommandInvoker).
            Commands.CommandInvoker.Initialize(this);

            // Canvas setup waits for Loaded because InitInkPadCanvas and the first zoom pass read
            // the view's canvases.
            View.Loaded += OnViewLoaded;
            // Tied to the shared main window, so the remote connection is torn down when that
            // window closes.
            Singleton<Window>.Instance.Closed += MainWindow_Closed;
        }

        /// <summary>
        /// Closes, then disposes, the remote manager and drops the reference. The shared clip group
        /// and clip ids are set back to "-1".
        /// </summary>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            _RemoteClipManager.Close();
            _RemoteClipManager.Dispose();
            _RemoteClipManager = null;
            SharedInfo.Instance.crrentClipGroupID = "-1";
            SharedInfo.Instance.currentClipID = "-1";

        }

        /// <summary>
        /// Order matters here. The canvas is bound to the manager first, its layout is updated so
        /// sizes are real, and only then does the wheel handler push the initial zoom.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            InitInkPadCanvas(_View.InkPadCanvas);
            _View.InkPadCanvas.UpdateLayout();
            // Called with null arguments; the handler reads neither, only the canvas matrix.
            InkPad_MouseWheel(null, null);
            _NavigateStoryboard.Completed += OnNavigateStoryboardCompleted;

            RegisterEvent();
            // Once the canvas is wired, the current clip is set to the light solid background.
            if (this.ActiveClipManager != null)
                this.ActiveClipManager.CurrentClip.Background = BackgroundType.Light_SolidColor;
            Singleton<ResourceService>.Instance.SwitchLayout(LayoutType.Full);
        }

        /// <summary>
        /// Reads the graphics canvas's optional matrix and sends its horizontal scale M11 as the
        /// zoom value; a canvas without a matrix does nothing.
        /// </summary>
        private void InkPad_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var matrix = _View.GraphicsCanvas.GetMatrix();
            if (matrix != null)
            {
                SendZoomProtocol(matrix.Value, matrix.Value.M11);
                // SendZoomProtocol leaves currentScaleValue equal to M11, so the pad is disabled
                // whenever the graphics canvas is at scale 1 or smaller, including the identity
                // matrix at load.
                if (currentScaleValue <= 1.0f)
                {
                    this.InkPad.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Keeps currentScaleValue, _scaleRate and MoveCanvasRate in step with the canvas matrix,
        /// and sends scale protocols so other clients follow. Example: from rest, a scale of 0.5
        /// stores 0.5 in all three fields, marks the clip zoomed with the background layer's
        /// offsets as margins, and sends the matrix. A later identity matrix sees _scaleRate 0.5
        /// and MoveCanvasRate 0.5, clears the flag and margins, sets MoveCanvasRate back to 1 and
        /// sends the resume protocol without a matrix.
        /// </summary>
        internal void SendZoomProtocol(Matrix matrix, double ScaleValue)
        {
            // Records the pen width before any zoom state changes.
            SetPenAttribute(matrix);
            #region 储存缩略比例
            // The restore only fires after a shrink was announced, which MoveCanvasRate strictly
            // between 0 and 1 marks. Resetting it to 1 keeps the resume protocol from going out
            // twice.
            if (_scaleRate != 1.0f && matrix == Matrix.Identity)
            {
                if (MoveCanvasRate != 0 && MoveCanvasRate < 1.0f)
                {
                    this.ActiveClipManager.ActiveClip.IsZoomIn = false;
                    this.ActiveClipManager.ActiveClip.ElementMarginX = 0;
                    this.ActiveClipManager.ActiveClip.ElementMarginY = 0;
                    MoveCanvasRate = 1.0f;
                    this.ActiveClipManager.SendProtocol(new ClipScaleResumeProtocol(this.ActiveClipManager.ActiveClip.Id));
                }
            }
            #endregion

            #region 解决缩小状态下线条多发的BUG

            // Only scales below 1 are announced, and only when both the last scale and the
            // announced rate differ from the new one; scales of 1 or above change no clip state
            // here.
            if (this.currentScaleValue != ScaleValue)
            {
                if (ScaleValue < 1.0)
                {
                    if (MoveCanvasRate != ScaleValue)
                    {
                        this.currentScaleValue = ScaleValue;
                        _scaleRate = ScaleValue;
                        MoveCanvasRate = ScaleValue;
                        this.ActiveClipManager.ActiveClip.IsZoomIn = true;
                        this.ActiveClipManager.ActiveClip.ElementMarginX = this.ActiveClipManager.BackgroundLayerManager.ActiveLayer.OffsetX;
                        this.ActiveClipManager.ActiveClip.ElementMarginY = this.ActiveClipManager.BackgroundLayerManager.ActiveLayer.OffsetY;
                        this.ActiveClipManager.SendProtocol(new ClipScaleResumeProtocol(this.ActiveClipManager.ActiveClip.Id, ToData(matrix)));
                    }
                }
            }

            //顶层背景 比率也要做相应的调整
            if (this.ActiveClipManager.TopBackgroundLayerManager.ActiveLayer != null)
            {
                // The top background is scaled relative to a quarter scale. Example: ScaleValue
                // 0.25 gives 1 and clears the toolbar transforms locally; 0.5 gives 2 and sends a
                // uniform matrix of 2 for the top background layer.
                Double ScaleValue2 = ScaleValue / 0.25;
                #region //去除缩略命令
                if (ScaleValue2 == 1.0)
                {
                    foreach (TopBackgroundLayer Buckelement in this.ActiveClipManager.TopBackgroundLayerManager.ActiveLayer.InnerLayers)
                    {
                        if (Buckelement is TopToolbarLayer)
                        {
                            TopToolbarLayer Bucktoolbar = Buckelement as TopToolbarLayer;
                            Bucktoolbar.PreRenderTransform = null;
                            Bucktoolbar.ElementPropertyChanged();
                        }
                    }
                }
                // 启用新的缩略命令
                else
                {
                    //输入缩放命令
                    var matrixP = new Matrix(ScaleValue2, 0, 0, ScaleValue2, 0, 0);
                    this.ActiveClipManager.SendProtocol(new UpdateTBRenderTransform(
                        this.ActiveClipManager.ActiveClip.Id,
                        this.ActiveClipManager.TopBackgroundLayerManager.ActiveLayer.Id,
                        ToData(matrixP)));
                }

                #endregion
            }
            // A pad disabled by InkPad_MouseWheel does not get the instant transform.
            if (InkPad.IsEnabled)
            {
                InkPad.InstantRenderTransform = matrix;
            }

            #endregion 储存缩略比例
            // Recorded last, so the comparisons above saw the previous scale.
            this.currentScaleValue = ScaleValue;
        }

        /// <summary>
        /// 设置画笔属性
        /// </summary>
        /// <param name="matrix"></param>
        private void SetPenAttribute(Matrix matrix)
        {
            // Callers pass either Matrix.Identity or the zoom matrix; in both cases only the
            // current pen width is copied to CurrentInkThickness.
            this.CurrentInkThickness = this._DrawingAttributes.Width;
        }

        /// <summary>
        /// Returns the graphics canvas to scale 1 without sending any protocol; MoveCanvasRate and
        /// currentScaleValue keep their values.
        /// </summary>
        internal void RecoverCanvasRate()
        {
            // 画图板放大的时候 换画板 要发命令  避免大小不同步问题 
            _scaleRate = 1.0f;
            _View.GraphicsCanvas.RenderTransform = Matrix.Identity;
        }

        /// <summary>
        /// Applies a uniform scale only when no scale is set or the current rate is not above the
        /// announced shrink rate; otherwise nothing changes and the current rate is returned.
        /// Example: at rest, ZoomIn(1.5) sets and returns 1.5; a following ZoomIn(2) with
        /// MoveCanvasRate 1 returns 1.5 unchanged.
        /// </summary>
        internal double ZoomIn(double rate)
        {
            if (_scaleRate == 1.0f || _scaleRate <= MoveCanvasRate)
            {
                _scaleRate = rate;
                Matrix matrix = new Matrix(_scaleRate, 0, 0, _scaleRate, 0, 0);
                _View.GraphicsCanvas.RenderTransform = matrix;
                // Zooming in through here clears the shrunk marker and margins that
                // SendZoomProtocol set.
                this.ActiveClipManager.ActiveClip.IsZoomIn = false;
                this.ActiveClipManager.ActiveClip.ElementMarginX = 0;
                this.ActiveClipManager.ActiveClip.ElementMarginY = 0;
            }
            return _scaleRate;
        }

        /// <summary>
        /// Only applies from the unscaled state. Example: ZoomOut(0.8) at rest returns 0.8;
        /// ZoomOut(0.6) next still returns 0.8 until RecoverCanvasRate resets the rate to 1. No
        /// clip flags or protocols are touched here.
        /// </summary>
        internal double ZoomOut(double rate)
        {
            if (_scaleRate == 1.0f)
            {
                _scaleRate = rate;
                Matrix matrix = new Matrix(_scaleRate, 0, 0, _scaleRate, 0, 0);

                _View.GraphicsCanvas.RenderTransform = matrix;
            }

            return _scaleRate;
        }

        private void Instance_PublishStreamStarted()
        {
            // Marks in the shared state that this client is in a video meeting.
            SharedInfo.Instance.IsInVideoMeeting = true;
        }

        /// <summary>
        /// Locks (true) or unlocks (false) the active clip for this client and mirrors each change
        /// to other clients by protocol, then refreshes every member's lock state from the meeting
        /// service. The manager and both layer lists are captured once at the start; a clip with
        /// null Layers leaves that list null and skips its loop.
        /// </summary>
        private void Instance_LockCanvas(bool IsLock)
        {
            IList<Layer> clipLayers = null;

            IList<global::InkPad.Protocol.WP.Layer> BgesToRemove = null;
            ClipManager manager = null;
            if (ActiveClipManager != null && ActiveClipManager.ActiveClip != null && ActiveClipManager.ActiveClip.Layers != null)
            {
                manager = ActiveClipManager;
                clipLayers = manager.ActiveClip.Layers;
            }

            if (ActiveClipManager != null && ActiveClipManager.ActiveClip != null && ActiveClipManager.ActiveClip.BGLayers != null)
            {
                BgesToRemove = ActiveClipManager.ActiveClip.BGLayers;
            }
            if (!IsLock)
            {
                // Unlocking treats this client as host again, until the server or a later lock
                // says otherwise.
                isHostMeeting = true;
                if (clipLayers != null)
                {
                    foreach (var layer in clipLayers)
                    {
                        if (layer is ToolboxLayer)
                        {
                            var toolbox = layer as ToolboxLayer;
                            // Each toolbox is unlocked locally, OnLocked is raised, and the same
                            // change goes out for the active layer.
                            toolbox.Lock = false;
                            manager.OnLocked();
                            var toolboxProtocol = new UpdateElementLockProtocol(manager.ActiveClip.Id,
    manager.ActiveLayerManager.ActiveLayer.Id,
    toolbox.Id, false);
                            manager.SendProtocol(toolboxProtocol);
                        }
                    }

                }


                if (BgesToRemove != null)
                {
                    foreach (var Bgelement in BgesToRemove)
                    {
                        if (Bgelement is TopBackgroundLayer)
                        {
                            TopBackgroundLayer Bgtoolbox = Bgelement as TopBackgroundLayer;
                            // The flag sent for a top background follows Active: true here when
                            // unlocking, false in the locking branch.
                            Bgtoolbox.Active = true;
                            manager.OnLocked();
                            // Unlocking also returns the board to ink mode for each top
                            // background.
                            manager.SwitchToInk();
                            var toolboxProtocol = new UpdateTopBackgroundLockProtocol(manager.ActiveClip.Id,
            Bgtoolbox.Id, true, (int)manager.ActiveClip.Background);
                            manager.SendProtocol(toolboxProtocol);
                        }
                    }
                }

            }



            else
            {
                // Locking marks this client as not host, which also makes OnStrokesStrokesChanged
                // strip highlighters from added strokes.
                isHostMeeting = false;

                // 锁定画布
                if (clipLayers != null)
                {
                    foreach (var layer in clipLayers)
                    {
                        if (layer is ToolboxLayer)
                        {
                            var toolbox = layer as ToolboxLayer;
                            toolbox.Lock = true;
                            manager.OnLocked();
                            var toolboxProtocol = new UpdateElementLockProtocol(manager.ActiveClip.Id,
    manager.ActiveLayerManager.ActiveLayer.Id,
    toolbox.Id, true);
                            manager.SendProtocol(toolboxProtocol);
                        }
                        if (layer is ClassMusicLayer)
                        {
                            // Music layers are stopped by their Text value.
                            var Music = layer as ClassMusicLayer;
                            manager.OnLocked();
                            ActiveClipManager.MEdiaStop(Music.Text);
                        }
                        if (layer is MultipleElementLayer)
                        {
                            MultipleElementLayer file = layer as MultipleElementLayer;
                            string filename = file.SourceProperty.FileName;
                            // These string checks are exact and case-sensitive. "papers" layers
                            // replay their recorded status and "videos" layers resync by file
                            // name; any other status or source is left alone.
                            if (file.FileSoureType.Equals("papers"))
                            {

                                switch (file.Status)
                                {
                                    case "Opening":
                                        ActiveClipManager.OpenPaperV2(filename);
                                        break;
                                    case "Paused":
                                        // Pause, play, stop and video sync are wrapped in
                                        // CommandHelper.ExecuteIgnoreException, while the open
                                        // call is made directly.
                                        CommandHelper.ExecuteIgnoreException(
                                            () => { ActiveClipManager.PausePaperV2(); });
                                        break;
                                    case "Playing":
                                        CommandHelper.ExecuteIgnoreException(
                                            () => { ActiveClipManager.PlayPaperV2(); });
                                        break;
                                    case "Stoped":
                                        CommandHelper.ExecuteIgnoreException(
                                            () => { ActiveClipManager.StopPaperV2(); });
                                        break;
                                }

                            }
                            if (file.FileSoureType.Equals("videos"))
                            {
                                CommandHelper.ExecuteIgnoreException(() => { ActiveClipManager.SendVideoSyncToServer(filename); });
                            }
                        }
                        if (layer is ClassVideoLayer)
                        {
                            ClassVideoLayer video = layer as ClassVideoLayer;
                            // The active background's size, path and offsets are read before its
                            // delete protocol is sent, so the image can be reopened with the same
                            // placement through a fresh BackgroundLayerManager passed by ref.
                            var ChangeHeight = ActiveClipManager.BackgroundLayerManager.ActiveLayer.ChangeHeight;
                            var ChangeWidth = ActiveClipManager.BackgroundLayerManager.ActiveLayer.ChangeWidth;
                            string path = ActiveClipManager.BackgroundLayerManager.ActiveLayer.LocalFilePath;
                            var offsetx = ActiveClipManager.BackgroundLayerManager.ActiveLayer.OffsetX;
                            var offsety = ActiveClipManager.BackgroundLayerManager.ActiveLayer.OffsetY;
                            BackgroundLayerManager layerManager = new BackgroundLayerManager(ActiveClipManager.ActiveClip);
                            ActiveClipManager.BackgroundLayerManager.DeleteClipBackGroundProtocol(ActiveClipManager.ActiveClip, ActiveClipManager.BackgroundLayerManager.ActiveLayer);
                            CommandHelper.ExecuteIgnoreException(() => { ActiveClipManager.OpenImageFile(ref layerManager, path, ChangeHeight, ChangeWidth, offsetx, offsety); });
                        }
                    }


                }

                // 锁定背景
                if (BgesToRemove != null)
                {
                    foreach (var Bgelement in BgesToRemove)
                    {
                        if (Bgelement is TopBackgroundLayer)
                        {
                            TopBackgroundLayer Bgtoolbox = Bgelement as TopBackgroundLayer;
                            Bgtoolbox.Active = false;
                            manager.OnLocked();
                            var toolboxProtocol = new UpdateTopBackgroundLockProtocol(manager.ActiveClip.Id,
            Bgtoolbox.Id, false, (int)manager.ActiveClip.Background);
                            manager.SendProtocol(toolboxProtocol);
                        }
                    }
                }

            }

            // 更新房间成员操作按钮状态
            EsCommonUtil.Instance.AddMethodToActionQueue(
                    "TeachModule_Tool_MeetingMemberService_GetMemberInMeetingV2_MuteState",
                    (Object o) =>
                    {
                        // Runs after both branches: a queued meeting-service call asks for every
                        // member in one page (page size Int32.MaxValue, page 1).
                        IList<VPMeeting.Model.MemberInMeeting> members = IoC.Instance.Resolve<CalviVel.VPCommon.Service.IServiceProxy<IList<VPMeeting.Model.MemberInMeeting>>>().Get("TeachModule_Tool_MeetingMemberService_GetMemberInMeetingV2_MuteState",
                                new Dictionary<string, string>()
                                    {
                                        {"sysmettingid", SharedInfo.Instance.MeetingInfoShell.MeetingId},
                                        {"pageSize", Int32.MaxValue.ToString()},
                                        {"pageIndex", "1"}
                                    });

                        // A null reply or null member list leaves all states unchanged and sends
                        // no refresh.
                        if (members != null && SharedInfo.Instance.MeetingMemberDataShell != null)
                        {
                            for (int i = 0; i < SharedInfo.Instance.MeetingMemberDataShell.Count; i++)
                            {
                                for (int j = 0; j < members.Count; j++)
                                {
                                    // Members are matched by identity to SERVER_TERMINAL_ID, and
                                    // the first match wins; an entry with no match keeps its old
                                    // ClipLock.
                                    if (SharedInfo.Instance.MeetingMemberDataShell[i].MemberIdentity.Equals(members[j].SERVER_TERMINAL_ID))
                                    {
                                        SharedInfo.Instance.MeetingMemberDataShell[i].ClipLock = members[j].ClipLock;
                                        break;
                                    }
                                }
                            }

                            // Sent once, after all entries have been updated.
                            Messenger.Default.Send<String, CommandController>(null, "Refresh_MemberInMeeting");
                        }
                    },
                msg => { });
        }

        /// <summary>
        /// 设置白板所有人静音
        /// </summary>
        private void OneMuteAllUser()
        {
            // Sends an OffAllClipProtocol through the active manager; no local state changes here.
            ProtocolBase proto = new OffAllClipProtocol();
            ActiveClipManager.SendProtocol(proto);
        }

        private void OnRemoteClipManagerReceived(object sender, ValueEventArgs<ProtocolBase> e)
        {
            // The whiteboard server says whether this client holds the board.
            var initialize = e.Value as global::InkPad.Protocol.WP.Control.InitializeProtocol;
            // Other protocols give a null cast and leave the flag alone.
            if (initialize != null)
                isHostMeeting = initialize.IsHost;
        }

        private void OnRemoteClipManagerClosed(object sender, CloseEventArgs e)
        {
            var args = e;
            // The work is queued on the view's dispatcher because it touches the main window.
            View.Dispatcher.BeginInvoke((MethodInvoker)delegate
            {
                // When the main window is active, nothing happens. Otherwise the animation and
                // client-shutdown events are raised before the window is closed, which raises its
                // Closed event handled by MainWindow_Closed.
                if (!Singleton<Window>.Instance.IsActive)
                {
                    Global.ProcessUIEventHandle(this, new UIEventArgs(UIEventType.BeginAnimation, Singleton<Window>.Instance));
                    Global.ProcessUIEventHandle(this, new UIEventArgs(UIEventType.ClientShutdown));
                    Singleton<Window>.Instance.Close();
                }
            });
        }

        private void _RemoteClipManager_Reconnect(object sender, ReconnectEventArgs e)
        {
            // A failed reconnect shows nothing. A null UserName means this client itself is back;
            // a name means another user returned, and the wording depends on whether this login is
            // host. Example: a name N gives "N" plus two spaces plus the localized text.
            if (e.Result)
            {
                var args = e;
                View.Dispatcher.BeginInvoke((MethodInvoker)delegate
                {
                    string BACKONLINE_MSG = string.Empty;
                    if (args.UserName == null)
                        BACKONLINE_MSG = LocalizationHelper.GetResourceString("BACKONLINE_MSG");
                    else
                    {
                        if (SharedInfo.Instance.UserLogDataShell.IsHost == 1)
                        {
                            BACKONLINE_MSG = string.Format("{0}" + "  " + LocalizationHelper.GetResourceString("USER_REBACKONLINE_MSG"),
                                args.UserName);
                        }
                        else
                        {
                            BACKONLINE_MSG = string.Format("{0}" + "  " + LocalizationHelper.GetResourceString("INVITED_USER_REBACKONLINE_MSG"),
    args.UserName);
                        }
                    }
                    CalviVel.VPCommon.Tools.MessageBox.ShowModelessMsgCloseSelf(BACKONLINE_MSG);
                });
            }

        }

        /// <summary>
        /// Binds canvas and manager both ways and subscribes the manager events whose handlers
        /// below keep the canvas in step. It reads ActiveClipManager, so the constructor's manager
        /// choice must come first. The canvas starts with no editing mode, the normal pen cursor
        /// and moving disabled.
        /// </summary>
        private void InitInkPadCanvas(InkPadCanvas inkpad)
        {
            inkpad.EditingMode = InkCanvasEditingMode.None;
            inkpad.UseCustomCursor = true;
            inkpad.Cursor = CursorUtils.PenNormal;
            inkpad.MoveEnabled = false;

            inkpad.ActiveClipManager = ActiveClipManager;
            ActiveClipManager.RenderContainer = inkpad;
            ActiveClipManager.ActiveClipBackgroundChanged += OnActiveClipBackgroundChanged;
            inkpad.GraphicsCanvas.Children.CollectionChanged += OnVisualChildrenCollectionChanged;
            ActiveClipManager.ElementPropertyChanged += OnElementPropertyChanged;
            ActiveClipManager.ElementAddingOrRemoving += OnElementAddingOrRemoving;
            ActiveClipManager.ElementTransforming += OnElementTransforming;
            ActiveClipManager.RenderTransformChanging += OnRenderTransformChanging;
            ActiveClipManager.RenderTransformChanged += OnRenderTransformChanged;
            ActiveClipManager.StrokesMovingOrResizing += OnStrokesMovingOrResizing;
            ActiveClipManager.StrokesAddingOrRemoving += OnStrokesAddingOrRemoving;
            // Creating a clip, locally or for sync, resets all zoom state through the same
            // handler.
            ActiveClipManager.ClipCreated += OnActiveClipScaleChanged;
            ActiveClipManager.ClipCreatedForSync += OnActiveClipScaleChanged;
            ActiveClipManager.ActiveClipChanged += OnActiveClipChanged;
            ActiveClipManager.Locked += ActiveClipManager_Locked;
            ActiveClipManager.ThicknessChanged += Active_ThicknessChanged;
            // A new protocol instance is handed to the manager as its insert-without-play command.
            ActiveClipManager.InsertClipNotPlayCammand = new UpdateCoursewareSourcePropertyProtocol();
            ActiveClipManager.ClipPrepared += OnClipPrepared;
        }

        private void OnActiveClipBackgroundChanged(object sender, EventArgs e)
        {
            // Blackboard and white backgrounds use the plain border brushes. Any other type uses
            // the masked brush with an inner shadow, and the board shows its swatch's look.
            if (ActiveClipManager.ActiveClip.Background == BackgroundType.Dark_SolidColor || ActiveClipManager.ActiveClip.Background == BackgroundType.Light_SolidColor)
            {
                View.ModeStatusBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["ModeBorderBrush1"];
                View.InkPadBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["CenterGridBackGround"];
                if (ActiveClipManager.ActiveClip.Background == BackgroundType.Dark_SolidColor)
                {
                    View.AuxiliaryBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryBorder"];
                    View.AuxiliaryBorder.BorderBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryBorder"];
                }
                else if (ActiveClipManager.ActiveClip.Background == BackgroundType.Light_SolidColor)
                {
                    View.AuxiliaryBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryBorder1"];
                    View.AuxiliaryBorder.BorderBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryBorder1"];
                }
                View.AuxiliaryBorder.Effect = null;
                View.BackgroundGrid.Background = null;
            }
            else
            {
                View.ModeStatusBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["ModeBorderBrush"];
                View.AuxiliaryBorder.Background = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryMaskBrush"];
                View.AuxiliaryBorder.BorderBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["AuxiliaryMaskBrush"];
                View.AuxiliaryBorder.Effect = (System.Windows.Media.Effects.BlurEffect)System.Windows.Application.Current.Resources["InnerShadowWithOutOpacity"];
                View.InkPadBorder.Background = null;
                View.BackgroundGrid.Background = CalviVel.ViewModels.Menu.BackgroundViewModel.SwatchOf(ActiveClipManager.ActiveClip.Background);
            }

        }

        private void OnVisualChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        private void OnElementPropertyChanged(object sender, EventArgs e)
        {
            // The sender is cast to ElementParameter; a sender of any other type reaches
            // UpdateElement as null.
            var element = sender as CalviVel.ES.DrawingLibrary.ElementParameter;
            InkPad.UpdateElement(element);
            InkPad.UpdateMenuBasedOnSelectedContent();
        }

        private void OnElementAddingOrRemoving(object sender, ElementAddingOrRemovingEventArgs e)
        {
            // Mirrors element additions and removals from the manager onto the pad.
            if (e.IsAdding)
            {
                InkPad.AddElement(e.Element);
            }
            else
            {
                InkPad.RemoveElement(e.Element);
            }
        }

        private void OnElementTransforming(object sender, ElementTransformEventArgs e)
        {
            var element = sender as CalviVel.ES.DrawingLibrary.ElementParameter;

            // Applies the element's new matrix on the pad and refreshes the selection menu, as the
            // property handler does.
            InkPad.TransformElement(element, e.NewMatrix);
            InkPad.UpdateMenuBasedOnSelectedContent();
        }




        /// <summary>
        /// Applies the pending matrix to the pad, then gives each top toolbar the same matrix as
        /// its pre-render transform and sends it. The protocol names BGLayers[0], which the Count
        /// check guarantees exists.
        /// </summary>
        private void OnRenderTransformChanging(object sender, RenderTransformChangingEventArgs e)
        {
            InkPad.RenderTransform = new MatrixTransform(e.Matrix);
            if (ActiveClipManager != null && ActiveClipManager.ActiveClip != null && ActiveClipManager.ActiveClip.BGLayers.Count > 0
                && ActiveClipManager.TopBackgroundLayerManager.ActiveLayer != null)
            {
                TopBackgroundLayerManager TopManager = ActiveClipManager.TopBackgroundLayerManager;

                foreach (TopBackgroundLayer Buckelement in TopManager.ActiveLayer.InnerLayers)
                {
                    if (Buckelement is TopToolbarLayer)
                    {
                        TopToolbarLayer Bucktoolbar = Buckelement as TopToolbarLayer;
                        Bucktoolbar.PreRenderTransform = new MatrixTransform(e.Matrix);
                        Bucktoolbar.UpdatePositionAndSize();
                        Bucktoolbar.ElementPropertyChanged();
                        ActiveClipManager.SendProtocol(new UpdateTBPreRenderTransformProtocol(ActiveClipManager.ActiveClip.Id,
                            ActiveClipManager.ActiveClip.BGLayers[0].Id,
                            Bucktoolbar.Id,
                            ToData(e.Matrix)));
                    }
                }

            }

        }

        /// <summary>
        /// Moves each top toolbar so its position scales from screen space to the render container:
        /// Location = offset × container size ÷ screen size. Example: screen 1920×1080, offset
        /// (480, 270) and container 1600×900 give X = Y = 0.75 and Location (400, 225).
        /// </summary>
        private void UpdateElementSizeLocation()
        {
            InkPad.UpdateMenuBasedOnSelectedContent();
            if (ActiveClipManager != null && ActiveClipManager.ActiveClip != null && ActiveClipManager.ActiveClip.BGLayers.Count > 0)
            {
                BackgroundLayerManager BGlayer = ActiveClipManager.BackgroundLayerManager;
                TopBackgroundLayerManager TopManager = ActiveClipManager.TopBackgroundLayerManager;
                if (TopManager.ActiveLayer != null && TopManager.ActiveLayer.InnerLayers.Count > 0)
                {
                    foreach (TopBackgroundLayer Buckelement in TopManager.ActiveLayer.InnerLayers)
                    {
                        if (Buckelement is TopToolbarLayer)
                        {
                            TopToolbarLayer Bucktoolbar = Buckelement as TopToolbarLayer;
                            double ChangeWidth = ActiveClipManager.RenderContainer.ActualWidth;
                            double ChangeHeight = ActiveClipManager.RenderContainer.ActualHeight;

                            double ScreenWidth = SharedInfo.Instance.ScreenWidth;
                            double ScreenHeigh = SharedInfo.Instance.ScreenHeight;
                            double x = BGlayer.ActiveLayer.OffsetX;
                            double y = BGlayer.ActiveLayer.OffsetY;
                            double X = ScreenWidth - x;
                            double Y = ScreenHeigh - y;
                            // A zero screen width or height makes these fractions non-finite.
                            X = X / ScreenWidth;
                            Y = Y / ScreenHeigh;
                            // Size and position are refreshed before Location is overwritten, so
                            // the protocol carries the refreshed size with the scaled location.
                            Bucktoolbar.UpdatePositionAndSize();
                            Bucktoolbar.Location.X = ChangeWidth - ChangeWidth * X;
                            Bucktoolbar.Location.Y = ChangeHeight - ChangeHeight * Y;

                            // The pad's current translation is sent along with the location.
                            ActiveClipManager.SendProtocol(
                            new UpdateElementSizeLocation(
                            ActiveClipManager.ActiveClip.Id,
                            ActiveClipManager.ActiveClip.BGLayers[0].Id,
                            Bucktoolbar.Id,
                            Bucktoolbar.Location,
                            Bucktoolbar.Size.Width,
                            Bucktoolbar.Size.Height,
                            (double)InkPad.RenderTransform.Value.OffsetX,
                            (double)InkPad.RenderTransform.Value.OffsetY
                            ));

                        }
                    }
                }
            }
        }

        private void OnRenderTransformChanged(object sender, ValueEventArgs<Matrix> e)
        {
            // The committed matrix replaces whatever OnRenderTransformChanging put on the same
            // canvas, since InkPad is the view's InkPadCanvas.
            _View.InkPadCanvas.RenderTransform = new MatrixTransform(e.Value);
        }

        /// <summary>
        /// Strokes moved or resized elsewhere: they take the new bounds on the pad.
        /// </summary>
        private void OnStrokesMovingOrResizing(object sender, StrokeMovingOrResizingEventArgs e)
        {
            // Maps the old rectangle onto the new one: move its corner to the origin, scale, then
            // move to the new corner. Example: old (10,20,100,50) and new (30,40,200,25) take the
            // point (110,70) to (100,50), then (200,25), then (230,65), the new bottom-right. A
            // zero old width or height keeps that axis at scale 1.
            Matrix matrix = Matrix.Identity;
            matrix.Translate(-e.OldRect.X, -e.OldRect.Y);
            matrix.Scale(e.OldRect.Width > 0 ? e.NewRect.Width / e.OldRect.Width : 1, e.OldRect.Height > 0 ? e.NewRect.Height / e.OldRect.Height : 1);
            matrix.Translate(e.NewRect.X, e.NewRect.Y);
            // false leaves the stylus tip shape untransformed.
            e.Strokes.Transform(matrix, false);
        }

        private void OnStrokesAddingOrRemoving(object sender, StrokeAddingOrRemovingEventArgs e)
        {
            // A stroke added elsewhere goes on the pad, a removed one comes off it.
            if (e.IsAdding)
                InkPad.Strokes.Add(e.Stroke);
            else if (InkPad.Strokes.Contains(e.Stroke))
                InkPad.Strokes.Remove(e.Stroke);
        }

        /// <summary>
        /// Every clip creation returns zoom to rest. All three scale fields become 1, transforms go
        /// to identity, and the pen size is reloaded from the meeting pen attribute, multiplied by
        /// the now-reset rate of 1.
        /// </summary>
        private void OnActiveClipScaleChanged(object sender, EventArgs e)
        {
            currentScaleValue = 1.0f;
            View.BackgroundGrid.RenderTransform = Transform.Identity;
            _View.InkPadCanvas.LayoutTransform = Transform.Identity;
            _scaleRate = 1.0f;
            MoveCanvasRate = 1.0f;
            _DrawingAttributes.Width = SharedInfo.Instance.MeetingPenAttribute.Width * _scaleRate;
            _DrawingAttributes.Height = SharedInfo.Instance.MeetingPenAttribute.Height * _scaleRate;
            CurrentInkThickness = SharedInfo.Instance.MeetingPenAttribute.Width * _scaleRate;
        }

        /// <summary>
        /// Hosts only get the background transform reset. For others, the clip-group permissions
        /// are applied on each clip change: if switching is not allowed, the whole canvas is
        /// locked, which also sets isHostMeeting false; otherwise the clip is locked with a
        /// predicate.
        /// </summary>
        private void OnActiveClipChanged(object sender, ValueChangedEventArgs<Clip> args)
        {
            if (args.NewValue != null)
                View.BackgroundGrid.RenderTransform = Transform.Identity;
            if (isHostMeeting)
            {
                return;
            }

            if (int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowSwitch) == (int)Constant.PermissionAction.NotAllow)
            {
                Instance_LockCanvas(true);
                return;
            }

            if (int.Parse(SharedInfo.Instance.GlobalSetting.ClipGroupSetting.IsAllowMove) == (int)Constant.PermissionAction.NotAllow)
            {
                // Moving not allowed: the predicate always gives false.
                ActiveClipManager.CurrentClip.LockClip(() => { return false; }, null);
            }
            else
            {
                // Moving allowed: the predicate gives false for a login with IsHost 1 and true for
                // every other login, reading the flag each time it runs.
                ActiveClipManager.CurrentClip.LockClip(() => { return SharedInfo.Instance.UserLogDataShell.IsHost == 1 ? false : true; }, null);
            }
        }

        private void OnStrokesStrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            // While this client is not host, every added stroke loses its highlighter flag; a null
            // event or empty addition does nothing.
            if (!isHostMeeting)
            {
                if (e != null)
                {
                    if (e.Added != null && e.Added.Count > 0)
                    {
                        foreach (var r in e.Added)
                        {
                            if (r.DrawingAttributes.IsHighlighter)
                            {
                                r.DrawingAttributes.IsHighlighter = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the active layer's thickness in the view, then updates the pen. An inner-layer
        /// eraser gets a square size of thickness × background scale rate (thickness 10 at scale
        /// 0.5 gives 5); other layers record the pen width. A null active layer does nothing.
        /// </summary>
        private void Active_ThicknessChanged(object sender, EventArgs e)
        {
            ActiveLayerManager manager = ActiveClipManager.ActiveLayerManager;
            if (manager.ActiveLayer != null)
            {
                View.UpdateInkThickness(ActiveClipManager.RenderContainer.EditingMode, manager.ActiveLayer.Thickness, true);
                if (manager.ActiveLayer.ElementType == ElementType.Eraser
                    && manager.EraserType == ElementType.InnerLayer)
                    _DrawingAttributes.Width = _DrawingAttributes.Height = manager.ActiveLayer.Thickness * ActiveClipManager.BackgroundLayerManager.ActiveLayer.ScaleRate;
                else
                {
                    SetPenAttribute(Matrix.Identity);
                }
                // A toolbar whose active inner layer is a pen records the pen width again.
                if (manager.ActiveLayer.ElementType == ElementType.Toolbar)
                {
                    ToolboxLayer ToolBox = manager.ActiveLayer as ToolboxLayer;
                    if (ToolBox.ActiveInnerLayer.ElementType == ElementType.Pen)
                    {
                        SetPenAttribute(Matrix.Identity);
                    }
                }

            }
        }

        /// <summary>
        /// Sizes the board from the stored Size and the canvas's rendered size, then resets the
        /// graphics canvas to scale 1.
        /// </summary>
        private void OnClipPrepared(object sender, EventArgs e)
        {
            //初始化画板大小
            OnSizeChanged(Size, View.InkPadCanvas.RenderSize);
            RecoverCanvasRate();
        }
    }
}
