/*
 * An ink stroke drawn as a triangle from its first four points: point 0 starts the figure and
 * points 1 to 3 follow it. Highlighter strokes draw three 2-unit lines, 0 to 1, 1 to 2 and 2 to 3.
 * Other strokes fill a closed StreamGeometry with no outline. GetGeometry builds the same path as
 * a PathGeometry and returns an empty geometry when there are fewer than four points, whereas
 * DrawCore and HitTest index the points without checking the count. Clone copies the points and
 * attributes into a new TriangleStroke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Media;

namespace CalviVel.Controls
{
    public class TriangleStroke : ShapeStroke
    {
        public TriangleStroke(StylusPointCollection pts, DrawingAttributes da)
            : base(pts, da)
        {

        }

        protected override void DrawCore(DrawingContext drawingContext, 
            DrawingAttributes drawingAttributes)
        {
            SolidColorBrush solidColor =
                new SolidColorBrush(this.DrawingAttributes.Color);
            solidColor.Opacity = this.DrawingAttributes.Color.ScA;
            // No line is drawn from point 3 back to point 0, so the outline looks closed only when
            // those two points coincide.
            if(this.DrawingAttributes.IsHighlighter)
            {
                Pen pen = new Pen(solidColor, 2);
                drawingContext.DrawLine(pen, this.StylusPoints[0].ToPoint(), this.StylusPoints[1].ToPoint());
                drawingContext.DrawLine(pen, this.StylusPoints[1].ToPoint(), this.StylusPoints[2].ToPoint());
                drawingContext.DrawLine(pen, this.StylusPoints[2].ToPoint(), this.StylusPoints[3].ToPoint());
            }
            else
            {
                // 绘制主图形
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    // 定位到起点
                    ctx.BeginFigure(this.StylusPoints[0].ToPoint(), true, true);
                    // 绘制完整个三角形
                    ctx.PolyLineTo(new List<Point>
                { this.StylusPoints[1].ToPoint(),
                  this.StylusPoints[2].ToPoint(),
                  this.StylusPoints[3].ToPoint()}, true, true);
                }
                // 实心画刷
                drawingContext.DrawGeometry(solidColor, null, geometry);
            }

        }

        //内部方法，p参数的X和Y是针对画布左上角的坐标
        public new bool HitTest(Point p)
        {
            bool flag = false;
            StylusPointCollection stylusPoints = this.StylusPoints;
            // The hit test uses the box spanned by points 0 and 3, not the triangle's area; Rect
            // normalizes their order.
            if (new Rect(stylusPoints[0].ToPoint(), stylusPoints[3].ToPoint()).Contains(p))
            {
                flag = true;
            }

            return flag;
        }

        public override Stroke Clone()
        {
            // The copy has its own points and attributes, so changes to one stroke do not reach
            // the other.
            TriangleStroke stroke = new TriangleStroke(this.StylusPoints.Clone(), this.DrawingAttributes.Clone());
            return stroke;
        }

        public new Geometry GetGeometry(DrawingAttributes drawingAttributes)
        {
            PathGeometry geometry = new PathGeometry();
            // With fewer than four points an empty PathGeometry comes back, which has no figures.
            if (this.StylusPoints.Count < 4)
            {
                return geometry;
            }
            // The figure keeps PathFigure's defaults: it is filled but not closed. A pen would
            // therefore skip the edge from point 3 back to point 0, though the enclosed area still
            // counts as filled.
            PathFigure figure = new PathFigure();
            Point startPoint = this.StylusPoints[0].ToPoint();
            figure.StartPoint = startPoint;
            List<Point> points = new List<Point>();
            points.Add(this.StylusPoints[1].ToPoint());
            points.Add(this.StylusPoints[2].ToPoint());
            points.Add(this.StylusPoints[3].ToPoint());
            PolyLineSegment item = new PolyLineSegment(points, true);
            figure.Segments.Add(item);
            geometry.Figures.Add(figure);
            return geometry;
        }
    }
}
