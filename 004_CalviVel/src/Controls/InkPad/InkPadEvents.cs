/*
 * Declares the delegates and event-argument types that report page edits: a stroke or element
 * added or removed, strokes moved or resized, and the page's render transform about to change or
 * already changed. Each argument type takes its values in its constructor and exposes them through
 * private setters, so a handler cannot alter what later handlers of the same event see.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using CalviVel.Data;
using CalviVel.Utility;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// Raised once per stroke; IsAdding tells add from remove, so one handler covers both.
    /// </summary>
    public delegate void StrokeAddingOrRemovingEventHandler(object sender, StrokeAddingOrRemovingEventArgs e);

    public delegate void StrokeMovingOrResizingEventHandler(object sender, StrokeMovingOrResizingEventArgs e);

    public delegate void ElementAddingOrRemovingEventHandler(object sender, ElementAddingOrRemovingEventArgs e);

    public delegate void ElementTransformingEventHandler(object sender, ElementTransformEventArgs e);

    /// <summary>
    /// The changed transform arrives wrapped in ValueEventArgs&lt;Matrix&gt;, while the changing
    /// one uses its own argument type.
    /// </summary>
    public delegate void RenderTransformChangedEventHandler(object sender, ValueEventArgs<Matrix> e);

    public delegate void RenderTransformChangingEventHandler(object sender, RenderTransformChangingEventArgs e);

    /// <summary>
    /// One stroke added to (IsAdding) or removed from a page.
    /// </summary>
    public class StrokeAddingOrRemovingEventArgs : EventArgs
    {
        public StrokeAddingOrRemovingEventArgs(bool isAdding, Stroke stroke)
        {
            IsAdding = isAdding;
            Stroke = stroke;
        }

        public bool IsAdding { get; private set; }

        public Stroke Stroke { get; private set; }
    }

    /// <summary>
    /// Strokes moved or resized from the bounds OldRect to NewRect.
    /// </summary>
    public class StrokeMovingOrResizingEventArgs : EventArgs
    {
        /// <summary>
        /// The new bounds come before the old; both are Rect, so a call site that swaps them still
        /// compiles.
        /// </summary>
        public StrokeMovingOrResizingEventArgs(StrokeCollection strokes, Rect newRect, Rect oldRect)
        {
            Strokes = strokes;
            NewRect = newRect;
            OldRect = oldRect;
        }

        public StrokeCollection Strokes { get; private set; }

        public Rect NewRect { get; private set; }

        public Rect OldRect { get; private set; }
    }

    /// <summary>
    /// One element added to (IsAdding) or removed from a page.
    /// </summary>
    public class ElementAddingOrRemovingEventArgs : EventArgs
    {
        public ElementAddingOrRemovingEventArgs(bool isAdding, ElementEx element)
        {
            IsAdding = isAdding;
            Element = element;
        }

        public bool IsAdding { get; private set; }

        public ElementEx Element { get; private set; }
    }

    /// <summary>
    /// The page's render transform is about to become Matrix.
    /// </summary>
    public class RenderTransformChangingEventArgs : EventArgs
    {
        public RenderTransformChangingEventArgs(Matrix matrix)
        {
            Matrix = matrix;
        }

        /// <summary>
        /// Matrix is a struct, so a handler gets a copy; changing it does not change the transform
        /// being applied.
        /// </summary>
        public Matrix Matrix { get; private set; }
    }
}
