/*
 * An adorner that can be disposed: Close just calls Dispose, so anything Dispose does also happens
 * on close. It has no visual children and arranges to the size it is offered. Its left-button
 * preview handler marks the press as handled.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls.Adorners
{
    public class MaskAdorner : Adorner, IDisposable
    {
        public MaskAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        private void MaskAdorner_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void MaskAdorner_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void loading_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Once a routed event is marked handled, later handlers along its route do not get it
            // unless they registered to receive handled events.
            e.Handled = true;
        }

        /// <summary>
        /// 关闭遮罩层
        /// </summary>
        public void Close()
        {
            // Closing and disposing take the same path, so code that calls either one gets the
            // same result.
            this.Dispose();
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 0;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
