/*
 * An ink stroke drawn as a straight line. DrawCore runs from point 0 to point 1, while GetGeometry
 * and HitTest run from the first point to the last. HitTest projects the point onto that segment
 * and accepts it if it lies within half the stroke width, but never less than 3 units. Clone
 * copies the points and drawing attributes into a new LineStroke.
 */
using System;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows;

namespace CalviVel.Controls
{
    public class LineStroke : ShapeStroke
    {
        public DashStyle DashStyle { get; set; }

        public LineStroke(StylusPointCollection pts, DrawingAttributes da)
            : base(pts, da)
        {
        }

        protected override void DrawCore(DrawingContext drawingContext,
            DrawingAttributes drawingAttributes)
        {
            SolidColorBrush solidColor =
                new SolidColorBrush(this.DrawingAttributes.Color);
            solidColor.Opacity = this.DrawingAttributes.Color.ScA;
            // The pen width comes from the attributes passed in, while the color and the dash
            // choice come from the stroke's own DrawingAttributes.
            Pen penDraw = new Pen(solidColor, drawingAttributes.Width);
            penDraw.DashStyle = this.DrawingAttributes.IsHighlighter ? DashStyles.Dash : DashStyles.Solid;
            // This needs at least two points and uses point 1 even when there are more.
            drawingContext.DrawLine(penDraw, this.StylusPoints[0].ToPoint(), this.StylusPoints[1].ToPoint());

        }

        internal void DrawPathGeomery(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(null,
                new Pen(new SolidColorBrush(this.DrawingAttributes.Color), this.DrawingAttributes.Width),
                GetGeometry(this.DrawingAttributes));
        }

        public new Geometry GetGeometry(DrawingAttributes drawingAttributes)
        {
            int count = this.StylusPoints.Count;
            LineGeometry lineGeometry = null;
            if (count > 0)
            {
                // After the decrement, count is the last index: with two points it goes from 2 to
                // 1, giving a line from point 0 to point 1. With no points the method returns
                // null.
                count--;
                lineGeometry = new LineGeometry(this.StylusPoints[0].ToPoint(), this.StylusPoints[count].ToPoint());
            }
            return lineGeometry;
        }

        //内部方法，p参数的X和Y是针对画布左上角的坐标
        public new bool HitTest(Point p)
        {
            bool flag = false;
            StylusPointCollection stylusPoints = this.StylusPoints;
            // A stroke with fewer than two points never counts as hit.
            if (stylusPoints.Count > 1)
            {
                Point start = stylusPoints[0].ToPoint();
                Vector line = stylusPoints[stylusPoints.Count - 1].ToPoint() - start;
                // The ratio is the projection of p onto the segment, clamped to 0..1; a
                // zero-length segment uses 0, which tests against the start point. For example,
                // with start (0,0), end (10,0) and p (5,4), the dot product is 50 and
                // LengthSquared is 100, so the ratio is 0.5, the nearest point is (5,0) and the
                // distance is 4.
                double ratio = line.LengthSquared > 0 ? Math.Max(0, Math.Min(1, Vector.Multiply(p - start, line) / line.LengthSquared)) : 0;
                // The tolerance is half the width, with a minimum of 3. In the example above,
                // width 2 gives a tolerance of 3, so the point misses; width 10 gives 5, so it
                // hits.
                if ((p - (start + ratio * line)).Length <= Math.Max(this.DrawingAttributes.Width / 2, 3))
                    flag = true;
            }
            return flag;
        }

        public override Stroke Clone()
        {
            LineStroke stroke = new LineStroke(this.StylusPoints.Clone(), this.DrawingAttributes.Clone());
            return stroke;
        }
    }
}
