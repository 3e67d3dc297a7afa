/*
 * Screen and text measurements for layout: a DPI scale factor read from the desktop's graphics
 * context, and text width and height left to GetTextDisplayWidthHelper.
 */
namespace VBoard.Util
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Media;
    using CalviVel.Utility;

    public static class Tools
    {
        /// <summary>The screen's DPI over 96 (1.5 at 144 DPI).</summary>
        public static float GetDpiFactor()
        {
            // IntPtr.Zero gives the whole screen's graphics; the using releases it once DpiX is
            // read.
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / 96f;
            }
        }

        public static double GetTextDisplayWidth(string text, Typeface typeface, double fontSize)
        {
            // The typeface is split into its parts for the helper.
            return GetTextDisplayWidthHelper.GetTextDisplayWidth(text, typeface.FontFamily, typeface.Style, typeface.Weight, typeface.Stretch, fontSize);
        }

        public static double GetTextDisplayHeight(TextBlock textBlock)
        {
            return GetTextDisplayWidthHelper.GetTextDisplayHeight(textBlock);
        }
    }
}
