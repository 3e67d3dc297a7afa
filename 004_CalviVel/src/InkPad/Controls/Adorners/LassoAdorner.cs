using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.ComponentModel;
using InkPad.Protocol;
using InkPad.Common;
using CalviVel.Utility;
using VBoard.Model;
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
        }

        /// <summary>
        /// 通过滚轮完成平移变换
        /// </summary>
        void MoveHandle_MouseWheel(object sender, MouseWheelEventArgs e)
        {

        }
        /// <summary>
        /// 平移功能，因为要发一个像素相关的消息，但是当页面缩放不是100%的时候，需要算上系数。
        /// </summary>
        public void SyncMouseWheel()
        {

        }
        /// <summary>
        /// 墨迹放大
        /// </summary> 
        internal double ZoomIn(double rate)
        {
            return 0;
        }
        /// <summary>
        /// 墨迹放小
        /// </summary>
        internal double ZoomOut(double rate)
        {

            return 0;
        }


        /// <summary>
        /// 添加墨迹移动的监听事件
        /// </summary>
        public void OpenManipulationEvent()
        {
        }

        /// <summary>
        /// 关闭墨迹移动的监听事件
        /// </summary>
        public void CloseManipulationEvent()
        {
        }

        /// <summary>
        /// 平移变换墨迹
        /// </summary>
        /// <param name="matrix"></param>
        public void MouseWheelLassoTranform(Matrix matrix)
        {       
        }

        /// <summary>
        /// 通过手势进行平移变换墨迹
        /// </summary>
        /// <param name="matrix"></param>
        public void GestureLassoTranform(Matrix matrix)
        {         
        }


        private void LassoAdorner_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }

        private void LassoAdorner_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
        }

        /// <summary>
        /// WPF raises Starting first, then Delta repeatedly, then Completed, and only for an
        /// element whose IsManipulationEnabled is true.
        /// </summary>
        private void LassoAdorner_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
        }

        private void moveHandle_DragStarted(object sender, DragStartedEventArgs e)
        {

        }
        /// <summary>
        /// Thumb raises this after the last DragDelta, and also when a drag is cancelled. In that
        /// case Canceled is true on the event args.
        /// </summary>
        private void moveHandle_DragCompleted(object sender, DragCompletedEventArgs e)
        {

        }


        /// <summary>
        /// 截取结束，松开鼠标，收起bounds.
        /// </summary>
        private void FinishLasso()
        {
        }

        /// <summary>
        /// 开始截取时记录墨迹原始坐标，截取结束时更新新坐标
        /// </summary>
        private void MoveCut()
        {
       }

        /// <summary>
        /// 通过字符串判断墨迹集是否发生变化
        /// </summary>
        /// <param name="stroke1"></param>
        /// <param name="stroke2"></param>
        /// <returns></returns>
        private bool IsStrokeChange(Stroke stroke1, Stroke stroke2)
        {
            // Returns true for every pair, so callers always treat the strokes as changed.
            return true;
        }



        /// <summary>
        /// 在移动柄完成拖动的过程中触发，遍历所有移动矩阵墨迹框内墨迹，进行墨迹移动
        /// </summary>
        private void OnMoveHandlerDragDelta(object sender, DragDeltaEventArgs e)
        {
        }

        /// <summary>
        /// With a count of zero, WPF never calls GetVisualChild, and no child visual is hosted,
        /// moveHandle included. All drawing goes through OnRender.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 0; }
        }

        /// <summary>
        /// 设置路径是否显示的标志，目前的方式是通过判断图形框的起点和终点坐标是否相等来决定。
        /// </summary>
        internal bool IsLassoVisible
        {
            get
            {

                // Always true, so callers never see the lasso as hidden.
                return true;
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
        }

        /// <summary>
        /// 绘制bound，坐标转换
        /// </summary>        
        internal void Show(LineStroke stroke)
        {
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
        }

        /// <summary>
        /// 生成截取墨迹集
        /// </summary>
        private void GenerateClipStrokes()
        {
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
        }

        internal void Hide()
        {
        }

        /// <summary>
        /// 恢复到桌面，截屏消失
        /// </summary>
        internal void RecoverBack()
        {
        }

        protected override Visual GetVisualChild(int index)
        {
            return null;
        }

        public void Invalidate(Point p)
        {

        }

        private void OnAsyncCompleted(System.ComponentModel.AsyncCompletedEventArgs e)
        {
        }

    }
}
