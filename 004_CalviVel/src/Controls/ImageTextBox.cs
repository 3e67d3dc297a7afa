namespace CalviVel.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// The text box of the login and profile forms: it tells its form when it gains or loses the
    /// focus (FoucsChange) and which keys are pressed in it (KeyDownEvent).
    /// </summary>
    public class ImageTextBox : TextBox
    {
        public event RoutedEventHandler FoucsChange;

        public new event KeyEventHandler KeyDownEvent;

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            this.FoucsChange?.Invoke(this, e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            this.FoucsChange?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            this.KeyDownEvent?.Invoke(this, e);
        }
    }

    /// <summary>Finding an element's first visual child of a type.</summary>
    public static class VisualChildFinder
    {
        /// <summary>The first descendant of type T (depth first), or null.</summary>
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? child.FindChild<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
