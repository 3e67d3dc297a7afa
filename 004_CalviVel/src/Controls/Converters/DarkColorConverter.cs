/*
 * Binding converter that derives a shaded brush from the bound one. A SolidColorBrush becomes a
 * top-to-bottom LinearGradientBrush, and a RadialGradientBrush becomes a copy with each stop's
 * channels halved. Any other value, null included, passes through unchanged, and ConvertBack
 * returns null.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
namespace CalviVel.Controls.Converters
{
    /// <summary>
    /// 边框颜色Convert
    /// </summary>
    public class DarkColorConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var solid = value as SolidColorBrush;
            if (solid != null)
            {
                // Points (0.5,0) to (0.5,1) run the gradient vertically, from the original color
                // at the top to the bottom stop computed with intensity 0.5.
                return GetSolidColorBrushMouseOnBrush(solid, new System.Windows.Point(0.5, 0), new System.Windows.Point(0.5, 1));
            }
            var radial = value as RadialGradientBrush;
            if (radial != null)
            {
                // Clones first because the helper darkens the stops in place; the clone is also an
                // unfrozen copy when the bound brush is frozen.
                return GetRadialGradientBrushMouseOnBrush(radial.Clone());
            }
            return value;
        }

        /// <summary>
        /// Divides R, G and B by intensity and truncates to byte while keeping alpha: intensity 2
        /// turns (200, 100, 51) into (100, 50, 25), and intensity 1 leaves the color as is.
        /// </summary>
        private Color GetDarkerColor(Color color, double intensity)
        {
            return Color.FromArgb(color.A,
               (byte)(color.R / intensity),
               (byte)(color.G / intensity),
               (byte)(color.B / intensity));
        }

        private Brush GetSolidColorBrushMouseOnBrush(SolidColorBrush brush, System.Windows.Point startPoint, System.Windows.Point endPoint, double beginIntensity = 1.0, double endIntensity = 0.5)
        {
            var retBrush = new LinearGradientBrush();
            retBrush.StartPoint = startPoint;
            retBrush.EndPoint = endPoint;
            retBrush.GradientStops.Add(new GradientStop(GetDarkerColor(brush.Color, beginIntensity), 0));
            retBrush.GradientStops.Add(new GradientStop(GetDarkerColor(brush.Color, endIntensity), 1));
            return retBrush;
        }

        private Brush GetRadialGradientBrushMouseOnBrush(RadialGradientBrush brush)
        {
            var retBrush = new RadialGradientBrush();
            retBrush.Center = brush.Center;
            retBrush.GradientStops = brush.GradientStops;
            retBrush.RadiusX = brush.RadiusX;
            retBrush.RadiusY = brush.RadiusY;
            retBrush.GradientOrigin = brush.GradientOrigin;
            foreach (var item in retBrush.GradientStops)
            {
                item.Color = this.GetDarkerColor(item.Color, 2);
            }
            return retBrush;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
