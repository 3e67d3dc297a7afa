/*
 * Supplies shared WPF brushes as static properties, each built once by Frozen when the class
 * initializes, so every caller gets the same brush instance.
 */
namespace CalviVel.Resource
{
    using System.Windows.Media;

    public static class UIColor
    {
        public static Brush RatingStarStyleIsOnColor { get; } = Frozen(Color.FromRgb(0xd9, 0xdc, 0xa7));

        public static Brush RatingStarStyleNotOnColor { get; } = Frozen(Colors.LightGray);

        /// <summary>A confirm button while it is pressed.</summary>
        public static Brush BootConfirmBTPress { get; } = Frozen(Color.FromRgb(0x1e, 0x6f, 0xc8));

        /// <summary>
        /// Freezing makes the brush unmodifiable and usable from any thread.
        /// </summary>
        private static Brush Frozen(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
