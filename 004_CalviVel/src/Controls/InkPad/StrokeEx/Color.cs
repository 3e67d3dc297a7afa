using System;
using System.Collections.Generic;
using System.Windows.Ink;

namespace CalviVel.Controls.InkPad.StrokeEx
{
    /// <summary>
    /// The pen palette; each member is named after the WPF colour it draws with (InkPropertyProcessor).
    /// The number is the palette index (InputSource.colorIndex).
    /// </summary>
    public enum Color
    {
        Red = 0,
        Orange = 1,
        Green = 2,
        Cyan = 3,
        Blue = 4,
        Purple = 5,
        Black = 6,
        Yellow = 7,
        White = 8
    }

    /// <summary>
    /// The palette colours by their Chinese names.
    /// </summary>
    public static class GsColors
    {
        public static readonly Dictionary<string, Color> GsColorNames = new Dictionary<string, Color>
        {
            { "红色", Color.Red },
            { "橙色", Color.Orange },
            { "绿色", Color.Green },
            { "青色", Color.Cyan },
            { "蓝色", Color.Blue },
            { "紫色", Color.Purple },
            { "黑色", Color.Black },
            { "黄色", Color.Yellow },
            { "白色", Color.White },
        };
    }

    public static class StrokeExtensions
    {
        /// <summary>
        /// The key of a stroke's id in its property data (the one Extensions.GetStrokeID reads).
        /// </summary>
        private static readonly Guid StrokeIdKey = Guid.Parse("5721F8C9-DD27-4B05-995E-CE2598720745");

        /// <summary>
        /// The stroke's id; a stroke that has none gets a new one here, so it keeps the same id
        /// from then on.
        /// </summary>
        public static Guid GetOID(this Stroke stroke)
        {
            if (!stroke.ContainsPropertyData(StrokeIdKey))
                stroke.AddPropertyData(StrokeIdKey, Guid.NewGuid());
            return (Guid)stroke.GetPropertyData(StrokeIdKey);
        }

        /// <summary>
        /// Gives the stroke the id it has elsewhere (a stroke another client sent, or one read back
        /// from a board file).
        /// </summary>
        public static void SetOID(this Stroke stroke, Guid id)
        {
            stroke.AddPropertyData(StrokeIdKey, id);
        }
    }
}
