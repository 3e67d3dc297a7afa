/*
 * Binding converter that flips visibility in both directions: Visible becomes Hidden, and Hidden
 * or Collapsed becomes Visible, so a hidden result keeps its layout space.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    public class ReseveVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var v = (Visibility)value;
            if (v == Visibility.Visible)
                return Visibility.Hidden;
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var v = (Visibility)value;
            // So a round trip is not exact: Collapsed converts to Visible, and Visible converts
            // back to Hidden.
            if (v == Visibility.Visible)
                return Visibility.Hidden;
            else
                return Visibility.Visible;
        }
    }
}
