using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalviVel.Utility
{
    /// <summary>
    /// 文字宽度帮助类
    /// </summary>
    internal static class GetTextDisplayWidthHelper
    {
        /// <summary>
        /// 获取文字宽度
        /// </summary>
        /// <param name="tb">文本块</param>
        /// <returns>文字宽度</returns>
        public static double GetTextDisplayWidth(TextBlock tb)
        {
            return GetTextDisplayWidth(tb.Text, tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch, tb.FontSize);
        }

        /// <summary>
        /// 获取文字宽度
        /// </summary>
        /// <param name="str">文本</param>
        /// <param name="fontFamily">字体</param>
        /// <param name="fontStyle">字样</param>
        /// <param name="fontWeight">字体粗细</param>
        /// <param name="fontStretch">字体变形</param>
        /// <param name="FontSize">字体大小</param>
        /// <returns>文字宽度</returns>
        public static double GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double FontSize)
        {
            return CreateFormattedText(str, new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), FontSize).WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// 获取文字高度
        /// </summary>
        /// <param name="tb">文本块</param>
        /// <returns>文字高度</returns>
        public static double GetTextDisplayHeight(TextBlock tb)
        {
            return CreateFormattedText(tb.Text, new Typeface(tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch), tb.FontSize).Height;
        }

        /// <summary>
        /// The text laid out in one line with the font, as WPF would draw it.
        /// </summary>
        private static FormattedText CreateFormattedText(string str, Typeface typeface, double fontSize)
        {
            return new FormattedText(str ?? string.Empty, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeface, fontSize, Brushes.Black);
        }
    }
}
