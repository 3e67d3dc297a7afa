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
            // Every TextBlock measures as 0 here, so layout that divides by this width must guard
            // against zero.
            return default(double);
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
            // The width is 0 for any string, font or size, including an empty string.
            return default(double);
        }
    }
}
