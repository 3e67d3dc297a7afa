/*
 * Binding converter whose two directions both ignore their inputs and return null, so any target
 * bound through it receives null whatever the source value.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    public class HostIconImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
