using System;
using System.Windows.Controls;
using System.Windows;

using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using CalviVel.Data;
using CalviVel.Utility;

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

        public void Reset(InkPadCanvas inkCanvas)
        {
        }

        public virtual void OnStylusDown(InkPadCanvas inkCanvas, System.Windows.Point point)
        {

        }

        public virtual void OnStylusMove(InkPadCanvas inkCanvas, System.Windows.Point point)
        {

        }

        public virtual void OnStylusUp(InkPadCanvas inkCanvas)
        {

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
            return null;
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
            return null;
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
            return null;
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
            return null;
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
        {

        }
        /// <summary>
        /// CommandItem
        /// </summary>
        /// <param name="trigger"></param>
        protected CommandItem(object trigger)
        {
            _trigger = trigger;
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
    /// CommandStack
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

        public CommandStack(int capacity)
        {
        }

        private bool _disableChangeTracking = false;

        #region 构造函数
        #endregion

        #region 成员 - 方法
        public bool CanUndo
        {
            get { return true; }
        }

        public bool CanRedo
        {
            get { return true; }
        }

        public void Undo()
        {

        }

        public void Redo()
        {

        }

        public CommandItem PeekUndo()
        {
            return null;
        }

        public CommandItem PeekRedo()
        {
            return null;
        }

        public void Enqueue(CommandItem item)
        {

        }

        public override string ToString()
        {
            return null;
        }

        public void Clear()
        {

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

        }

        #endregion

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
        }

        public override void Redo()
        {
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

        }

        #endregion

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
        }

        public override void Redo()
        {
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

        }
        #endregion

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
        }

        public override void Redo()
        {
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
        }

        public override void Redo()
        {
        }
        #endregion

        /// <summary>
        /// Builds the matrix that maps src onto dst. Example: src (10,20,100×50) and dst
        /// (30,40,200×25) give scaleX 2 and scaleY 0.5. Then (10,20) maps to (30,40) and (110,70)
        /// maps to (230,65), dst's bottom-right. Neither rect may be Rect.Empty, whose infinite
        /// coordinates would make the matrix infinite or NaN.
        /// </summary>
        private Matrix GetTransformFromRectToRect(Rect src, Rect dst)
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
