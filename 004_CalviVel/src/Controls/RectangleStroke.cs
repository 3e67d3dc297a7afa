/*
 * An ink stroke drawn as an axis-aligned rectangle spanned by points 0 and 2. Highlighter strokes
 * get a thin dashed outline in the stroke color; all other strokes get a solid fill with no
 * outline. GetGeometry needs at least three points before it sets a rectangle, while DrawCore and
 * HitTest index point 2 directly. Clone copies the points and attributes into a new
 * RectangleStroke.
 */
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Media;

namespace CalviVel.Controls
{
    public class RectangleStroke : ShapeStroke
    {
        public RectangleStroke(StylusPointCollection pts, DrawingAttributes da)
            : base(pts, da)
        {
        }

        public DashStyle DashStyle { get; set; }

        protected override void DrawCore(DrawingContext drawingContext,
            DrawingAttributes drawingAttributes)
        {
            SolidColorBrush solidColor =
                new SolidColorBrush(this.DrawingAttributes.Color);
            // Brush opacity multiplies the color's own alpha, so a color with ScA 0.5 renders at
            // an effective opacity of about 0.25.
            solidColor.Opacity = this.DrawingAttributes.Color.ScA;
            if (this.DrawingAttributes.IsHighlighter)
            {
                Pen pen = new Pen(solidColor, 1);
                // Inside this branch IsHighlighter is true, so the outline is always dashed.
                pen.DashStyle = this.DrawingAttributes.IsHighlighter ? DashStyles.Dash : DashStyles.Solid;
                drawingContext.DrawRectangle(null, pen, new Rect(this.StylusPoints[0].ToPoint(), this.StylusPoints[2].ToPoint()));
            }
            else
            {
                // A null pen means the filled rectangle has no border.
                drawingContext.DrawRectangle(solidColor, null, new Rect(this.StylusPoints[0].ToPoint(), this.StylusPoints[2].ToPoint()));
            }
        }

        public new Geometry GetGeometry(DrawingAttributes drawingAttributes)
        {
            RectangleGeometry geometry = new RectangleGeometry();
            int count = this.StylusPoints.Count;

            // With three or fewer... fewer than three points the geometry keeps its default Rect,
            // so callers get a geometry with no rectangle set.
            if (count > 2)
            {
                geometry.Rect = new Rect(this.StylusPoints[0].ToPoint(), this.StylusPoints[2].ToPoint());
            }

            return geometry;
        }

        //内部方法，p参数的X和Y是针对画布左上角的坐标
        public new bool HitTest(Point p)
        {
            bool flag = false;
            StylusPointCollection stylusPoints = this.StylusPoints;
            // The inclusive test uses points 0 and 2 as opposite corners; Rect normalizes their order.
            if (new Rect(stylusPoints[0].ToPoint(), stylusPoints[2].ToPoint()).Contains(p))
            {
                flag = true;
            }

            return flag;
        }
        
        public override Stroke Clone()
        {
            // The clone gets copies of the points and attributes, so editing it does not change
            // this stroke.
            return new RectangleStroke(this.StylusPoints.Clone(), this.DrawingAttributes.Clone());
        }
    }
}
