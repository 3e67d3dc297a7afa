/*
 * Binding converter that picks a vertical margin from an int: null or 0 gives 2 at top and bottom,
 * and any other number gives only 2 at the bottom.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace CalviVel.Controls.Converters
{
    public class ToolBarPenMarginConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return new Thickness { Top = 2, Bottom = 2 };
            // Unboxing needs an exact int, so a boxed long or double throws here.
            var t_val = (int)value;
            if (t_val == 0)
                return new Thickness { Top = 2, Bottom = 2 };
            else
                return new Thickness { Bottom = 2 };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
