namespace InkPad.InputStrategy
{
    /// <summary>
    /// The pen settings of the other input path (strokes picked by gesture, which do not use the
    /// pad's attributes); the toolbar commands keep it in step with the pad.
    /// </summary>
    public static class InputSource
    {
        public static bool isHighlighter;

        public static int thickness;

        /// <summary>The palette index (CalviVel.Controls.InkPad.StrokeEx.Color).</summary>
        public static int colorIndex;

        /// <summary>0 erases by point.</summary>
        public static int eraserType;
    }
}
