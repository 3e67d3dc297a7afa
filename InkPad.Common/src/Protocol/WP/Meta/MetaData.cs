/*
 * Plain serializable shapes nested from points up to page groups. A ClipGroupData lists page IDs
 * and optionally ClipData. Each ClipData holds StrokeData and ElementData, which in turn hold
 * StylusPoint, Point<T> and MatrixData values. ClipMetaData is the one class with behaviour: it
 * copies a page's XML content strings at construction, hands out copies of them, and describes
 * itself as a small XML document whose Synced attribute changes once AddClipMetaDataToStatus is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace InkPad.Protocol.WP.Meta
{
    // 笔迹、元素、矩阵、页面的传输形式（WPF 无关）；与 WPF 类型的互转在 CalviVel.Utility.Extensions。

    [Serializable]
    public class Point<T>
    {
        /// <summary>
        /// A public parameterless constructor lets code create an empty point and set X and Y
        /// afterwards.
        /// </summary>
        public Point()
        {
        }

        public Point(T x, T y)
        {
            X = x;
            Y = y;
        }

        public T X { get; set; }
        public T Y { get; set; }
    }

    [Serializable]
    public class StylusPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Force { get; set; }
    }

    [Serializable]
    public class MatrixData
    {
        /// <summary>
        /// The six values of a 2D affine matrix: a point (x, y) maps to (x*M11 + y*M21 + OffsetX,
        /// x*M12 + y*M22 + OffsetY). A new instance has all six at zero, which is not the identity;
        /// M11 = M22 = 1 with OffsetX = 10 moves every point 10 to the right.
        /// </summary>
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }

    [Serializable]
    public struct VectorData
    {
        public VectorData(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public static VectorData operator +(VectorData a, VectorData b)
        {
            // Adds component by component, for example (3, -2) + (1, 5) = (4, 3).
            return new VectorData(a.X + b.X, a.Y + b.Y);
        }
    }

    /// <summary>
    /// 一条笔迹：第一个点在 PointFirst，其余在 Points；Color 为 ARGB；ShapeMode 为 ShapeMode 的值，大于 0 时 ShapeTag 描述形状。
    /// </summary>
    [Serializable]
    public class StrokeData
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Stored as a signed int, so any opaque color, whose alpha is 0xFF, is negative; opaque
        /// red 0xFFFF0000 is -65536.
        /// </summary>
        public int Color { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public bool IgnorePressure { get; set; }
        public bool Shape { get; set; }
        public StylusPoint PointFirst { get; set; }
        /// <summary>
        /// The stroke's point count is Points.Count + 1 when PointFirst is set.
        /// </summary>
        public List<StylusPoint> Points { get; set; }
        public int ShapeMode { get; set; }
        public ShapeData ShapeTag { get; set; }

        [Serializable]
        public class ShapeData
        {
            public Point<double> Center { get; set; }
            public double RX { get; set; }
            public double RY { get; set; }
            /// <summary>ARGB</summary>
            public int Fill { get; set; }
        }
    }

    /// <summary>
    /// 页面上的元素；Type 为元素类型名（如 "ImageElement"）。
    /// </summary>
    [Serializable]
    public class ElementData
    {
        public Guid Id { get; set; }
        public string Type { get; set; }
        public bool IsMask { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public MatrixData Matrix { get; set; }
    }

    /// <summary>
    /// 图片元素：本地图片用 Url，远程图片用 SourceId。
    /// </summary>
    [Serializable]
    public class ImageElementData : ElementData
    {
        public string Url { get; set; }
        public string SourceId { get; set; }
        public bool IsInteligent { get; set; }
        public double Thickness { get; set; }
        public int FramePen { get; set; }
        public bool DynamicFrame { get; set; }
        public int FrameType { get; set; }
    }

    /// <summary>
    /// 一个页面的内容；Background 为 BackgroundType 的值，RenderTransform 为页面的变换。
    /// </summary>
    [Serializable]
    public class ClipData
    {
        public Guid Id { get; set; }
        public int Background { get; set; }
        public MatrixData RenderTransform { get; set; }
        public List<StrokeData> Strokes { get; set; }
        public List<ElementData> Elements { get; set; }
    }

    /// <summary>
    /// 一组页面：Width/Height 为画布尺寸，ClipIds 为页面顺序，ClipDatas 为页面内容（可为空）。
    /// </summary>
    [Serializable]
    public class ClipGroupData
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// Nothing here keeps ClipIds and ClipDatas consistent; each ClipData carries its own Id to
        /// match against this list.
        /// </summary>
        public List<Guid> ClipIds { get; set; }
        public List<ClipData> ClipDatas { get; set; }
    }

    /// <summary>
    /// 分组信息；Id 为 Guid 的字符串形式。
    /// </summary>
    [Serializable]
    public class ClipGroupMetaData
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 一个页面待同步给其他端的内容：每项为一个 XML 文档（页面内容），GetMetaData 为页面的元数据文档，
    /// 在内容项之后发送。AddClipMetaDataToStatus 记下该页已同步。
    /// </summary>
    [Serializable]
    public class ClipMetaData
    {
        /// <summary>
        /// Copied from the caller's sequence at construction, so later changes to that sequence do
        /// not reach it.
        /// </summary>
        private readonly List<string> _ContentData;

        public ClipMetaData(Guid clipID, IEnumerable<string> contentData)
        {
            ClipID = clipID;
            // Enumerates contentData once; a null argument makes the List constructor throw
            // ArgumentNullException.
            _ContentData = new List<string>(contentData);
        }

        public Guid ClipID { get; private set; }

        /// <summary>
        /// Starts false and can only become true; nothing resets it.
        /// </summary>
        public bool Synced { get; private set; }

        public List<string> GetClipContentData()
        {
            // A new list on every call, so callers can change it without affecting this object.
            return new List<string>(_ContentData);
        }

        public void AddClipMetaDataToStatus()
        {
            Synced = true;
        }

        public XmlDocument GetMetaData()
        {
            // Builds a new document on each call. For two content items not yet synced, the root
            // ClipMetaData element gets ClipID set to the guid, Count "2" and Synced "false".
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ClipMetaData");
            root.SetAttribute("ClipID", ClipID.ToString());
            root.SetAttribute("Count", _ContentData.Count.ToString());
            root.SetAttribute("Synced", Synced ? "true" : "false");
            doc.AppendChild(root);
            return doc;
        }
    }
}
