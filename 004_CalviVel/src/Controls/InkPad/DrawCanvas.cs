using System.Linq;
using System.Windows;
using System.Windows.Ink;
using CalviVel.Data;
using InkPad.Protocol.WP.Data;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// What the toolbar commands edit: a page's strokes and elements (Clip.DrawCanvas), which the
    /// pad that shows the page (InkViewModel.Canvas.DrawCanvas) shares. Adding what is there or
    /// removing what is not changes nothing, so a command may bring the page in line with an undo
    /// item the page has applied already.
    /// </summary>
    public class DrawCanvas
    {
        private readonly Clip _clip;

        public DrawCanvas(Clip clip)
        {
            _clip = clip;
        }

        /// <summary>
        /// False once the page holds ink again (set by undo and redo).
        /// </summary>
        public static bool EmptyMark { get; set; }

        /// <summary>
        /// The pad that shows the page, or null.
        /// </summary>
        private InkPadCanvas Pad
        {
            get
            {
                ClipManager manager = _clip.Manager;
                return manager != null && manager.ActiveClip == _clip ? manager.RenderContainer : null;
            }
        }

        public double ActualWidth
        {
            get { return Pad == null ? 0 : Pad.ActualWidth; }
        }

        public double ActualHeight
        {
            get { return Pad == null ? 0 : Pad.ActualHeight; }
        }

        /// <summary>
        /// The strokes: adding and removing them is this canvas's Add and Remove.
        /// </summary>
        public DrawCanvas Strokes
        {
            get { return this; }
        }

        public void Add(StrokeCollection strokes)
        {
            StrokeAddedOrRemovedCI.Apply(_clip.Strokes, strokes, new StrokeCollection());
        }

        public void Remove(StrokeCollection strokes)
        {
            StrokeAddedOrRemovedCI.Apply(_clip.Strokes, new StrokeCollection(), strokes);
        }

        public void Add(ElementEx element)
        {
            if (!_clip.Elements.Contains(element))
                _clip.Elements.Add(element);
        }

        public void Remove(ElementEx element)
        {
            _clip.Elements.Remove(element);
        }

        /// <summary>
        /// Removes the strokes and elements that lie within the box from top to bottom and left to
        /// right, as one undo step; the pad tells the other clients.
        /// </summary>
        public void Remove(double bottom, double top, double right, double left)
        {
            Rect box = new Rect(left, top, System.Math.Max(0, right - left), System.Math.Max(0, bottom - top));
            StrokeCollection strokes = new StrokeCollection(_clip.Strokes.Where(s => box.Contains(s.GetBounds())));
            ElementCollection elements = new ElementCollection(_clip.Elements.OfType<ElementEx>()
                .Where(e => box.Contains(new Rect(new Point(e.Matrix.OffsetX, e.Matrix.OffsetY), new Size(e.Width, e.Height)))));
            if (strokes.Count == 0 && elements.Count == 0)
                return;
            StrokeAddedOrRemovedCI.Apply(_clip.Strokes, new StrokeCollection(), strokes);
            ElementAddedOrRemovedCI.Apply(_clip.Elements, new ElementCollection(), elements);
            InkPadCanvas pad = Pad;
            if (pad != null)
                pad.OnRemoved(strokes, elements);
        }

        /// <summary>
        /// Clears the page (its undo list stays) and tells the other clients.
        /// </summary>
        public void RemoveRange()
        {
            _clip.ClearStroke();
            if (_clip.Manager != null)
                _clip.Manager.SendProtocol(new ClearStrokesProtocol { ClipID = _clip.ID });
        }
    }
}
