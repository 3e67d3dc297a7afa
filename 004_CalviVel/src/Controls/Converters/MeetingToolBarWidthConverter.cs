/*
 * Binding converter that ignores its input and always yields the same width; ConvertBack returns
 * null.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CalviVel.Controls.Converters
{
    public class MeetingToolBarWidthConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // (9 + 3) * 13 + 4 * 3 = 156 + 12 = 168, boxed as a double.
            return (double)((9 + 3) * 13 + 4 * 3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
