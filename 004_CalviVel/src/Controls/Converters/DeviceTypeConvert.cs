using System;
using System.Windows.Data;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    /// <summary>
    /// This file declares into the same CalviVel.Controls.Converters namespace as the converters in
    /// CalviVel.Controls. A type name used in both assemblies would be ambiguous to code that
    /// references both.
    /// </summary>
    public class DeviceTypeConvert : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The same job as the video views' DeviceConverter: the device's icon.
            return new CalviVel.Views.Video.DeviceConverter().Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion

    }

    /// <summary>
    /// Declaring object to object gives design tools no type information, so the types a binding
    /// passes are not checked.
    /// </summary>
    [ValueConversion(typeof(object), typeof(object))]
    public class DPIConverter : IValueConverter
    {

        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Has no access modifier, so it is internal. XAML can use it only from inside this assembly.
    /// </summary>
    class VolumnConvert : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion

    }
}
