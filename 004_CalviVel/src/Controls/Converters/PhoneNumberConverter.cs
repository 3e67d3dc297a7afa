/*
 * Binding converter that shows a phone number through CalviVelHelper.FormatPhoneNO, and turns
 * edited text back into a string with every space removed.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CalviVel.Controls.Converters
{
    public class PhoneNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            var pno = value.ToString();
            return CalviVel.Data.CalviVelHelper.FormatPhoneNO(pno);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Trim, then Replace: " 12 34 56 " comes back as "123456", and null stays null.
            return value == null ? null : value.ToString().Trim().Replace(" ", "");
        }
    }
}
