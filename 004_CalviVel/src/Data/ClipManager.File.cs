/*
 * Converts a board between its live pages and the wire records that the board file and the meeting
 * sync share. Save maps each page through ToData, which uses ToStrokeData, the matrix and point
 * converters and ToArgb, then hands the ClipGroupData to BoardFile. Load runs the reverse path
 * through BoardFile.Read, ToClip, ToStroke and ToColor. Move reuses the page conversion to rebuild
 * a moved page on the other clients. The converters are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using CalviVel.Controls;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using Color = System.Windows.Media.Color;
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;

namespace CalviVel.Data
{
    public partial class ClipManager
    {
        /// <summary>
        /// Writes the board: its pages in order, with their backgrounds, transforms, strokes and
        /// elements.
        /// </summary>
        public void Save(Stream stream)
        {
            // An empty Size would otherwise write infinite dimensions, so 0 is written instead;
            // ClipIds and ClipDatas come from the same list, so their orders match.
            BoardFile.Write(stream, new ClipGroupData
            {
                Id = GroupID,
                Width = Size.IsEmpty ? 0 : Size.Width,
                Height = Size.IsEmpty ? 0 : Size.Height,
                ClipIds = _innerList.Select(c => c.ID).ToList(),
                ClipDatas = _innerList.Select(ToData).ToList()
            });
        }

        /// <summary>
        /// Reads a board that Save wrote: its pages take the place of this board's, and the first
        /// becomes the active page. A stream that holds no board throws InvalidDataException and
        /// leaves this board as it was.
        /// </summary>
        public void Load(Stream stream)
        {
            // Reading and converting every page happen before Clear, so a bad stream or a failing
            // conversion throws while the current pages are still in place.
            ClipGroupData board = BoardFile.Read(stream);
            List<Clip> clips = board.ClipDatas.Select(ToClip).ToList();
            // From here on the old pages are gone; the clips are added in file order, so page
            // indexes match the saved order.
            Clear();
            foreach (Clip clip in clips)
                Add(clip);
            GroupID = board.Id;
            // The first loaded page becomes the active one.
            NavigateTo(FirstClip);
        }

        /// <summary>
        /// Only ElementEx elements are written; any other IMathGraphicsElement on the page is left
        /// out of the record.
        /// </summary>
        private static ClipData ToData(Clip clip)
        {
            return new ClipData
            {
                Id = clip.ID,
                Background = (int)clip.Background,
                RenderTransform = ToData(clip.Matrix),
                Strokes = clip.Strokes.Select(ToStrokeData).ToList(),
                Elements = clip.Elements.OfType<ElementEx>().Select(RemoteClipManager.ToElementData).ToList()
            };
        }

        private static Clip ToClip(ClipData data)
        {
            // The saved id is kept, so later stroke and element messages that name this page still
            // find it.
            Clip clip = new Clip { ID = data.Id, IsPrepared = true };
            clip.Background = (BackgroundType)data.Background;
            if (data.RenderTransform != null)
                clip.Matrix = ToMatrix(data.RenderTransform);
            if (data.Strokes != null)
                clip.Strokes.Add(new StrokeCollection(data.Strokes.Select(ToStroke)));
            if (data.Elements != null)
                foreach (ElementData element in data.Elements)
                    clip.Elements.Add(RemoteClipManager.ToElement(element));
            return clip;
        }

        /// <summary>
        /// The six affine fields are copied one for one, so ToMatrix(ToData(m)) gives back m
        /// exactly.
        /// </summary>
        protected static Matrix ToMatrix(MatrixData data)
        {
            return new Matrix(data.M11, data.M12, data.M21, data.M22, data.OffsetX, data.OffsetY);
        }

        protected static MatrixData ToData(Matrix matrix)
        {
            return new MatrixData { M11 = matrix.M11, M12 = matrix.M12, M21 = matrix.M21, M22 = matrix.M22, OffsetX = matrix.OffsetX, OffsetY = matrix.OffsetY };
        }

        /// <summary>
        /// A stroke: its first point in PointFirst, the others in Points; a shape stroke also gives
        /// its kind (ShapeMode) and its box and fill (ShapeTag). The board file and the meeting
        /// sync (RemoteClipManager) use the same forms.
        /// </summary>
        internal static StrokeData ToStrokeData(Stroke stroke)
        {
            // PointFirst reads points[0], so the stroke must have at least one point.
            StylusPointCollection points = stroke.StylusPoints;
            DrawingAttributes attributes = stroke.DrawingAttributes;
            StrokeData data = new StrokeData
            {
                Id = stroke.GetOID(),
                Color = ToArgb(attributes.Color),
                Width = (float)attributes.Width,
                Height = (float)attributes.Height,
                IgnorePressure = attributes.IgnorePressure,
                Shape = attributes.StylusTip == StylusTip.Rectangle,
                PointFirst = ToData(points[0]),
                Points = points.Skip(1).Select(ToData).ToList(),
                ShapeMode = (int)(stroke is LineStroke ? ShapeMode.Line
                    : stroke is RectangleStroke ? ShapeMode.Rect
                    : stroke is EllipseStroke ? ShapeMode.Ellipse
                    : stroke is TriangleStroke ? ShapeMode.Triangle
                    : ShapeMode.None)
            };
            ShapeStroke shape = stroke as ShapeStroke;
            if (shape != null)
            {
                // The shape's box is the bounding box of its points; for points (10,20) and
                // (30,60) it gives Center (20,40), RX 10 and RY 20.
                double left = points.Min(p => p.X), top = points.Min(p => p.Y), right = points.Max(p => p.X), bottom = points.Max(p => p.Y);
                data.ShapeTag = new StrokeData.ShapeData
                {
                    Center = new Point<double>((left + right) / 2, (top + bottom) / 2),
                    RX = (right - left) / 2,
                    RY = (bottom - top) / 2,
                    Fill = ToArgb(shape.FillColor)
                };
            }
            return data;
        }

        internal static Stroke ToStroke(StrokeData data)
        {
            // PointFirst always comes first, followed by the rest in order, which rebuilds the
            // point order that ToStrokeData split up.
            StylusPointCollection points = new StylusPointCollection { ToPoint(data.PointFirst) };
            if (data.Points != null)
                foreach (InkPad.Protocol.WP.Meta.StylusPoint point in data.Points)
                    points.Add(ToPoint(point));
            DrawingAttributes attributes = new DrawingAttributes
            {
                Color = ToColor(data.Color),
                Width = data.Width,
                Height = data.Height,
                IgnorePressure = data.IgnorePressure,
                StylusTip = data.Shape ? StylusTip.Rectangle : StylusTip.Ellipse
            };
            Stroke stroke;
            // ShapeMode chooses the stroke class; an unknown or None value gives a plain Stroke.
            switch ((ShapeMode)data.ShapeMode)
            {
                case ShapeMode.Line:
                    stroke = new LineStroke(points, attributes);
                    break;
                case ShapeMode.Rect:
                    stroke = new RectangleStroke(points, attributes);
                    break;
                case ShapeMode.Ellipse:
                    stroke = new EllipseStroke(points, attributes);
                    break;
                case ShapeMode.Triangle:
                    stroke = new TriangleStroke(points, attributes);
                    break;
                default:
                    stroke = new Stroke(points, attributes);
                    break;
            }
            // When a shape stroke has no ShapeTag, it keeps the FillColor its constructor gave it.
            if (stroke is ShapeStroke && data.ShapeTag != null)
                ((ShapeStroke)stroke).FillColor = ToColor(data.ShapeTag.Fill);
            // The saved id is restored, so later add or remove messages that name the stroke by id
            // can match it.
            stroke.SetOID(data.Id);
            return stroke;
        }

        private static InkPad.Protocol.WP.Meta.StylusPoint ToData(System.Windows.Input.StylusPoint point)
        {
            // X and Y are narrowed to float, so coordinates keep only single precision after a
            // round trip.
            return new InkPad.Protocol.WP.Meta.StylusPoint { X = (float)point.X, Y = (float)point.Y, Force = point.PressureFactor };
        }

        private static System.Windows.Input.StylusPoint ToPoint(InkPad.Protocol.WP.Meta.StylusPoint point)
        {
            // The WPF StylusPoint constructor rejects a pressure factor outside 0 to 1, so Force
            // must stay in that range.
            return new System.Windows.Input.StylusPoint(point.X, point.Y, point.Force);
        }

        /// <summary>
        /// A colour as A&lt;&lt;24 | R&lt;&lt;16 | G&lt;&lt;8 | B.
        /// </summary>
        private static int ToArgb(Color color)
        {
            // For A=255, R=16, G=32, B=48 this gives 0xFF102030. Any alpha of 128 or more sets the
            // sign bit, so the int is negative.
            return color.A << 24 | color.R << 16 | color.G << 8 | color.B;
        }

        private static Color ToColor(int argb)
        {
            // Each byte cast keeps only the low 8 bits, so a negative value from ToArgb still
            // splits back into the same A, R, G and B.
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// Moves a page to index, and tells the other clients: the page leaves its place and comes
        /// back at index with its background and content (DeleteClip, NewClip, its strokes and
        /// elements). False when the page is not on the board or index is out of range.
        /// </summary>
        public bool Move(Clip clip, int index)
        {
            int oldIndex = IndexOf(clip);
            // Any valid index lies in 0 to Count-1, because the page is removed and then inserted
            // into a list of the same length.
            if (oldIndex < 0 || index < 0 || index >= Count)
                return false;
            if (oldIndex == index)
                return true;
            // Removing before inserting makes index the page's final place; for 5 pages, moving
            // the page at 1 to 3 leaves it fourth, and the pages that were at 2 and 3 shift down.
            _innerList.RemoveAt(oldIndex);
            _innerList.Insert(index, clip);
            if (CollectionChanged != null)
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Move, clip, index, oldIndex));

            // The page is rebuilt remotely from its current content; strokes and elements are sent
            // after NewClip so that the page already exists on the other clients when they arrive.
            ClipData data = ToData(clip);
            SendProtocol(new DeleteClipProtocol { ClipID = clip.ID });
            SendProtocol(new NewClipProtocol { ClipID = clip.ID, Index = index, Background = data.Background });
            if (data.Strokes.Count > 0)
                SendProtocol(new AddOrRemoveStrokeProtocol { ClipID = clip.ID, Added = data.Strokes, Removed = new List<Guid>() });
            if (data.Elements.Count > 0)
                SendProtocol(new AddOrRemoveElementProtocol { ClipID = clip.ID, Added = data.Elements, Removed = new List<Guid>() });
            return true;
        }
    }
}
