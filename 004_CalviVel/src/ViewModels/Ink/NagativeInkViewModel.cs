/*
 * Drives an overlay ink view placed on another canvas. The constructor builds its own
 * InkPadCanvas, which borrows the board pad's processors and clip tool, and subscribes to event
 * bus messages. Assigning Canvas puts that pad on the view's canvas. A clip-background event loads
 * a clip into the pad, sets the zoom, computes a scale factor from the mask size and starts a
 * timer. Other events change the clip background, the pad colour, the zoom, the mask image or the
 * zoom centre.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalviVel.Controls.InkPad;
using CalviVel.Data;
using CalviVel.Utility;
using System.Windows.Ink;
using System.Timers;

namespace CalviVel.ViewModels.Ink
{
    public class NagativeInkViewModel : NotifyBase
    {
        Visibility nagativeVisible;

        public Visibility NagativeVisible
        {
            get { return nagativeVisible; }
            set { nagativeVisible = value; }
        }

        string percent;

        public string Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        ICommand recoverCommand;

        public ICommand RecoverCommand
        {
            get { return recoverCommand; }
            set { recoverCommand = value; }
        }

        ICommand maskMouseDownCommand;

        public ICommand MaskMouseDownCommand
        {
            get { return maskMouseDownCommand; }
            set { maskMouseDownCommand = value; }
        }
        private InkCanvas inkCanvas;

        /// <summary>
        /// The view's canvas; the overlay pad is put on it, at its size.
        /// </summary>
        public InkCanvas Canvas
        {
            get { return inkCanvas; }
            // The pad's width and height follow the canvas's ActualWidth and ActualHeight through
            // bindings, so resizing the canvas resizes the pad. A WPF element can have only one
            // visual parent, so the pad must not already be in another panel.
            set
            {
                inkCanvas = value;
                InkPad.SetBinding(FrameworkElement.WidthProperty, new System.Windows.Data.Binding("ActualWidth") { Source = value });
                InkPad.SetBinding(FrameworkElement.HeightProperty, new System.Windows.Data.Binding("ActualHeight") { Source = value });
                value.Children.Add(InkPad);
            }
        }

        /// <summary>
        /// The board's pad (the active board's).
        /// </summary>
        private static InkPadCanvas _InkPad
        {
            // Read from ClipManager.Current on every access, so it follows whichever board pad is
            // current at the time of the call.
            get { return ClipManager.Current.RenderContainer; }
        }

        private InkPadCanvas inkPad;

        private InkPadCanvas InkPad
        {
            get { return inkPad; }
            set { inkPad = value; }
        }

        private Canvas maskCanvas;

        public Canvas MaskCanvas
        {
            get { return maskCanvas; }
            set { maskCanvas = value; }
        }

        private Control view;

        public Control View
        {
            get { return view; }
            set { view = value; }
        }

        StylusPoint redStartPoint;
        private StylusPoint RedStartPoint
        {
            get { return redStartPoint; }
            set { redStartPoint = value; }
        }

        StylusPoint redEndPoint;
        private StylusPoint RedEndPoint
        {
            get { return redEndPoint; }
            set { redEndPoint = value; }
        }
        bool _isDisappear = true;

        public bool IsDisappear
        {
            get { return _isDisappear; }
            set { _isDisappear = value; }
        }

        /// <summary>
        /// 定时器的轮次数
        /// </summary>
        private int nagaRound = 0;

        private Timer timer;

        public StylusPoint centerPoint;

        Clip ActiveClip;

        double ScaleXY;

        double offsetX;

        double offsetY;
        public NagativeInkViewModel()
        {
            InkPad = new InkPadCanvas();

            // The overlay pad is given the board pad's processor and clip tool objects, so changes
            // made through them reach both pads.
            InkPad.ClipTool = _InkPad.ClipTool;
            InkPad.ScaleProcessor = _InkPad.ScaleProcessor;
            InkPad.ColorProcessor = _InkPad.ColorProcessor;
            InkPad.ThicknessProcessor = _InkPad.ThicknessProcessor;
            InkPad.InkProcessor = _InkPad.InkProcessor;
            InkPad.HighlighterProcessor = _InkPad.HighlighterProcessor;
            InkPad.EraserProcessor = _InkPad.EraserProcessor;
            InkPad.TextProcessor = _InkPad.TextProcessor;
            InkPad.IsActive = false;// 取消悬浮板子默认属性
            // Alpha 30 out of 255, about 12 percent, over cyan gives a faint tint that keeps the
            // canvas beneath visible.
            InkPad.BackgroundColor = Color.FromArgb(30, 0, 255, 255);

            timer = new Timer();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread. The
            // timer does not start until ShowClipData runs.
            timer.Interval = 10;
            timer.Elapsed += Timer_Elapsed;

            RegisterEvent();
        }

        /// <summary>
        /// Only changes the interval. Round -1 sets 2000 ms, and round 0 uses the board pad's
        /// ClearDataFlag as the interval.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (nagaRound == -1) timer.Interval = 2000;
            if (nagaRound == 0) timer.Interval = _InkPad.ClearDataFlag;
        }

        private void RegisterEvent()
        {
            // The clip-background event has its own handler. Every other event here goes to
            // ProcessUIEvent, which tells them apart by message id.
            EventManager.GetInstance().Subscribe((int)EventIDs.ClipBackgroundChanged,
                HandleClipBackgroundChanged);
            EventManager.GetInstance().Subscribe((int)EventIDs.NagativeInkViewBackgroundChanged,
                ProcessUIEvent);
            EventManager.GetInstance().Subscribe((int)EventIDs.NagativeInkViewColorChanged,
                ProcessUIEvent);
            EventManager.GetInstance().Subscribe((int)EventIDs.NagativeInkViewPercentChanged,
                ProcessUIEvent);
            EventManager.GetInstance().Subscribe((int)EventIDs.TransparentInkViewColorChanged,
                ProcessUIEvent);
            EventManager.GetInstance().Subscribe((int)EventIDs.NagativeInkViewImageChanged,
                ProcessUIEvent);
            EventManager.GetInstance().Subscribe((int)EventIDs.PasswordOfClip,
                ProcessUIEvent);
        }

        private void HandleClipBackgroundChanged(UIEventArgs e)
        {
            // 修改已经打开的Clip
            var clip = e.Data as Clip;
            if (clip != null)
                ShowClipData(clip);
        }

        private void ProcessUIEvent(UIEventArgs e)
        {
            switch (e.Message.Id)
            {
                case (int)EventIDs.NagativeInkViewBackgroundChanged:
                    // ActiveClip is set by ShowClipData, so this case and the percent case need a
                    // clip to have been shown first.
                    ActiveClip.NagativeBackground = (Color)e.Data;

                    break;
                // Going through ToString and parsing accepts either a colour or a colour string.
                // For example, Color(255, 255, 0, 0) becomes "#FFFF0000" and parses back to the
                // same colour, while a string that does not parse throws.
                case (int)EventIDs.NagativeInkViewColorChanged:
                    // The new-page command sends the pen's palette colour, a colour otherwise.
                    Color data = (Color)ColorConverter.ConvertFromString(e.Data.ToString());

                    InkPad.ColorProcessor.ChangeColor(data);
                    break;
                case (int)EventIDs.NagativeInkViewPercentChanged:
                    // The data must be a boxed int. It is stored on the clip and applied to the
                    // pad's zoom.
                    int percent = (int)e.Data;
                    ActiveClip.Percent = percent;
                    ZoomToPercent(percent);
                    break;
                case (int)EventIDs.TransparentInkViewColorChanged:
                    break;
                case (int)EventIDs.NagativeInkViewImageChanged:

                    var image = e.Data as Image;
                    
                    MaskCanvas.Width = Canvas.ActualWidth;
                    MaskCanvas.Height = Canvas.ActualHeight;
                    
                    // The Image in the event must be an InkPadImage. Its Source becomes the mask's
                    // brush, stretched over the size set just above.
                    MaskCanvas.Background = new ImageBrush((ImageSource)((CalviVel.Controls.InkPad.InkPadImage)(image).Source));

                    // With no centre given, the 180-degree turn pivots on the mask's top-left
                    // corner.
                    RotateTransform transform = new RotateTransform(180);
                    
                    MaskCanvas.RenderTransform = transform;

                    break;
                case (int)EventIDs.PasswordOfClip:
                    centerPoint = (StylusPoint)e.Data;
                    break;
            }
        }

        private void ShowClipData(Clip clip)
        {
            ActiveClip = clip;

            InkPad.NewClipPlay(clip, false, false);

            int percent = clip.Percent;
            ZoomToPercent(percent);

            // Computes sqrt(150 / (0.8 × width × height)) from the mask size, so 1000 by 500 gives
            // sqrt(150 / 400000) ≈ 0.019. A mask that has not been laid out yet has zero size, and
            // the double division then gives infinity.
            ScaleXY = Math.Sqrt(150 / (MaskCanvas.ActualWidth * MaskCanvas.ActualHeight / 100.0 * 80.0));

            // Restarting at round 0 with a 1 ms interval makes the first tick arrive at once and
            // switch the interval to ClearDataFlag.
            nagaRound = 0;

            timer.Interval = 1;
            timer.Start();
        }

        /// <summary>
        /// The overlay pad shows the page at percent of its size.
        /// </summary>
        private void ZoomToPercent(int percent)
        {
            // Dividing by 100.0 keeps fractions, so 75 gives a scale of 0.75 rather than 0.
            InkPad.LayoutTransform = new ScaleTransform(percent / 100.0, percent / 100.0);
        }

        private void LoadMask(StylusPoint startPoint, StylusPoint endPoint)
        {
            RedStartPoint = startPoint;
            RedEndPoint = endPoint;
            NagativeVisible = Visibility.Visible;
        }
        #region 定时器未完成方法

        private void ChangePercent()
        {
            // Scales the mask by ScaleXY around centerPoint, then shifts it by centerPoint. For
            // example, with ScaleXY 0.5 and centre (100, 100), the point (0, 0) scales to (50, 50)
            // and lands at (150, 150).
            Matrix m = new Matrix();

            m = Matrix.Identity;

            // 最后一个参数代表的是缩放操作的中点坐标 
            m.ScaleAt(ScaleXY, ScaleXY, centerPoint.X, centerPoint.Y);

            // 代表原点平移回原坐标系
            m.Translate(centerPoint.X, centerPoint.Y);

            //  创建变换对象
            System.Windows.Media.MatrixTransform mt = new System.Windows.Media.MatrixTransform(m);

            //  进行变换
            MaskCanvas.RenderTransform = mt;

            //渲染变换。
            MaskCanvas.RenderTransform = mt;

            NagativeVisible = Visibility.Visible;

            // CaptureMouse must run on the UI thread, not from the timer's Elapsed handler.
            Canvas.CaptureMouse();
        }

        #endregion
    }
}
