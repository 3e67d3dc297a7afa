namespace CalviVel.ViewModels.Meeting
{
    /// <summary>
    /// 语音状态枚举
    /// </summary>
    public enum AudioStatus
    {
        /// <summary>
        /// 默认值（未开启）
        /// </summary>
        AudioDefault = 0,

        /// <summary>
        /// 等待连接中...
        /// </summary>
        AudioCalling,

        /// <summary>
        /// 已连接
        /// </summary>
        AudioOn,
    }
}
