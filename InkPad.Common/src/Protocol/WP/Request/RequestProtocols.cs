/*
 * Serializable messages whose constructors take every field they declare, so a sender fills each
 * one in a single call. They carry page, layer and element IDs together with a matrix, a lock
 * flag, a background value, or a position and size. Classes that declare a constructor have no
 * parameterless one, and binary deserialization still works because it restores fields without
 * calling constructors.
 */
using System;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP.Request
{
    // 画布缩放、图层锁定与工具栏位置的通知，客户端发出（InkViewModel）。

    [Serializable]
    public class ClipScaleResumeProtocol : ProtocolBase
    {
        /// <summary>
        /// 恢复原始比例。
        /// </summary>
        public ClipScaleResumeProtocol(Guid clipID)
        {
            // Leaves Matrix null, which tells these messages apart from ones built with the second
            // overload.
            ClipID = clipID;
        }

        public ClipScaleResumeProtocol(Guid clipID, MatrixData matrix)
        {
            ClipID = clipID;
            Matrix = matrix;
        }

        public Guid ClipID { get; set; }
        public MatrixData Matrix { get; set; }
    }

    [Serializable]
    public class UpdateTBRenderTransform : ProtocolBase
    {
        /// <summary>
        /// Takes a layer but no element ID; UpdateTBPreRenderTransformProtocol adds one.
        /// </summary>
        public UpdateTBRenderTransform(Guid clipID, Guid layerID, MatrixData matrix)
        {
            ClipID = clipID;
            LayerID = layerID;
            Matrix = matrix;
        }

        public Guid ClipID { get; set; }
        public Guid LayerID { get; set; }
        public MatrixData Matrix { get; set; }
    }

    [Serializable]
    public class UpdateTBPreRenderTransformProtocol : ProtocolBase
    {
        public UpdateTBPreRenderTransformProtocol(Guid clipID, Guid layerID, Guid elementID, MatrixData matrix)
        {
            ClipID = clipID;
            LayerID = layerID;
            ElementID = elementID;
            Matrix = matrix;
        }

        public Guid ClipID { get; set; }
        public Guid LayerID { get; set; }
        public Guid ElementID { get; set; }
        public MatrixData Matrix { get; set; }
    }

    [Serializable]
    public class UpdateElementLockProtocol : ProtocolBase
    {
        public UpdateElementLockProtocol(Guid clipID, Guid layerID, Guid elementID, bool isLock)
        {
            ClipID = clipID;
            LayerID = layerID;
            ElementID = elementID;
            IsLock = isLock;
        }

        public Guid ClipID { get; set; }
        public Guid LayerID { get; set; }
        public Guid ElementID { get; set; }
        public bool IsLock { get; set; }
    }

    /// <summary>
    /// Background 为 BackgroundType 的值。
    /// </summary>
    [Serializable]
    public class UpdateTopBackgroundLockProtocol : ProtocolBase
    {
        /// <summary>
        /// Background travels with the lock state, so one message sets both.
        /// </summary>
        public UpdateTopBackgroundLockProtocol(Guid clipID, Guid layerID, bool isLock, int background)
        {
            ClipID = clipID;
            LayerID = layerID;
            IsLock = isLock;
            Background = background;
        }

        public Guid ClipID { get; set; }
        public Guid LayerID { get; set; }
        public bool IsLock { get; set; }
        public int Background { get; set; }
    }

    [Serializable]
    public class UpdateElementSizeLocation : ProtocolBase
    {
        /// <summary>
        /// Location is a Point&lt;double&gt; class and can be null, unlike Width, Height and the
        /// offsets, which are doubles that default to 0.
        /// </summary>
        public UpdateElementSizeLocation(Guid clipID, Guid layerID, Guid elementID, Point<double> location, double width, double height, double offsetX, double offsetY)
        {
            ClipID = clipID;
            LayerID = layerID;
            ElementID = elementID;
            Location = location;
            Width = width;
            Height = height;
            OffsetX = offsetX;
            OffsetY = offsetY;
        }

        public Guid ClipID { get; set; }
        public Guid LayerID { get; set; }
        public Guid ElementID { get; set; }
        public Point<double> Location { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }

    /// <summary>
    /// 白板所有人静音。
    /// </summary>
    [Serializable]
    public class OffAllClipProtocol : ProtocolBase
    {
    }

    /// <summary>
    /// Declares no fields of its own; the type itself is the message, with Seq, SessionID and Time
    /// inherited from ProtocolBase.
    /// </summary>
    [Serializable]
    public class UpdateCoursewareSourcePropertyProtocol : ProtocolBase
    {
    }
}
