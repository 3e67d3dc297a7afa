/*
 * Serializable messages that name a target page by ClipID, or a group by GroupID, and carry the
 * change: added items and removed IDs, a matrix, a background value, a group's id and name, or raw
 * XML text. They hold data only, and nothing here applies them.
 */
using System;
using System.Collections.Generic;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP.Data
{
    // 页面数据的增删改，双向（NewClipGroupProtocol 为服务器到客户端）。
    // 坐标按发送方画布尺寸，接收方按 InitializeProtocol 的尺寸换算。

    [Serializable]
    public class AddOrRemoveStrokeProtocol : ProtocolBase
    {
        /// <summary>
        /// Added carries full stroke data while Removed carries only IDs, so one message can add
        /// and delete on the same page. Either list may be null, since nothing sets a default.
        /// </summary>
        public Guid ClipID { get; set; }
        public List<StrokeData> Added { get; set; }
        public List<Guid> Removed { get; set; }
    }

    [Serializable]
    public class AddOrRemoveElementProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public List<ElementData> Added { get; set; }
        public List<Guid> Removed { get; set; }
    }

    /// <summary>
    /// 在 Index 处插入页面；Background 为 BackgroundType 的值。
    /// </summary>
    [Serializable]
    public class NewClipProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public int Index { get; set; }
        public int Background { get; set; }
    }

    [Serializable]
    public class TransformStrokeProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public List<Guid> StrokeIDs { get; set; }
        /// <summary>
        /// One matrix for every listed stroke. TransformElementProtocol instead carries both the
        /// new and the old matrix of a single element.
        /// </summary>
        public MatrixData Matrix { get; set; }
    }

    [Serializable]
    public class TransformElementProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public Guid ElementID { get; set; }
        public MatrixData NewMatrix { get; set; }
        public MatrixData OldMatrix { get; set; }
    }

    [Serializable]
    public class ClearStrokesProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
    }

    [Serializable]
    public class NewClipGroupProtocol : ProtocolBase
    {
        /// <summary>
        /// Holds only an id string and a name, not page contents.
        /// </summary>
        public ClipGroupMetaData ClipGroup { get; set; }
    }

    [Serializable]
    public class DeleteClipProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
    }

    [Serializable]
    public class ClearClipsProtocol : ProtocolBase
    {
        public Guid GroupID { get; set; }
    }

    [Serializable]
    public class TransformClipProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public MatrixData Matrix { get; set; }
    }

    /// <summary>
    /// Background 为 BackgroundType 的值。
    /// </summary>
    [Serializable]
    public class ChangeClipBackgroundProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public int Background { get; set; }
    }

    /// <summary>
    /// 一个 XML 文档（页面内容项或 ClipMetaData.GetMetaData()）；XmlDocument 不可序列化，传其 OuterXml。
    /// </summary>
    [Serializable]
    public class XmlDataProtocol : ProtocolBase
    {
        public string Xml { get; set; }
    }
}
