/*
 * Defines the whiteboard protocol's connection-control messages: a heartbeat sent both ways, the
 * initialize handshake whose one type serves as both request and reply, and a close message that
 * says why the link ended.
 */
using System;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP.Control
{
    /// <summary>
    /// 心跳，双向；Time 为发送时间。
    /// </summary>
    [Serializable]
    public class HeartbeatProtocol : ProtocolBase
    {
    }

    /// <summary>
    /// 连接后客户端发送（Identity，ClipGroup 为本机画布尺寸与页面），服务器以同一消息回复：
    /// SessionID 为分配的会话，IsHost 是否主讲，ClipGroup 为白板（Width/Height 为主讲画布尺寸，ClipIds 为页面列表），ActiveClipID 为当前页。
    /// </summary>
    [Serializable]
    public class InitializeProtocol : ProtocolBase
    {
        public string Identity { get; set; }
        public bool IsHost { get; set; }
        public ClipGroupData ClipGroup { get; set; }
        public Guid ActiveClipID { get; set; }
    }

    /// <summary>
    /// Reasons a CloseProtocol can carry; an unset Reason reads as None, the zero value.
    /// </summary>
    public enum CloseReason
    {
        None,
        Normal,
        ServerClosed,
        Timeout,
        Error
    }

    /// <summary>
    /// 关闭连接，双向。
    /// </summary>
    [Serializable]
    public class CloseProtocol : ProtocolBase
    {
        public CloseReason Reason { get; set; }
    }
}
