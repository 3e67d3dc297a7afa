/*
 * Binding converter that negates a nullable bool in both directions, treating null as false so
 * that it comes back as true; a non-bool value throws at the cast.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CalviVel.Controls.Converters
{
    public class ReseveBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var v = (bool?)value;
            return !(v==true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var v = (bool?)value;
            return !(v == true);
        }
    }
}
