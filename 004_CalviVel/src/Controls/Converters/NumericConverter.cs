/*
 * Binding converter that shows the bound value as its ToString text and ignores the culture
 * argument; ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace CalviVel.Controls.Converters
{
    /// <summary>
    /// 数字转换
    /// </summary>
    public class NumericConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here rather than yielding empty text.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
