/*
 * Turns a bound DeviceType into an icon for WPF display: Convert picks one of four resource
 * bitmaps by device kind, and GetImageIcon makes the bitmap's white pixels transparent, encodes it
 * as PNG in memory and loads that into a BitmapImage. Conversion runs one way only.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    using InkPad.Protocol;

    using Logger = CalviVel.Utility.GlobalLogger;

    public class DeviceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing assumes the bound value is a DeviceType: another type throws
            // InvalidCastException and null throws NullReferenceException.
            DeviceType device = (DeviceType)value;
            switch (device)
            {
                case DeviceType.Phone:
                    return GetImageIcon(Properties.Resources.Device_Phone);

                case DeviceType.Pad:
                    return GetImageIcon(Properties.Resources.Device_Pad);

                case DeviceType.PC:
                    return GetImageIcon(Properties.Resources.Device_PC);

                default:
                    return GetImageIcon(Properties.Resources.Device_Unkonwn);
            }
        }
        /// <summary>
        /// MakeTransparent changes the passed bitmap itself. Any failure in the steps below is
        /// logged and gives null instead of an image.
        /// </summary>
        public static BitmapImage GetImageIcon(Bitmap bitmap)
        {
            BitmapImage bitmapImage = new BitmapImage();
            try
            {
                Bitmap bmp = bitmap;
                bmp.MakeTransparent(System.Drawing.Color.White);

                var ms = new MemoryStream();
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end, so it is rewound for EndInit to decode from
                // the first byte.
                ms.Position = 0;

                bitmapImage.BeginInit();
                bitmapImage.UriSource = null;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch(Exception ex)
            {
                Logger.LogMessagePivot(ex.Message + " " + ex.StackTrace);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
