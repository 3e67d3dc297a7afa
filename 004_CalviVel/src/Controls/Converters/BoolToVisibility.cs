/*
 * Value converters for WPF bindings turn bools, and in one case strings, into Visibility values
 * and back. Each bool converter treats any input that is not a boxed true, including null or a
 * string "true", as false. Every ConvertBack that handles Visibility maps only Visible to true, so
 * Hidden and Collapsed both count as false.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    /// <summary>
    /// True gives Visible; anything else gives Collapsed, which frees the element's layout space.
    /// </summary>
    public class BoolToVisible : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type test runs first, so null or a non-bool value never reaches the cast and
            // yields Collapsed.
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden, Collapsed and non-Visibility inputs all give false.
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
        #endregion

    }

    /// <summary>
    /// The false case is Hidden, so the element keeps its layout space while invisible.
    /// </summary>
    public class BoolToVisibleHidden : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
        #endregion

    }

    /// <summary>
    /// The mapping is inverted: true collapses the element, and false, null or any non-bool shows
    /// it.
    /// </summary>
    public class BoolReverseToVisible : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Because the whole test is negated, Visible gives false, while Hidden, Collapsed or a
            // non-Visibility value gives true.
            return !(value is Visibility && (Visibility)value == Visibility.Visible);
        }
        #endregion

    }

    /// <summary>
    /// The mapping is the same as BoolToVisible in both directions.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {

        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        } 

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
        #endregion

    }

    /// <summary>
    /// The direction is reversed: Convert is BoolToVisible's ConvertBack and ConvertBack is its
    /// Convert.
    /// </summary>
    public class VisibilityToBoolConverter : IValueConverter
    {
        #region IValueConverter 成员


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

    }

    public class StringNullOrEmptyToVisibilityConverter : IValueConverter
    {
        #region IValueConverter 成员
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-string input such as the int 5 becomes null through "as" and so gives
            // Collapsed, while a string holding only spaces is not empty and gives Visible.
            return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is returned for every input, whatever the Visibility.
            return null;
        }
        #endregion
    }
}
