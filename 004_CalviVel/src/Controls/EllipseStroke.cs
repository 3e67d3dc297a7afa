using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Media;

namespace CalviVel.Controls
{
    /// <summary>
    /// EllipseStroke类最多可以有4个点，
    /// 其中第一个点和第四个点确定椭圆的左上角和右下角点。
    /// </summary>
    public class EllipseStroke : ShapeStroke
    {
        /// <summary>
        /// Points 0 and 3 are the two opposite corners of the ellipse's bounding box. The
        /// constructor keeps no other state.
        /// </summary>
        public EllipseStroke(StylusPointCollection pts, DrawingAttributes da)
            : base(pts, da)
        {

        }

        protected override void DrawCore(DrawingContext drawingContext,
            DrawingAttributes drawingAttributes)
        {
            SolidColorBrush solidColor =
                new SolidColorBrush(this.DrawingAttributes.Color);
            // ScA is the color's alpha on a 0–1 scale, so the brush keeps the stroke's
            // transparency.
            solidColor.Opacity = this.DrawingAttributes.Color.ScA;

            if (this.StylusPoints.Count < 4)
                return;
            // top takes the smaller X and left the smaller Y, so the corners may be given in
            // either drag direction.
            double top = Math.Min(this.StylusPoints[0].X, this.StylusPoints[3].X);
            double left = Math.Min(this.StylusPoints[0].Y, this.StylusPoints[3].Y);
            double height = Math.Abs(this.StylusPoints[0].Y - this.StylusPoints[3].Y);
            double width = Math.Abs(this.StylusPoints[0].X - this.StylusPoints[3].X);
            // Zero width or height draws nothing. Example: (10,20) and (50,40) give center
            // (30,30), radii 20 and 10.
            if(height>0 && width>0)
            {
                drawingContext.DrawEllipse(solidColor, null, new Point(top + width / 2, left + height / 2), width / 2, height / 2);
            }
        }

        public new Geometry GetGeometry(DrawingAttributes drawingAttributes)
        {
            EllipseGeometry ellipseGeometry = new EllipseGeometry();
            // This indexes point 3 without a count check, so the stroke needs at least four
            // points. The radii are half the corners' distances, whichever corner is the upper
            // left, as in DrawCore.
            ellipseGeometry.Center = new Point((StylusPoints[3].X + StylusPoints[0].X) / 2, (StylusPoints[3].Y + StylusPoints[0].Y) / 2);
            ellipseGeometry.RadiusX = Math.Abs(StylusPoints[3].X - StylusPoints[0].X) / 2;
            ellipseGeometry.RadiusY = Math.Abs(StylusPoints[3].Y - StylusPoints[0].Y) / 2;
            return ellipseGeometry;
        }

        //Point参数中p.X和p.Y是相对于屏幕左上角的坐标
        public new bool HitTest(Point p)
        {
            bool flag = false;
            StylusPointCollection stylusPoints = this.StylusPoints;
            // The inclusive hit box uses points 0 and 3 as opposite corners; Rect normalizes their
            // order. Point 1 must also have nonzero X and Y.
            if (new Rect(stylusPoints[0].ToPoint(), stylusPoints[3].ToPoint()).Contains(p) &&
                stylusPoints[1].X != 0 && stylusPoints[1].Y != 0)
            {
                flag = true;
            }

            return flag;
        }

        public override Stroke Clone()
        {
            EllipseStroke stroke = new EllipseStroke(this.StylusPoints.Clone(), this.DrawingAttributes.Clone());
            return stroke;
        }  
    }
}
