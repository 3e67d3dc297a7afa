namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// None (0) is the default and accepts no operation. The four axes follow as values 1 to 4,
    /// then the four diagonals as 5 to 8.
    /// </summary>
    internal enum StrokeDirection
    {
        /// <summary>
        /// 暂时不接受操作
        /// </summary>
        None,

        /// <summary>
        /// 向上。
        /// </summary>
        Up,

        /// <summary>
        /// 向下。
        /// </summary>
        Down,

        /// <summary>
        /// 向左。
        /// </summary>
        Left,

        /// <summary>
        /// 向右。
        /// </summary>
        Right,

        /// <summary>
        /// 左上。
        /// </summary>
        LeftUp,

        /// <summary>
        /// 左下。
        /// </summary>
        LeftDown,

        /// <summary>
        /// 右上。
        /// </summary>
        RightUp,

        /// <summary>
        /// 右下。
        /// </summary>
        RightDown
    }
}
