using System.Windows;

namespace CalviVel.Controls
{
    using System.Windows;

    ///<summary>
    /// Extension class that allows focusing of elements in xaml (eg. when 
    /// creating dialog boxes and we'd like to set initial focus to some textbox)
    ///</summary>
    /// <code><![CDATA[<TextBox Text="{Binding Symbol, UpdateSourceTrigger=PropertyChanged}" 
    /// FocusExtension.IsFocused="True"/>]]></code>
    public static class FocusExtension
    {
        /// <summary>
        /// Only a change to true acts; setting false later removes no pending handler.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool),
            typeof(FocusExtension), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Get the value of IsFocused dependency property
        /// </summary>
        /// <param name="obj">Element from which to read the property value</param>
        /// <returns>Current value of the IsFocused property on the specified DependencyObject</returns>
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        /// <summary>
        /// Set the value of IsFocused dependency property.
        /// </summary>
        /// <param name="obj">Element on which to set the value</param>
        /// <param name="value">Value to set</param>
        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Handles changes to the IsFocused property.
        /// </summary>
        /// <param name="d">DependencyObject to handle the change</param>
        /// <param name="e">Data that represents the changed event</param>
        private static void OnIsFocusedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not FrameworkElements are ignored.
            FrameworkElement element = d as FrameworkElement;
            if (element != null && !element.IsLoaded && e.NewValue != null && (bool)e.NewValue == true)
            {
                RoutedEventHandler loadedHandler = null;

                // Removes itself on the first Loaded, so focus is taken once and not on every
                // reload.
                loadedHandler = (sender, args) =>
                                    {
                                        element.Focus();
                                        element.Loaded -= loadedHandler;
                                    };

                if (element != null)
                {
                    element.Loaded += loadedHandler;
                }
            }
            else if (element != null && element.IsVisible && e.NewValue != null && (bool)e.NewValue == true)
            {
                element.Focus();
            }
            else if (element != null && e.NewValue != null && (bool)e.NewValue == true)
            {
                // Here the element is loaded but hidden, so focus waits for the next
                // IsVisibleChanged.
                DependencyPropertyChangedEventHandler visibleHandler = null;

                visibleHandler = (sender, args) =>
                {
                    element.Focus();
                    element.IsVisibleChanged -= visibleHandler;
                };

                // Each change to true adds another one-shot handler, kept until it fires.
                element.IsVisibleChanged += visibleHandler;
            }
        }
    }
}
