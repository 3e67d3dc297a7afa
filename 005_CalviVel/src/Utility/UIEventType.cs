namespace CalviVel.Utility
{
    /// <summary>
    /// UI通知事件类型
    /// </summary>
    public enum UIEventType
    {
        /// <summary>
        /// 登录
        /// </summary>
        Login,
        /// <summary>
        /// 注销
        /// </summary>
        Logout,
        /// <summary>
        /// 切换当前用户
        /// </summary>
        ShiftUser,
        /// <summary>
        /// 脱机模式
        /// </summary>
        PenMode,
        /// <summary>
        /// 切换笔模式
        /// </summary>
        ChangePenMode,
        /// <summary>
        /// 点状擦除模式
        /// </summary>
        PointEraserMode,
        /// <summary>
        /// 当前剪切板管理器改变
        /// </summary>
        ActiveClipManagerChanged,
        /// <summary>
        /// 新画布
        /// </summary>
        NewClip,
        /// <summary>
        /// 向前翻页
        /// </summary>
        PreviousClip,
        /// <summary>
        /// 向后翻页
        /// </summary>
        NextClip,
        /// <summary>
        /// 清空画布
        /// </summary>
        ClearAllClip,
        /// <summary>
        /// 更新缩略图视图
        /// </summary>
        RefreshThumbnail,
        /// <summary>
        /// 隐藏缩略图视图
        /// </summary>
        HideThumbnail,
        /// <summary>
        /// 隐藏工具栏
        /// </summary>
        HideThumbnailMiniToolBar,
        /// <summary>
        /// 隐藏套索
        /// </summary>
        HideLasso,
        /// <summary>
        /// 显示工具栏
        /// </summary>
        ShowToolBar,
        /// <summary>
        /// 显示下级工具栏
        /// </summary>
        PopupMiniToolBar,
        /// <summary>
        /// 重置窗口
        /// </summary>
        ShellWindowStatusChanged,
        /// <summary>
        /// 重置视图中心
        /// </summary>
        DocumentViewReset,
        /// <summary>
        /// 加入会议
        /// </summary>
        JoinMeeting,
        /// <summary>
        /// 讲课模块加入会议
        /// </summary>
        JoinMeetingEx,
        /// <summary>
        /// 退出会议
        /// </summary>
        ExitMeeting,
        /// <summary>
        /// 匿名登录点击申请按钮后提示
        /// </summary>
        IsShowMeetingTips,
        /// <summary>
        /// 加入会议前验证账户
        /// </summary>
        JoinMeetingCheckLogin,
        /// <summary>
        /// 请求跳转下一步操作
        /// </summary>
        NavigateTo,
        /// <summary>
        /// 通知删除文档
        /// </summary>
        RemoveClip,
        /// <summary>
        /// 通知会议数据更新
        /// </summary>
        MeetingDataUpdated,
        /// <summary>
        /// 请求重新选择管理员
        /// </summary>
        ReSelectHost,
        /// <summary>
        /// 通知宽度改变
        /// </summary>
        ToolboxResize,
        /// <summary>
        /// 通知视频禁音
        /// </summary>
        Mute,
        /// <summary>
        /// 通知切换管理员
        /// </summary>
        SwitchHost,
        /// <summary>
        /// 请求切换语音开关
        /// </summary>
        SwitchAudio,
        /// <summary>
        /// 请求切换视频开关
        /// </summary>
        SwitchVideo,
        /// <summary>
        /// 请求锁定语音
        /// </summary>
        LockMeeting,
        /// <summary>
        /// 连接视频服务器
        /// </summary>
        ConnectVideoServer,
        /// <summary>
        /// 语音已连接
        /// </summary>
        AudioConnected,
        /// <summary>
        /// 开启影音
        /// </summary>
        OpenAudioService,
        /// <summary>
        /// 挂起话音
        /// </summary>
        HungUpAudio,
        /// <summary>
        /// Members have no explicit values, so each one takes its position: Login is 0, OpenFile
        /// 38, SaveFile 39, ImportMergeFile 40. Inserting a member anywhere above shifts every
        /// later value. That matters wherever a value is stored or compared as a number.
        /// </summary>
        OpenFile,
        SaveFile,
        ImportMergeFile,
        /// <summary>
        /// 扫码分享
        /// </summary>
        QRShare,
        /// <summary>
        /// 扫码分享失败
        /// </summary>
        QRShareFailed,
        /// <summary>
        /// 放大二维码
        /// </summary>
        ZoomQRCode,
        /// <summary>
        /// 背景色已改变
        /// </summary>
        ClipBackgroundChanged,
        /// <summary>
        /// 远程背景色已改变
        /// </summary>
        RemoteClipBackgroundChanged,
        /// <summary>
        /// 开始屏幕截图。入参：void Action< bool>
        /// </summary>
        BeginScreenCaptured,
        /// <summary>
        /// 屏幕已截图。入参：void Action< BitmapSource>
        /// </summary>
        ScreenCaptured,
        /// <summary>
        /// 应用服务重启
        /// </summary>
        ReBoot,
        /// <summary>
        /// 网络状态
        /// </summary>
        NetMonitor,
        /// <summary>
        /// 显示创建会议界面
        /// </summary>
        ShowCreateMeetingView,
        /// <summary>
        /// 显示加入会议界面
        /// </summary>
        ShowJoinMeetingView,
        /// <summary>
        /// 显示视频界面
        /// </summary>
        ShowVideoView,
        /// <summary>
        /// 显示单机视频界面
        /// </summary>
        ShowSingleVideo,
        /// <summary>
        /// 退出视频界面
        /// </summary>
        ExitVideo,
        /// <summary>
        /// 退出视频界面
        /// </summary>
        ExitVideoWithOutInfo,
        /// <summary>
        /// MiniMemberChange is 56, between ExitVideoWithOutInfo (55) and ExitAppWithOutTips (57).
        /// </summary>
        MiniMemberChange,
        /// <summary>
        /// 退出白板不提示
        /// </summary>
        ExitAppWithOutTips,
        UpdateUserName,
        /// <summary>
        /// 隐藏套索方法
        /// </summary>
        IsHideLasso,
        /// <summary>
        /// From DataInputChange (60) onward no member has a description. The meaning of each comes
        /// only from the code that raises or handles it.
        /// </summary>
        DataInputChange,
        ClearInputData,
        StartMiniWindow,
        MainWindowsSize,
        InitRemoteManager,
        HideCreateMeetingView,
        HideJoinMeetingView,
        ShowCanvasPercent,
        ShowTileThumbnailVisible,
        HideTileThumbnailVisible,
        CheckSelectThumbnail,
        ShowMoveCanvas,
        RecorverCanvasPercent,
        ShowNavigation,
        ShowNavigationChangeData,
        HideUndoRedo,
        SNLogin,
        HideMainWindow,
        ShowMainWindow,
        UpdateWindowState,
        ShowMiniWindow,
        /// <summary>
        /// StartScreenShare is 81 and StopScreenShare is 82.
        /// </summary>
        StartScreenShare,
        StopScreenShare,
        UpdateStream,
        /// <summary>
        /// DefaultWindowState, SmallWindowState, ScreenShareState and MiniWindowState are 84 to 87.
        /// These values do not line up with WindowVideoState (0 to 2), so map between the two by
        /// name rather than by arithmetic.
        /// </summary>
        DefaultWindowState,
        SmallWindowState,
        ScreenShareState,
        MiniWindowState,
        ChangeLayout,
        /// <summary>
        /// LockLayout is at 89. The members after it were appended, which leaves all earlier values
        /// unchanged.
        /// </summary>
        LockLayout,
        /// <summary>
        /// 开始动画
        /// </summary>
        BeginAnimation,
        /// <summary>
        /// 圈选
        /// </summary>
        CircleSelect,
        /// <summary>
        /// 客户端关闭
        /// </summary>
        ClientShutdown,
        /// <summary>
        /// 主持人身份
        /// </summary>
        IsHost,
        /// <summary>
        /// 画布锁定状态改变
        /// </summary>
        IsLockCanvasChanged,
        /// <summary>
        /// 登录状态改变
        /// </summary>
        LogStateChange,
        /// <summary>
        /// 笔粗细
        /// </summary>
        PenThickness,
        /// <summary>
        /// 停止合并
        /// </summary>
        StopMergeClicked,
        /// <summary>
        /// 缩略图更新完成
        /// </summary>
        UpdateTileImageEnd,
    }
}
