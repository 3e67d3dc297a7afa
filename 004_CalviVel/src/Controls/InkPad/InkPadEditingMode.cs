namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// None is 0, the value of an unset field. Values follow declaration order, so inserting a
    /// member shifts every member after it.
    /// </summary>
    public enum InkPadEditingMode
    {
        /// <summary>
        ///  什么模式都不是。
        /// </summary>
        None,

        /// <summary>
        ///  墨迹书写模式。
        /// </summary>
        Ink,

        /// <summary>
        /// 手势输入模式，只接受手势输入。
        /// </summary>
        GestureOnly,

        /// <summary>
        /// 墨迹+手势输入模式，两者都可以。
        /// </summary>
        InkAndGesture,

        /// <summary>
        /// 选择模式，选择墨迹。
        /// </summary>
        Select,

        /// <summary>
        /// 点擦除模式。
        /// </summary>
        EraseByPoint,

        /// <summary>
        /// 笔划擦除模式
        /// </summary>
        EraseByStroke,

        /// <summary>
        /// Shape recognizing mode.
        /// Imply that ink and shape can write at the same time.
        /// </summary>
        Shape,

        /// <summary>
        /// 拖动模式。
        /// </summary>
        Drag,

        EraseByRect,
        /// <summary>
        ///  截墨迹模式。
        /// </summary>
        Lasso,
        /// <summary>
        /// 截图截取相关
        /// </summary>
        ClipImageSelect,
        /// <summary>
        /// Zoom is last, with value 12. Members appended after it keep existing numbers.
        /// </summary>
        Zoom
    }
}
