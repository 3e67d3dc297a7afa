/*
 * Serializable notices made of plain values: the whole meeting state with its participant list, a
 * page's full contents, confirmation that a page has synced, and the stored URL of an uploaded
 * image element. They hold data only.
 */
using System;
using System.Collections.Generic;
using InkPad.Protocol.WP.Common;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP.Notify
{
    /// <summary>
    /// 会议状态（服务器到客户端），由 MeetingSessionManager.Update 保存。
    /// </summary>
    [Serializable]
    public class UpdateMeetingStatusProtocol : ProtocolBase
    {
        public string MeetingID { get; set; }
        public string MeetingSysId { get; set; }
        public string MeetingTheme { get; set; }
        public string MirivanRoomID { get; set; }
        public bool IsLocked { get; set; }
        public bool IsHostRole { get; set; }
        /// <summary>
        /// Guid.Empty when unset, because Guid is a value type.
        /// </summary>
        public Guid ActiveClipID { get; set; }
        public bool IsPermissionOpened { get; set; }
        public string ScreenShareSessionID { get; set; }
        /// <summary>
        /// May be null, since nothing sets a default list.
        /// </summary>
        public List<SessionData> Sessions { get; set; }
    }

    /// <summary>
    /// 页面内容（笔迹、元素、背景、变换）。
    /// </summary>
    [Serializable]
    public class ResponseClipDataProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        /// <summary>
        /// Its own Id repeats ClipID, and nothing here checks that the two agree.
        /// </summary>
        public ClipData ClipData { get; set; }
    }

    /// <summary>
    /// 页面已同步。
    /// </summary>
    [Serializable]
    public class ClipSyncedProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
    }

    /// <summary>
    /// 图片元素上传后的地址；FolderName 为存放的目录。
    /// </summary>
    [Serializable]
    public class UpdateImageElementUrlProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        /// <summary>
        /// Names the element within the page given by ClipID.
        /// </summary>
        public Guid ElementID { get; set; }
        public string Url { get; set; }
        public string FolderName { get; set; }
    }
}
