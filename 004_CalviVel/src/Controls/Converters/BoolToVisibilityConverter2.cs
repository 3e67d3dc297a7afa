/*
 * Binding converter that maps true to Visible and false to Hidden, so a hidden element keeps its
 * layout space; ConvertBack treats only Visible as true.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    public class BoolToVisibilityConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: a null or non-bool value throws here instead of falling back to a
            // default.
            var bl = (bool)value;
            if (bl)
                return Visibility.Visible;
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = (Visibility)value;
            if (visibility == Visibility.Visible)
                return true;
            else
                return false;
           
        }
    }
}
