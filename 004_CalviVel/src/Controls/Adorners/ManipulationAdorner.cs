/*
 * An adorner that keeps a list of the touch devices on its adorned element. AddTouchDevice adds a
 * device object only if the list does not already hold it. OnTouchDeviceDeactivated removes the
 * entry whose Id matches the device that raised the event. Both work on the one list behind
 * Devices, which the constructor creates empty and only this class can replace. The adorner has no
 * visual children and arranges to whatever size it is offered. It also exposes a gesture mode that
 * only it can set, eraser and interval settings, and events for gesture, transform and completion
 * changes.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Documents;
using System.Windows.Ink;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls.Adorners
{
    internal class ManipulationAdorner : Adorner
    {
        public event EventHandler<GestureModeEventArgs> GestureModeChanged;
        public event EventHandler<RenderTransformChangingEventArgs> TransformChanging;
        public event EventHandler<TransformEventArgs> TransformCompleted;
        public event EventHandler Completed;
        public event EventHandler RecoverEvented;

        public ManipulationAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // Devices starts as an empty list rather than null, so AddTouchDevice and the
            // deactivation handler can use it straight away.
            Devices = new List<TouchDevice>();
        }

        #region 字段
        /// <summary>
        /// The deactivation handler reads this field directly, while AddTouchDevice goes through
        /// Devices; both reach the same list object.
        /// </summary>
        List<TouchDevice> _device;
        public List<TouchDevice> Devices
        {
            get { return _device; }
            private set { _device = value; }
        }

        public GestureMode GestureMode
        {
            get;
            private set;
        }

        /// <summary>
        /// 擦拭响应间隔。
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 橡皮擦大小。
        /// </summary>
        public Size EraserSize
        {
            get;
            set;
        }
        #endregion

        #region --private method (功能：计时器处理，确认下一次的执行任务)--
        void OnTick(object state)
        {

        }
        #endregion

        #region 临时。
        /// <summary>
        /// 获取触摸点的数目。
        /// </summary>
        /// <returns></returns>
        public int GetTouchCount()
        {
            return 0;
        }
        #endregion

        #region to子类实施抹擦功能。
        /// <summary>
        /// 根据橡皮中心坐标更新抹除内容。
        /// </summary>
        public void UpdateEraserLocation()
        {
        }
        /// <summary>
        /// 根据设置的内切路径区域抹除内容。
        /// </summary>
        /// <param name="lassoPoints"></param>
        void Erase(List<Point> lassoPoints)
        { 
        }
        public List<Point> GetErasePoints(Point CenterPoint)
        {
            return null;
        }
        #endregion

        #region 切换手势
        public void UpdateGestureLocation()
        {
        }

        void ChangeMode(GestureMode mode, object state = null, Cursor cursor = null)
        {
        }
        #endregion

        #region Manipulation event handler. (功能：多点触控)
        void AdornedElement_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
        }

        void AdornedElement_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }

        void AdornedElement_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
        }
        #endregion

        #region override
        /// <summary>
        /// WPF asks GetVisualChild only for indices below this count, so a count of zero means
        /// GetVisualChild is not consulted during layout or rendering.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return 0;
            }
        }
        protected override Visual GetVisualChild(int index)
        {
            return null;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }
        #endregion

        void OnTouchDeviceDeactivated(object sender, EventArgs e)
        {
            // The sender is expected to be the TouchDevice itself, and entries are matched by Id,
            // not by reference.
            TouchDevice device = sender as TouchDevice;

            // The query is lazy and runs only when FirstOrDefault reads it, which yields null if
            // no entry has this Id.
            var value = from d in _device where d.Id == device.Id select d;

            // Only the first entry with a matching Id is removed. If none matches, Remove gets
            // null, returns false and leaves the list as it was.
            _device.Remove(value.FirstOrDefault());
        }

        public bool AddTouchDevice(TouchDevice device)
        {
            // Contains uses the device's default equality, not the Id match used on deactivation.
            // Returning false tells the caller that the device was already listed.
            if (Devices.Contains(device))
            {
                return false;
            }

            Devices.Add(device);

            return true;
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
