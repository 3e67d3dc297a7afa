/*
 * Rotates a designer item on an InkPadCanvas around its render-transform origin while the thumb is
 * dragged. DragStarted finds the frame, element and pad, records the center and the vector from it
 * to the mouse, and reads the starting angle. DragDelta turns the mouse's angular travel into
 * degrees added to that start. StretchableElement content turns through RotateContent and other
 * elements through a RotateTransform. DragCompleted records one history action with the pad's
 * status when the element's user-action flag is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using CalviVel.Controls.InkPad;

namespace CalviVel.Controls
{
    public class RotateThumb : Thumb
    {
        #region Fields

        private double initialAngle;
        private RotateTransform rotateTransform;
        private Vector startVector;
        private Point centerPoint;

        private ContentControl designerItem;
        private InkPadCanvas canvas;

        private Matrix oldMatrix = new Matrix();
        #endregion

        #region Ctor

        public RotateThumb()
        {
            DragStarted += new DragStartedEventHandler(RotateThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(RotateThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(RotateThumb_DragCompleted);
        }

        #endregion



        #region Methods
         private void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            DesignerItemDecorator decorator;
            Thumb t = e.OriginalSource as Thumb;
            if (t != null)
                decorator = t.TemplatedParent as DesignerItemDecorator;
            else
                decorator = e.OriginalSource as DesignerItemDecorator;
            if (decorator != null)
            {
                decorator.ShowDecorator();
                designerItem = decorator.Tag as ContentControl;
                
            }
            if (designerItem != null && LogicalTreeHelper.GetParent(designerItem) as InkPadCanvas != null)
            {
                canvas = LogicalTreeHelper.GetParent(designerItem) as InkPadCanvas;
            
                // The center is the render-transform origin scaled by the item's Width and Height,
                // so both must be set. With origin 0.5,0.5 and a 200 x 100 item, the point is
                // (100, 50) in item space before it is translated into pad coordinates.
                if (canvas != null)
                {
                    //获取图形节点的中点坐标
                    centerPoint = designerItem.TranslatePoint(
                        new Point(designerItem.Width * designerItem.RenderTransformOrigin.X,
                                  designerItem.Height * designerItem.RenderTransformOrigin.Y),
                                  canvas);
                    
                    Point startPoint = Mouse.GetPosition(canvas);
                  
                    //获取中点到canvas的矢量
                    startVector = Point.Subtract(startPoint, centerPoint);
                  

                    StretchableElement se = designerItem.Content as StretchableElement;
                  
                    if (se != null)
                    {
                        // Without a stored matrix no start angle is read here, and DragDelta
                        // returns early for the same element, so no rotation happens.
                        if (se.oldMatrix == null)
                        {
                            return;
                        }

                        oldMatrix = se.oldMatrix.Clone();
                        // The start angle comes from the stored matrix in degrees: a 90-degree
                        // rotation has M11 0 and M12 1, and Atan2(1, 0) is π/2, which is 90
                        // degrees.
                        initialAngle = Math.Atan2(se.oldMatrix.M12, se.oldMatrix.M11) * (180 / Math.PI);

                    }
                    else
                    {
                        rotateTransform = designerItem.RenderTransform as RotateTransform;
                        if (rotateTransform != null)
                        {
                            initialAngle = rotateTransform.Angle;
                        }
                        else
                        {                 
                            // A RenderTransform that is not a RotateTransform is replaced by a
                            // zero rotation, so the drag starts from 0 degrees.
                            designerItem.RenderTransform = new RotateTransform(0);
                            RotateTransform r = designerItem.RenderTransform as RotateTransform;
                            if (r.Angle == -0)
                            {
                                initialAngle =0;
                            }
                          
                        }
                    }

                }
            }
         }



        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (designerItem != null && canvas != null)
            {
                Point currentPoint = Mouse.GetPosition(canvas);
                Vector deltaVector = Point.Subtract(currentPoint, centerPoint);

                // Signed angle between the start and current vectors, from Atan2 of their cross
                // and dot products, in the range -π to π. Start (1,0) and current (0,1) give cross
                // 1 and dot 0, so π/2, and 90 degrees is added to the start angle. Measuring from
                // the fixed start vector makes each delta absolute, not cumulative.
                double angle = Math.Atan2(Vector.CrossProduct(startVector, deltaVector), Vector.Multiply(startVector, deltaVector));

                StretchableElement se = designerItem.Content as StretchableElement;
                if (se != null)
                {
                    if (se.oldMatrix == null)
                    {
                        return;
                    }

                    se.RotateContent(angle * 180 / Math.PI + initialAngle);

                }
                else
                {
                    rotateTransform = designerItem.RenderTransform as RotateTransform;
                    if (rotateTransform != null)
                    {
                        rotateTransform.Angle = angle * 180 / Math.PI + initialAngle;
                    }
                    else
                    {
                        // An element whose transform is no longer a RotateTransform gets a fresh
                        // one at the full angle.
                        designerItem.RenderTransform = new RotateTransform(angle * 180 / Math.PI + initialAngle);
                       
                    }

                }
            }
        }

        private void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // History is recorded only when the element's user-action flag is set, and the flag is
            // reset afterward.
            if (MouseHelper.GetUserAction(designerItem))
            {
                canvas.Action(new Ink.Action.HistoryModel()
                {
                    CanvasStatus = canvas.canvasStatus,
                    Type = Ink.Action.ActionType.RotateThumbDragCompleted
                });
                MouseHelper.SetUserAction(designerItem, false);
            }

        }
        #endregion
    }
}
