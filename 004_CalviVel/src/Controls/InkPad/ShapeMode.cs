namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// The shape a stroke draws (StrokeData.ShapeMode carries the number); None is handwriting.
    /// </summary>
    public enum ShapeMode
    {
        None,
        PolyLine,
        Rect,
        Triangle,
        Ellipse,
        Star,
        Line
    }
}
