using System.Windows;

namespace CalviVel.Controls
{
    /// <summary>
    /// UserAction: set on an element the user changed (by dragging a thumb), until the change is
    /// recorded.
    /// </summary>
    public static class MouseHelper
    {
        public static readonly DependencyProperty UserActionProperty =
            DependencyProperty.RegisterAttached("UserAction", typeof(bool), typeof(MouseHelper), new PropertyMetadata(false));

        public static bool GetUserAction(DependencyObject element)
        {
            return element != null && (bool)element.GetValue(UserActionProperty);
        }

        public static void SetUserAction(DependencyObject element, bool value)
        {
            element.SetValue(UserActionProperty, value);
        }
    }
}
