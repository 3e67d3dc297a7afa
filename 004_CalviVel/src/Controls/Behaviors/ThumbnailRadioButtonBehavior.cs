/*
 * Attached property that makes a RadioButton scroll itself into view each time it becomes checked,
 * such as in a thumbnail strip whose selection is bound. Setting the property to true subscribes
 * one shared static Checked handler, and setting it back to false removes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalviVel.Controls.Behaviors
{
    public static class ThumbnailRadioButtonBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty = DependencyProperty.RegisterAttached("IsBroughtIntoViewWhenSelected", typeof(bool), typeof(ThumbnailRadioButtonBehavior), new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));
        public static bool GetIsBroughtIntoViewWhenSelected(RadioButton radioButton)
        {
            return (bool)radioButton.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }
        public static void SetIsBroughtIntoViewWhenSelected(RadioButton treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }
        /// <summary>
        /// The property reports only real changes, so setting true twice does not subscribe the
        /// handler twice. Elements that are not RadioButtons and values that are not bool are
        /// ignored.
        /// </summary>
        private static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            RadioButton item = depObj as RadioButton;
            if (item == null)
                return;
            if (e.NewValue is bool == false)
                return;
            if (true.Equals(e.NewValue))
                item.Checked += OnItemSelected;
            else
                item.Checked -= OnItemSelected;
        }
        private static void OnItemSelected(object sender, RoutedEventArgs e)
        {
            RadioButton item = e.OriginalSource as RadioButton;
            if (item != null)
            {
                if (item.IsChecked == true)   //添加此判断 因为需要Binding的属性变化 是由False-》True
                {
                    // BringIntoView asks the enclosing scrolling container to scroll so that the
                    // whole button is visible.
                    item.BringIntoView();
                }
            }
        }
    }
}
