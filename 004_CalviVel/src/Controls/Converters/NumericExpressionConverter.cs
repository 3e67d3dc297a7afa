/*
 * Evaluates arithmetic by joining the bound value's text with the converter parameter and
 * computing the result through DataTable.Compute; ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Data;

namespace CalviVel.Controls.Converters
{
    /// <summary>
    /// 数字表达式
    /// </summary>
    public class NumericExpressionConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var exp = parameter.ToString();
            var t1 = value.ToString();
            var dt = new DataTable();
            // Every v is stripped from the parameter first: value 10 with parameter "v*2+1"
            // computes "10*2+1", which gives 21.
            return dt.Compute(string.Format("{0}{1}", t1, exp.Replace("v", "")), "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
