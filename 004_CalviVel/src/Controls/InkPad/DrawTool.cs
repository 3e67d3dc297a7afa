using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using CalviVel.Data;
using CalviVel.Utility;
using InkPad.Protocol.WP.Command;

namespace CalviVel.Controls.InkPad
{
    #region DrawTool

    /// <summary>
    /// Base for the shape tools. The canvas passes itself and the stylus point to the Down/Move/Up
    /// callbacks, and CreateStroke turns the collected points into a ShapeStroke.
    /// </summary>
    public abstract class DrawTool
    {
        #region 成员 - 属性

        private System.Windows.Media.Color _fill;
        /// <summary>
        /// 获取或设置 Fill 的值
        /// </summary>
        public System.Windows.Media.Color Fill
        {
            get { return _fill; }
            set { _fill = value; }
        }

        /// <summary>
        /// DrawingAttributes is a reference type and the setter keeps the instance it is given.
        /// Later edits made through that same instance therefore show up in the tool.
        /// </summary>
        private DrawingAttributes _drawingAttributes;
        /// <summary>
        /// 获取或设置 DrawingAttributes 的值
        /// </summary>
        public System.Windows.Ink.DrawingAttributes DrawingAttributes
        {
            get { return _drawingAttributes; }
            set { _drawingAttributes = value; }
        }

        #endregion

        #region 类 - 构造函数

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawTool"/> class.
        /// </summary>
        protected DrawTool()
        {

        }

        #endregion

        #region 成员 - 事件

        public event EventHandler<ShapeStrokeCreateEventArgs> ShapeStrokeCreated;

        #endregion

        #region 成员 - 方法

        /// <summary>
        /// The points of the drag in progress, from the down point on; null between drags.
        /// </summary>
        private StylusPointCollection _points;

        /// <summary>
        /// Drops the drag in progress; the canvas redraws without its preview.
        /// </summary>
        public void Reset(InkPadCanvas inkCanvas)
        {
            _points = null;
            inkCanvas.InvalidateVisual();
        }

        public virtual void OnStylusDown(InkPadCanvas inkCanvas, System.Windows.Point point)
        {
            _points = new StylusPointCollection();
            _points.Add(new StylusPoint(point.X, point.Y));
        }

        public virtual void OnStylusMove(InkPadCanvas inkCanvas, System.Windows.Point point)
        {
            if (_points == null)
                return;
            _points.Add(new StylusPoint(point.X, point.Y));
            inkCanvas.InvalidateVisual();
        }

        /// <summary>
        /// Ends the drag: a drag that moved makes its shape and raises ShapeStrokeCreated.
        /// </summary>
        public virtual void OnStylusUp(InkPadCanvas inkCanvas)
        {
            ShapeStroke stroke = Preview(inkCanvas);
            Reset(inkCanvas);
            if (stroke != null && ShapeStrokeCreated != null)
                ShapeStrokeCreated(this, new ShapeStrokeCreateEventArgs(stroke));
        }

        /// <summary>
        /// The shape the drag in progress would make, with the tool's attributes (else the
        /// canvas's) and fill; null before the drag has moved.
        /// </summary>
        internal ShapeStroke Preview(InkPadCanvas inkCanvas)
        {
            if (_points == null || _points.Count < 2)
                return null;
            ShapeStroke stroke = CreateStroke(_points, (DrawingAttributes ?? inkCanvas.DefaultDrawingAttributes).Clone());
            if (stroke != null)
                stroke.FillColor = Fill;
            return stroke;
        }

        /// <summary>
        /// Creates a stroke.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <param name="drawingAttributes">The DrawingAttributes.</param>
        public virtual ShapeStroke CreateStroke(System.Windows.Input.StylusPointCollection pts, System.Windows.Ink.DrawingAttributes drawingAttributes)
        {
            return null;
        }

        /// <summary>
        /// The corners of the box the drag spans, from its first point to its last:
        /// left, top, right, bottom.
        /// </summary>
        protected static Rect Box(StylusPointCollection pts)
        {
            return new Rect(pts[0].ToPoint(), pts[pts.Count - 1].ToPoint());
        }

        protected static StylusPointCollection Points(params System.Windows.Point[] points)
        {
            StylusPointCollection result = new StylusPointCollection();
            foreach (System.Windows.Point point in points)
                result.Add(new StylusPoint(point.X, point.Y));
            return result;
        }

        #endregion
    }

    internal class EllipseTool : DrawTool
    {

        #region 公开成员 - 方法

        /// <summary>
        /// Creates a stroke.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <param name="drawingAttributes">The DrawingAttributes.</param>
        public override ShapeStroke CreateStroke(System.Windows.Input.StylusPointCollection pts, System.Windows.Ink.DrawingAttributes drawingAttributes)
        {
            // Points 0 and 3 are the upper-left and lower-right corners of the box.
            Rect box = Box(pts);
            return new EllipseStroke(Points(box.TopLeft, box.TopRight, box.BottomLeft, box.BottomRight), drawingAttributes);
        }
        #endregion

    }

    public class LineTool : DrawTool
    {

        #region 成员 - 属性

        /// <summary>
        /// Starts as DashStyles.Solid, which is a shared frozen instance. Assign a new DashStyle to
        /// change the dashes, because modifying this one would throw.
        /// </summary>
        private System.Windows.Media.DashStyle _dashStyle = System.Windows.Media.DashStyles.Solid;
        /// <summary>
        /// 挂毛设置
        /// </summary>
        public System.Windows.Media.DashStyle DashStyle
        {
            get { return _dashStyle; }
            set
            {
                _dashStyle = value;
            }
        }
        #endregion

        #region 公开成员 - 方法

        /// <summary>
        /// Creates a stroke.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <param name="drawingAttributes">The DrawingAttributes.</param>
        public override ShapeStroke CreateStroke(System.Windows.Input.StylusPointCollection pts, System.Windows.Ink.DrawingAttributes drawingAttributes)
        {
            // From the down point to the last point.
            return new LineStroke(Points(pts[0].ToPoint(), pts[pts.Count - 1].ToPoint()), drawingAttributes) { DashStyle = DashStyle };
        }
        #endregion

    }

    internal class RectangleTool : DrawTool
    {
        /// <summary>
        /// RectangleTool keeps its own dash style, apart from LineTool's, so setting one never
        /// changes the other.
        /// </summary>
        private System.Windows.Media.DashStyle _dashStyle = System.Windows.Media.DashStyles.Solid;
        public System.Windows.Media.DashStyle DashStyle
        {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }
        #region 公开成员 - 方法

        /// <summary>
        /// Creates a stroke.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <param name="drawingAttributes">The DrawingAttributes.</param>
        public override ShapeStroke CreateStroke(System.Windows.Input.StylusPointCollection pts, System.Windows.Ink.DrawingAttributes drawingAttributes)
        {
            // Points 0 and 2 are the upper-left and lower-right corners.
            Rect box = Box(pts);
            return new RectangleStroke(Points(box.TopLeft, box.TopRight, box.BottomRight, box.BottomLeft), drawingAttributes) { DashStyle = DashStyle };
        }
        #endregion

    }

    internal class TriangleTool : DrawTool
    {

        #region 公开成员 - 方法

        /// <summary>
        /// Creates a stroke.
        /// </summary>
        /// <param name="pts">The PTS.</param>
        /// <param name="drawingAttributes">The DrawingAttributes.</param>
        public override ShapeStroke CreateStroke(System.Windows.Input.StylusPointCollection pts, System.Windows.Ink.DrawingAttributes drawingAttributes)
        {
            // A right triangle in the box: upper-left, lower-left, lower-right; point 3 repeats
            // the lower-right corner, so points 0 and 3 span the box.
            Rect box = Box(pts);
            return new TriangleStroke(Points(box.TopLeft, box.BottomLeft, box.BottomRight, box.BottomRight), drawingAttributes);
        }
        #endregion

    }
    #endregion


    #region CommandStack

    /// <summary>
    /// InkPad命令元素
    /// </summary>
    public abstract class CommandItem
    {
        #region 构造函数
        /// <summary>
        /// CommandItem
        /// </summary>
        protected CommandItem()
            : this(null)
        {

        }
        /// <summary>
        /// CommandItem
        /// </summary>
        /// <param name="trigger"></param>
        protected CommandItem(object trigger)
        {
            _trigger = trigger;
            Command = trigger as CommandBase ?? new ItemCommand { ID = Guid.NewGuid() };
        }
        #endregion

        #region 撤销栈中的位置与命令所读的成员
        /// <summary>
        /// The page operation Clip.Enqueue applies to the page's strokes before it pushes the item:
        /// a MoveByCommand trigger moves them. The items below carry a plain one, as their change
        /// is on the page already; its ID names the item (Clip.ClearInvalidStack).
        /// </summary>
        public CommandBase Command { get; private set; }

        /// <summary>
        /// The page the item belongs to.
        /// </summary>
        public Guid ClipID { get; protected set; }

        /// <summary>
        /// The older (Prev) and newer (Next) items of the page's undo list.
        /// </summary>
        public CommandItem Prev { get; set; }

        public CommandItem Next { get; set; }

        /// <summary>
        /// What an undo of the item sends the other clients the opposite of: an add or a delete of
        /// Items[0] (strokes) and Items[2] (elements); neither for a move or transform.
        /// </summary>
        public virtual CommandOperation Operation
        {
            get { return CommandOperation.None; }
        }

        /// <summary>
        /// Always three entries: strokes (StrokeCollection), unused, elements (List&lt;ElementEx&gt;).
        /// </summary>
        public virtual IList<object> Items
        {
            get { return new List<object> { null, null, null }; }
        }

        /// <summary>
        /// Returned by an undo or redo that had nothing to do (NoItem) or failed (FailingItem).
        /// </summary>
        public static readonly CommandItem NoItem = new SentinelItem();

        public static readonly CommandItem FailingItem = new SentinelItem();

        private sealed class SentinelItem : CommandItem
        {
            public override void Undo()
            {
            }

            public override void Redo()
            {
            }
        }

        [Serializable]
        private sealed class ItemCommand : CommandBase
        {
        }
        #endregion

        #region 成员 - 属性
        /// <summary>
        /// Set only by the one-argument constructor. An item built with the parameterless
        /// constructor leaves it null.
        /// </summary>
        protected object _trigger;
        #endregion

        #region 成员 - 方法
        /// <summary>
        /// Undo and Redo are a pair: Redo after Undo should bring the canvas back to the state Undo
        /// left.
        /// </summary>
        public abstract void Undo();

        public abstract void Redo();
        #endregion
    }

    /// <summary>
    /// CommandStack: a page's undo list. The items are linked oldest to newest (CommandItem.Prev
    /// and Next); Next is the undo head (the last item done) and Prev the redo head (the last item
    /// undone). Pushing an item drops the undone ones.
    /// </summary>
    public sealed class CommandStack
    {
        /// <summary>
        /// Undo
        /// </summary>
        internal FSStack<CommandItem> _undoList;

        /// <summary>
        /// Redo
        /// </summary>
        internal FSStack<CommandItem> _redoList;

        /// <summary>
        /// Keeps at most capacity items; pushing one more drops the oldest.
        /// </summary>
        public CommandStack(int capacity)
        {
            _capacity = capacity;
        }

        private readonly int _capacity;

        /// <summary>
        /// True while an item is undone or redone here, so that what it changes is not enqueued.
        /// </summary>
        private bool _disableChangeTracking = false;

        #region 构造函数
        public CommandStack()
            : this(int.MaxValue)
        {
        }
        #endregion

        #region 成员 - 方法
        /// <summary>
        /// The undo head: the last item done, or null.
        /// </summary>
        public CommandItem Next { get; set; }

        /// <summary>
        /// The redo head: the last item undone, or null.
        /// </summary>
        public CommandItem Prev { get; set; }

        public void Push(CommandItem item)
        {
            item.Prev = Next;
            item.Next = null;
            if (Next != null)
                Next.Next = item;
            Next = item;
            Prev = null;

            CommandItem oldest = item;
            for (int i = 1; i < _capacity && oldest.Prev != null; i++)
                oldest = oldest.Prev;
            if (oldest.Prev != null)
            {
                oldest.Prev.Next = null;
                oldest.Prev = null;
            }
        }

        public bool CanUndo
        {
            get { return Next != null; }
        }

        public bool CanRedo
        {
            get { return Prev != null; }
        }

        /// <summary>
        /// Undoes the undo head, which then becomes the redo head.
        /// </summary>
        public void Undo()
        {
            CommandItem item = Next;
            if (item == null)
                return;
            _disableChangeTracking = true;
            try
            {
                item.Undo();
            }
            finally
            {
                _disableChangeTracking = false;
            }
            Next = item.Prev;
            Prev = item;
        }

        /// <summary>
        /// Redoes the redo head, which then becomes the undo head.
        /// </summary>
        public void Redo()
        {
            CommandItem item = Prev;
            if (item == null)
                return;
            _disableChangeTracking = true;
            try
            {
                item.Redo();
            }
            finally
            {
                _disableChangeTracking = false;
            }
            Prev = item.Next;
            Next = item;
        }

        public CommandItem PeekUndo()
        {
            return Next;
        }

        public CommandItem PeekRedo()
        {
            return Prev;
        }

        public void Enqueue(CommandItem item)
        {
            if (!_disableChangeTracking)
                Push(item);
        }

        /// <summary>
        /// The numbers of items to undo and to redo, e.g. "Undo 2, Redo 1".
        /// </summary>
        public override string ToString()
        {
            int undo = 0;
            for (CommandItem item = Next; item != null; item = item.Prev)
                undo++;
            int redo = 0;
            for (CommandItem item = Prev; item != null; item = item.Next)
                redo++;
            return string.Format("Undo {0}, Redo {1}", undo, redo);
        }

        public void Clear()
        {
            Next = null;
            Prev = null;
        }
        #endregion
        #region 内部成员
        #endregion

    }

    /// <summary>
    /// 元素添加或移除
    /// </summary>
    internal class ElementAddedOrRemovedCI : CommandItem
    {
        #region 构造函数

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementAddedOrRemovedCI"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="addedElement">The added element.</param>
        /// <param name="removedElement">The removed element.</param>
        public ElementAddedOrRemovedCI(Clip container, ElementEx addedElement, ElementEx removedElement)
            : this(container, One(addedElement), One(removedElement))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementAddedOrRemovedCI"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="addedElements">The added elements.</param>
        /// <param name="removedElements">The removed elements.</param>
        public ElementAddedOrRemovedCI(Clip container, ElementCollection addedElements, ElementCollection removedElements)
        {
            _container = container;
            ClipID = container.ID;
            Added = addedElements ?? new ElementCollection();
            Removed = removedElements ?? new ElementCollection();
        }

        private static ElementCollection One(ElementEx element)
        {
            ElementCollection elements = new ElementCollection();
            if (element != null)
                elements.Add(element);
            return elements;
        }

        #endregion

        private readonly Clip _container;

        public override CommandOperation Operation
        {
            get { return Removed.Count > 0 ? CommandOperation.Delete : CommandOperation.Add; }
        }

        public override IList<object> Items
        {
            get { return new List<object> { null, null, (Operation == CommandOperation.Delete ? Removed : Added).OfType<ElementEx>().ToList() }; }
        }

        #region 内部成员 - 属性
        /// <summary>
        /// The private setters mean only this class can replace the collections. Callers can still
        /// change the contents through the returned reference.
        /// </summary>
        private ElementCollection _addedElements;
        /// <summary>
        /// 获取 Added 的值
        /// </summary>
        internal ElementCollection Added
        {
            get { return _addedElements; }
            private set { _addedElements = value; }
        }

        private ElementCollection _removedElements;
        /// <summary>
        /// 获取 Removed 的值
        /// </summary>
        internal ElementCollection Removed
        {
            get { return _removedElements; }
            private set { _removedElements = value; }
        }
        #endregion

        #region 重载成员 - 方法

        public override void Undo()
        {
            Apply(_container.Elements, Removed, Added);
        }

        public override void Redo()
        {
            Apply(_container.Elements, Added, Removed);
        }

        /// <summary>
        /// Takes the removed elements off the page and puts the added ones on it (each once).
        /// </summary>
        internal static void Apply(ElementCollection elements, ElementCollection added, ElementCollection removed)
        {
            foreach (var element in removed)
                elements.Remove(element);
            foreach (var element in added)
                if (!elements.Contains(element))
                    elements.Add(element);
        }
        #endregion

    }

    /// <summary>
    /// 元素移动或变形
    /// </summary>
    internal class ElementTransformedCI : CommandItem
    {
        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the <see cref="ElementTransformedCI"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="element">The element.</param>
        /// <param name="newRect">The new rect.</param>
        /// <param name="oldRect">The old rect.</param>
        /// <param name="newMatrix">The new matrix.</param>
        /// <param name="oldMatrix">The old matrix.</param>
        public ElementTransformedCI(Clip container, ElementEx element, Rect newRect, Rect oldRect, Matrix newMatrix, Matrix oldMatrix)
        {
            _container = container;
            ClipID = container.ID;
            Element = element;
            NewRect = newRect;
            OldRect = oldRect;
            NewMatrix = newMatrix;
            OldMatrix = oldMatrix;
        }

        #endregion

        private readonly Clip _container;

        #region 内部成员 - 属性
        private ElementEx _element;
        /// <summary>
        /// 获取或设置 Element 的值
        /// </summary>
        internal ElementEx Element
        {
            get { return _element; }
            set { _element = value; }
        }

        /// <summary>
        /// Rect and Matrix are structs, so the old and new values stored here are copies. Later
        /// changes to the element's bounds or transform do not alter this record.
        /// </summary>
        private Rect _newRect;
        /// <summary>
        /// 获取或设置 NewRect 的值
        /// </summary>
        internal Rect NewRect
        {
            get { return _newRect; }
            set { _newRect = value; }
        }

        private Rect _oldRect;
        /// <summary>
        /// 获取或设置 OldRect 的值
        /// </summary>
        internal Rect OldRect
        {
            get { return _oldRect; }
            set { _oldRect = value; }
        }

        private Matrix _newMatrix;
        /// <summary>
        /// 获取或设置 NewMatrix 的值
        /// </summary>
        internal Matrix NewMatrix
        {
            get { return _newMatrix; }
            set { _newMatrix = value; }
        }

        private Matrix _oldMatrix;
        /// <summary>
        /// 获取或设置 OldMatrix 的值
        /// </summary>
        internal Matrix OldMatrix
        {
            get { return _oldMatrix; }
            set { _oldMatrix = value; }
        }

        #endregion

        #region 重载成员 - 方法
        public override void Undo()
        {
            Apply(OldRect, OldMatrix);
        }

        public override void Redo()
        {
            Apply(NewRect, NewMatrix);
        }

        /// <summary>
        /// Gives the element the size of rect and the matrix; a pad that shows it follows.
        /// </summary>
        private void Apply(Rect rect, Matrix matrix)
        {
            Element.Width = rect.Width;
            Element.Height = rect.Height;
            Element.Matrix = matrix;
            if (_container.Manager != null && _container.Manager.RenderContainer != null)
                _container.Manager.RenderContainer.UpdateElement(Element);
        }
        #endregion
    }

    /// <summary>
    /// 笔迹添加或移除
    /// </summary>
    internal class StrokeAddedOrRemovedCI : CommandItem
    {

        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the <see cref="StrokeAddedOrRemovedCI"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="addedStrokes">The added strokes.</param>
        /// <param name="removedStrokes">The removed strokes.</param>
        public StrokeAddedOrRemovedCI(Clip container, StrokeCollection addedStrokes, StrokeCollection removedStrokes)
        {
            _container = container;
            ClipID = container.ID;
            Added = addedStrokes ?? new StrokeCollection();
            Removed = removedStrokes ?? new StrokeCollection();
        }
        #endregion

        private readonly Clip _container;

        public override CommandOperation Operation
        {
            get { return Removed.Count > 0 ? CommandOperation.Delete : CommandOperation.Add; }
        }

        public override IList<object> Items
        {
            get { return new List<object> { Operation == CommandOperation.Delete ? Removed : Added, null, null }; }
        }

        #region 内部成员 - 属性
        /// <summary>
        /// The setter keeps the StrokeCollection reference it is given. Later edits to that
        /// collection change what this record will add or remove.
        /// </summary>
        private StrokeCollection _addedStrokes;
        /// <summary>
        /// 获取或设置 Added 的值
        /// </summary>
        internal StrokeCollection Added
        {
            get { return _addedStrokes; }
            set { _addedStrokes = value; }
        }
        private StrokeCollection _removedStrokes;
        /// <summary>
        /// 获取或设置 Removed 的值
        /// </summary>
        internal StrokeCollection Removed
        {
            get { return _removedStrokes; }
            set { _removedStrokes = value; }
        }

        #endregion

        #region 重载成员 - 方法
        public override void Undo()
        {
            Apply(_container.Strokes, Removed, Added);
        }

        public override void Redo()
        {
            Apply(_container.Strokes, Added, Removed);
        }

        /// <summary>
        /// Takes the removed strokes off the page and puts the added ones on it (each once).
        /// </summary>
        internal static void Apply(StrokeCollection strokes, StrokeCollection added, StrokeCollection removed)
        {
            foreach (Stroke stroke in removed)
                if (strokes.Contains(stroke))
                    strokes.Remove(stroke);
            foreach (Stroke stroke in added)
                if (!strokes.Contains(stroke))
                    strokes.Add(stroke);
        }
        #endregion
    }

    /// <summary>
    /// 笔迹移动或变形
    /// </summary>
    internal class StrokeMovedOrResizedCI : CommandItem
    {
        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the <see cref="StrokeMovedOrResizedCI"/> class.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <param name="newrect">The new rect.</param>
        /// <param name="oldrect">The old rect.</param>
        public StrokeMovedOrResizedCI(StrokeCollection selection, Rect newrect, Rect oldrect)
        {
            Strokes = selection;
            NewRect = newrect;
            OldRect = oldrect;
        }
        #endregion

        /// <summary>
        /// Holds the reference to the selection, not a copy. Strokes added to or removed from that
        /// collection afterwards are moved with it.
        /// </summary>
        private StrokeCollection _selectionStrokes;

        #region 内部成员 - 属性
        /// <summary>
        /// 获取或设置 Strokes 的值
        /// </summary>
        internal StrokeCollection Strokes
        {
            get { return _selectionStrokes; }
            set { _selectionStrokes = value; }
        }

        /// <summary>
        /// The rects are struct copies, so the stored bounds stay fixed even if the selection's
        /// bounds change later.
        /// </summary>
        private Rect _newRect;
        /// <summary>
        /// 获取或设置 NewRect 的值
        /// </summary>
        internal Rect NewRect
        {
            get { return _newRect; }
            set { _newRect = value; }
        }

        private Rect _oldRect;
        /// <summary>
        /// 获取或设置 OldRect 的值
        /// </summary>
        internal Rect OldRect
        {
            get { return _oldRect; }
            set { _oldRect = value; }
        }

        #endregion

        #region 重载成员 - 方法
        public override void Undo()
        {
            Strokes.Transform(GetTransformFromRectToRect(NewRect, OldRect), false);
        }

        public override void Redo()
        {
            Strokes.Transform(GetTransformFromRectToRect(OldRect, NewRect), false);
        }
        #endregion

        /// <summary>
        /// Builds the matrix that maps src onto dst. Example: src (10,20,100×50) and dst
        /// (30,40,200×25) give scaleX 2 and scaleY 0.5. Then (10,20) maps to (30,40) and (110,70)
        /// maps to (230,65), dst's bottom-right. Neither rect may be Rect.Empty, whose infinite
        /// coordinates would make the matrix infinite or NaN.
        /// </summary>
        internal static Matrix GetTransformFromRectToRect(Rect src, Rect dst)
        {
            Matrix matrix = Matrix.Identity;
            // When a side of src is zero, for example a straight vertical stroke, that axis keeps
            // scale 1 instead of dividing by zero. The stroke then only moves in that axis, and
            // dst's size there is ignored.
            double scaleX = src.Width > 0 ? dst.Width / src.Width : 1;
            double scaleY = src.Height > 0 ? dst.Height / src.Height : 1;
            // Matrix.Translate and Scale append, so the steps apply in the order written. Moving
            // src to the origin first keeps its offset from being scaled. Scaling before this
            // translate would put the result off by (scale − 1) × src position.
            matrix.Translate(-src.X, -src.Y);
            matrix.Scale(scaleX, scaleY);
            matrix.Translate(dst.X, dst.Y);
            return matrix;
        }

    }

    #endregion
}
