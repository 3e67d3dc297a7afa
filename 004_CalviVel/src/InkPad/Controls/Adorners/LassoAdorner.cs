using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using InkPad.Common;
using CalviVel.Utility;
using CalviVel.Controls;
using CalviVel.Controls.InkPad;

namespace InkPad.Controls.Adorners
{
    /// <summary>
    /// 用套索工具选中的路径的标记
    /// </summary>
    public class LassoAdorner : Adorner
    {
        /// <summary>
        /// 选中墨迹时的外包矩框
        /// </summary>
        private Thumb moveHandle = new Thumb();//选中墨迹外包矩框。平移墨迹。

        /// <summary>
        /// WPF's Adorner constructor throws on a null adornedElement, and this adorner draws in
        /// that element's coordinate space.
        /// </summary>
        public LassoAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            moveHandle.Template = MoveHandleTemplate();
            moveHandle.Cursor = Cursors.SizeAll;
            moveHandle.Visibility = Visibility.Collapsed;
            moveHandle.DragStarted += moveHandle_DragStarted;
            moveHandle.DragDelta += OnMoveHandlerDragDelta;
            moveHandle.DragCompleted += moveHandle_DragCompleted;
            moveHandle.MouseWheel += MoveHandle_MouseWheel;
            AddVisualChild(moveHandle);
        }

        /// <summary>
        /// The path of the lasso being drawn, in the pad's coordinates.
        /// </summary>
        private readonly List<Point> _lassoPoints = new List<Point>();

        /// <summary>
        /// The strokes the lasso took (the page's own strokes, moved in place).
        /// </summary>
        private StrokeCollection _selection = new StrokeCollection();

        /// <summary>
        /// The selection's bounds when a move or resize began, and the strokes as they were then.
        /// </summary>
        private Rect _startBounds = Rect.Empty;
        private StrokeCollection _cutOrigin;

        private ClipMode _mode = ClipMode.Scaling;

        private InkPadCanvas Pad
        {
            get { return AdornedElement as InkPadCanvas; }
        }

        /// <summary>
        /// The selection's bounds now, or Rect.Empty.
        /// </summary>
        private Rect Bounds
        {
            get { return _selection.Count == 0 ? Rect.Empty : _selection.GetBounds(); }
        }

        /// <summary>
        /// Whether strokes are selected.
        /// </summary>
        public bool HasSelection
        {
            get { return _selection.Count > 0; }
        }

        /// <summary>
        /// Scaling ends a lasso being drawn (the selection stays); Clipping starts one.
        /// </summary>
        public void ChangeMode(ClipMode mode)
        {
            if (_mode == ClipMode.Clipping && mode == ClipMode.Scaling)
                FinishLasso();
            _mode = mode;
        }

        private static ControlTemplate MoveHandleTemplate()
        {
            FrameworkElementFactory face = new FrameworkElementFactory(typeof(Border));
            face.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            return new ControlTemplate(typeof(Thumb)) { VisualTree = face };
        }

        /// <summary>
        /// 通过滚轮完成平移变换
        /// </summary>
        void MoveHandle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!HasSelection)
                return;
            _startBounds = Bounds;
            // One notch (120) moves the selection 12 pixels up or down.
            Matrix matrix = Matrix.Identity;
            matrix.Translate(0, -e.Delta / 10.0);
            MouseWheelLassoTranform(matrix);
            SyncMouseWheel();
            e.Handled = true;
        }
        /// <summary>
        /// 平移功能，因为要发一个像素相关的消息，但是当页面缩放不是100%的时候，需要算上系数。
        /// </summary>
        public void SyncMouseWheel()
        {
            Pad.OnStrokesTransformed(_selection, Bounds, _startBounds);
        }
        /// <summary>
        /// 墨迹放大
        /// </summary> 
        internal double ZoomIn(double rate)
        {
            return Scale(rate);
        }
        /// <summary>
        /// 墨迹放小
        /// </summary>
        internal double ZoomOut(double rate)
        {
            return Scale(rate);
        }

        /// <summary>
        /// Scales the selection about its centre by rate, as one undo step; returns the rate, or 0
        /// with nothing selected.
        /// </summary>
        private double Scale(double rate)
        {
            if (!HasSelection || rate <= 0)
                return 0;
            Rect old = Bounds;
            Matrix matrix = Matrix.Identity;
            matrix.ScaleAt(rate, rate, old.X + old.Width / 2, old.Y + old.Height / 2);
            _selection.Transform(matrix, false);
            Pad.OnStrokesTransformed(_selection, Bounds, old);
            SyncLasso();
            return rate;
        }


        /// <summary>
        /// 添加墨迹移动的监听事件
        /// </summary>
        public void OpenManipulationEvent()
        {
            moveHandle.IsManipulationEnabled = true;
            moveHandle.ManipulationStarting += LassoAdorner_ManipulationStarting;
            moveHandle.ManipulationDelta += LassoAdorner_ManipulationDelta;
            moveHandle.ManipulationCompleted += LassoAdorner_ManipulationCompleted;
        }

        /// <summary>
        /// 关闭墨迹移动的监听事件
        /// </summary>
        public void CloseManipulationEvent()
        {
            moveHandle.IsManipulationEnabled = false;
            moveHandle.ManipulationStarting -= LassoAdorner_ManipulationStarting;
            moveHandle.ManipulationDelta -= LassoAdorner_ManipulationDelta;
            moveHandle.ManipulationCompleted -= LassoAdorner_ManipulationCompleted;
        }

        /// <summary>
        /// 平移变换墨迹
        /// </summary>
        /// <param name="matrix"></param>
        public void MouseWheelLassoTranform(Matrix matrix)
        {
            _selection.Transform(matrix, false);
            SyncLasso();
        }

        /// <summary>
        /// 通过手势进行平移变换墨迹
        /// </summary>
        /// <param name="matrix"></param>
        public void GestureLassoTranform(Matrix matrix)
        {
            _selection.Transform(matrix, false);
            SyncLasso();
        }


        private void LassoAdorner_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            MoveCut();
            e.Handled = true;
        }

        /// <summary>
        /// Fingers move the selection and pinch it larger or smaller (about the gesture's centre).
        /// </summary>
        private void LassoAdorner_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            Matrix matrix = Matrix.Identity;
            double scale = e.DeltaManipulation.Scale.X;
            matrix.ScaleAt(scale, scale, e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
            matrix.Translate(e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
            GestureLassoTranform(matrix);
            e.Handled = true;
        }

        /// <summary>
        /// WPF raises Starting first, then Delta repeatedly, then Completed, and only for an
        /// element whose IsManipulationEnabled is true.
        /// </summary>
        private void LassoAdorner_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            e.ManipulationContainer = Pad;
            e.Mode = ManipulationModes.Translate | ManipulationModes.Scale;
            StartCut();
            e.Handled = true;
        }

        private void moveHandle_DragStarted(object sender, DragStartedEventArgs e)
        {
            StartCut();
        }

        /// <summary>
        /// Remembers the selection's bounds and strokes as a move or resize begins.
        /// </summary>
        private void StartCut()
        {
            _startBounds = Bounds;
            _cutOrigin = _selection.Clone();
        }
        /// <summary>
        /// Thumb raises this after the last DragDelta, and also when a drag is cancelled. In that
        /// case Canceled is true on the event args.
        /// </summary>
        private void moveHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            MoveCut();
        }


        /// <summary>
        /// 截取结束，松开鼠标，收起bounds.
        /// </summary>
        private void FinishLasso()
        {
            _lassoPoints.Clear();
            _mode = ClipMode.Scaling;
            InvalidateVisual();
        }

        /// <summary>
        /// 开始截取时记录墨迹原始坐标，截取结束时更新新坐标
        /// </summary>
        private void MoveCut()
        {
            if (_cutOrigin == null || _cutOrigin.Count == 0 || !HasSelection)
                return;
            if (IsStrokeChange(_selection[0], _cutOrigin[0]))
                Pad.OnStrokesTransformed(_selection, Bounds, _startBounds);
            _cutOrigin = null;
        }

        /// <summary>
        /// 通过字符串判断墨迹集是否发生变化
        /// </summary>
        /// <param name="stroke1"></param>
        /// <param name="stroke2"></param>
        /// <returns></returns>
        private bool IsStrokeChange(Stroke stroke1, Stroke stroke2)
        {
            return PointsText(stroke1) != PointsText(stroke2);
        }

        private static string PointsText(Stroke stroke)
        {
            return string.Join(";", stroke.StylusPoints.Select(p => p.X + "," + p.Y));
        }



        /// <summary>
        /// 在移动柄完成拖动的过程中触发，遍历所有移动矩阵墨迹框内墨迹，进行墨迹移动
        /// </summary>
        private void OnMoveHandlerDragDelta(object sender, DragDeltaEventArgs e)
        {
            Matrix matrix = Matrix.Identity;
            matrix.Translate(e.HorizontalChange, e.VerticalChange);
            _selection.Transform(matrix, false);
            SyncLasso();
        }

        /// <summary>
        /// The move handle is the one child visual; the lasso and frame are drawn in OnRender.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect bounds = Bounds;
            moveHandle.Arrange(bounds.IsEmpty ? new Rect() : bounds);
            return finalSize;
        }

        /// <summary>
        /// 设置路径是否显示的标志，目前的方式是通过判断图形框的起点和终点坐标是否相等来决定。
        /// </summary>
        internal bool IsLassoVisible
        {
            get
            {
                return _lassoPoints.Count > 1 && _lassoPoints[0] != _lassoPoints[_lassoPoints.Count - 1];
            }
        }


        /// <summary>
        /// WPF calls this after InvalidateVisual, or when the adorner layer re-renders. All lasso
        /// drawing goes through here.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            CreatLassoDrawing(drawingContext);
        }

        /// <summary>
        /// 画外包矩框。
        /// </summary>
        private void CreatLassoDrawing(DrawingContext drawingContext)
        {
            Pen pen = new Pen(Brushes.DodgerBlue, 1) { DashStyle = DashStyles.Dash };
            if (_mode == ClipMode.Clipping && _lassoPoints.Count > 1)
            {
                StreamGeometry path = new StreamGeometry();
                using (StreamGeometryContext context = path.Open())
                {
                    context.BeginFigure(_lassoPoints[0], false, false);
                    context.PolyLineTo(_lassoPoints.Skip(1).ToList(), true, false);
                }
                drawingContext.DrawGeometry(null, pen, path);
            }
            else if (HasSelection)
            {
                drawingContext.DrawRectangle(null, pen, Bounds);
            }
        }

        /// <summary>
        /// 绘制bound，坐标转换
        /// The lasso was drawn (stroke: from its first point to its last): it closes, takes the
        /// strokes within it, and shows their bounds with the move handle.
        /// </summary>        
        internal void Show(LineStroke stroke)
        {
            if (!IsLassoVisible)
            {
                Hide();
                return;
            }
            _lassoPoints.Add(stroke.StylusPoints[0].ToPoint());
            GenerateClipStrokes();
            FinishLasso();
            if (!HasSelection)
            {
                Hide();
                return;
            }
            foreach (ShapeStroke shape in _selection.OfType<ShapeStroke>())
                shape.IsSelected = true;
            moveHandle.Visibility = Visibility.Visible;
            OpenManipulationEvent();
            SyncLasso();
        }

        /// <summary>
        /// The strokes selected.
        /// </summary>
        internal StrokeCollection Selection
        {
            get { return _selection; }
        }

        /// <summary>
        /// Selects the strokes (pasted ones) as a lasso around them would, with the move handle.
        /// </summary>
        internal void Select(StrokeCollection strokes)
        {
            Hide();
            _selection = strokes;
            foreach (ShapeStroke shape in _selection.OfType<ShapeStroke>())
                shape.IsSelected = true;
            moveHandle.Visibility = Visibility.Visible;
            OpenManipulationEvent();
            SyncLasso();
        }

        public void InitBack()
        {
        }

        /// <summary>
        /// 桌面截屏成图片。
        /// </summary>
        private void SetBackground()
        {


        }

        /// <summary>
        /// 往上层添加截取绘图轨迹
        /// </summary>
        private void AddPathToAdorner()
        {
            InvalidateVisual();
        }

        /// <summary>
        /// 生成截取墨迹集
        /// The page's strokes that lie mostly (80%) within the lasso.
        /// </summary>
        private void GenerateClipStrokes()
        {
            _selection = Pad.Strokes.HitTest(_lassoPoints, 80);
        }

        /// <summary>
        /// generate lasso stroke for erasing.
        /// </summary>
        private void GenerateEraseLassoStroke()
        {
        }

        /// <summary>
        /// 截取完毕后将截取的轨迹散开显示
        /// </summary>
        internal void SyncLasso()
        {
            InvalidateArrange();
            InvalidateVisual();
        }

        /// <summary>
        /// Drops the lasso and the selection.
        /// </summary>
        internal void Hide()
        {
            foreach (ShapeStroke shape in _selection.OfType<ShapeStroke>())
                shape.IsSelected = false;
            _selection = new StrokeCollection();
            _lassoPoints.Clear();
            _cutOrigin = null;
            moveHandle.Visibility = Visibility.Collapsed;
            CloseManipulationEvent();
            SyncLasso();
        }

        /// <summary>
        /// 恢复到桌面，截屏消失
        /// </summary>
        internal void RecoverBack()
        {
        }

        protected override Visual GetVisualChild(int index)
        {
            return moveHandle;
        }

        /// <summary>
        /// The lasso being drawn reaches p.
        /// </summary>
        public void Invalidate(Point p)
        {
            _mode = ClipMode.Clipping;
            _lassoPoints.Add(p);
            AddPathToAdorner();
        }

        private void OnAsyncCompleted(System.ComponentModel.AsyncCompletedEventArgs e)
        {
        }

    }
}
