namespace CalviVel.ViewModels.Video
{
    /// <summary>
    /// 视频窗体状态枚举
    /// </summary>
    public enum WindowVideoState
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,

        /// <summary>
        /// 小窗
        /// </summary>
        Small = 1,

        /// <summary>
        /// 极小窗-迷你窗
        /// </summary>
        Mini = 2
    }
}
