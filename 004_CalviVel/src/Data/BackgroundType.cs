namespace CalviVel.Data
{
    /// <summary>
    /// 背景颜色类型
    /// </summary>
    public enum BackgroundType
    {
        /// <summary>
        /// Values run 0 to 6 in declaration order. Reordering changes any value stored as a number.
        /// </summary>
        Dark_SolidColor,

        Light_SolidColor,

        Dark_Grid,
        
        Light_Grid,

        Ginger_SolidColor,

        Blue_Gradient,

        /// <summary>
        /// No background of its own: a new page shows what lies under the pad.
        /// </summary>
        Transparent,
    }
}
