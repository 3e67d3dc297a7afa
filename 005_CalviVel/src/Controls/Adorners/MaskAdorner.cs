/*
 * Adorner that goes over an element, as the base constructor shows. It reports no visual children,
 * so it has nothing of its own to draw or hit-test. Its arranged size comes from ch.fieldimpl14
 * instead of the size the layout pass offers. Its load, unload, mouse-down, Close and Dispose
 * members, and the nested EventHandlerTarget, have empty bodies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;

namespace CalviVel.Controls.Adorners
{
    /// <summary>
    /// 蒙版装饰器
    /// </summary>
    public class MaskAdorner : Adorner, IDisposable
    {
        public MaskAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// 窗口卸载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MaskAdorner_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MaskAdorner_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 阻止透传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void loading_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 关闭
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
        }

        /// <summary>
        /// With a count of zero, WPF's layout and render traversal never asks GetVisualChild for an
        /// index.
        /// </summary>
        protected override int VisualChildrenCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Size ArrangeOverride(Size finalSize)
        {
            // finalSize is ignored, so the adorner's render size is whatever ch.fieldimpl14 holds
            // at arrange time, not the adorned element's size.
            return ch.fieldimpl14;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Visual GetVisualChild(int index)
        {
            // Returns null for every index, which matches a child count of zero.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        private sealed class EventHandlerTarget
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public EventHandlerTarget()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void HandleAdornerEvent(object sender, EventArgs e)
            {
            }
        }
    }
}
