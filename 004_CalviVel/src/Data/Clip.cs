using InkPad.Common;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Command;
using InkPad.Protocol.WP.Meta;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Xml.Serialization;
using CalviVel.Controls.InkPad;
using CalviVel.Utility;

namespace CalviVel.Data
{
    /// <summary>
    /// A page: strokes, elements, background and transform, plus an undo/redo stack.
    /// _commandStack.Next is the undo head and _commandStack.Prev is the redo head.
    /// </summary>
    public partial class Clip
    {
        #region Field
        private CommandStack _commandStack;
        private Matrix _Matrix;
        public event EventHandler ScaleChanged;
        /// <summary>
        /// 背景改变事件
        /// </summary>
        public event EventHandler BackgroundChanged;
        /// <summary>
        /// 页面准备就绪事件
        /// </summary>
        public event EventHandler Prepared;
        /// <summary>
        /// 数据改变事件
        /// </summary>
        public event EventHandler DataChanged;
        /// <summary>
        /// 页面是否已被保存
        /// </summary>
        private bool _Saved = true;
        /// <summary>
        /// 是否正在移动
        /// </summary>
        internal bool IsMoveing { get; set; }
        internal string OpenBatchNo { get; set; }
        /// <summary>
        /// 页面底图
        /// </summary>
        private BackgroundType _Background;
        public BackgroundType Background
        {
            get { return _Background; }
            set
            {
                // BackgroundChanged is raised only when the value actually differs.
                if (_Background != value)
                {
                    _Background = value;
                    if (BackgroundChanged != null)
                        BackgroundChanged(this, EventArgs.Empty);
                }
            }
        }
        private Guid _ID;
        /// <summary>
        /// 页面ID
        /// </summary>
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        private string _Name;
        /// <summary>
        /// 页面名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private StrokeCollection _Strokes;

        /// <summary>
        /// 当前Page对应的Strokes
        /// </summary>
        public StrokeCollection Strokes
        {
            get { return _Strokes; }
            private set { _Strokes = value; }
        }
        private ElementCollection _Elements;

        /// <summary>
        /// 页面的图元集
        /// </summary>
        internal ElementCollection Elements
        {
            get { return _Elements; }
            private set { _Elements = value; }
        }
        /// <summary>
        /// 画板页面的缩放比
        /// </summary>
        public double ClipScaleValue
        {
            get; set;
        }
        /// <summary>
        /// 笔触宽度
        /// </summary>
        private double thickness;
        public double Thickness
        {
            get { return thickness; }
            set
            {
                if (thickness != value)
                {
                    thickness = value;
                }
            }
        }
        /// <summary>
        /// 画板的变换信息
        /// </summary>
        public Matrix Matrix
        {
            get { return _Matrix; }
            set
            {
                // Any change to the matrix raises ScaleChanged, including a pure translation.
                if (_Matrix != value)
                {
                    _Matrix = value;
                    if (ScaleChanged != null)
                        ScaleChanged(this, EventArgs.Empty);
                }
            }
        }
        #region Undo && Redo
        /// <summary>
        /// 画板是否可执行撤消操作
        /// </summary>
        public bool CanUndo
        {
            // This is null on a new page and after ClearStack.
            get { return _commandStack.Next != null; }
        }

        /// <summary>
        /// 画板是否可执行重做操作
        /// </summary>
        public bool CanRedo
        {
            get { return _commandStack.Prev != null; }
        }

        /// <summary>
        /// 撤消画板执行的最后一个操作
        /// </summary>
        public CommandItem Undo()
        {
            // With nothing to undo, this logs an error and returns null without touching the
            // stack.
            CommandItem item = _commandStack.Next;
            if (item == null)
            {
                LogHelper.Instance.Logger.Error("该ClipID:" + this.ID + "值为NULL,_commandStack.Next属性值:" + this._commandStack.Next);
            }
            else
            {
                // The stack undoes the item: the undo head steps back to the older item, and the
                // undone item becomes the redo head, so redo takes the items back in the reverse
                // order of their undo.
                _commandStack.Undo();
                OnDataChanged();
            }

            return item;
        }

        /// <summary>
        /// 重新执行撤消的Sketch操作
        /// </summary>
        public CommandItem Redo()
        {
            CommandItem item = _commandStack.Prev;
            if (item != null)
            {
                // The stack redoes the item: the redo head steps forward to the newer item, and the
                // redone item becomes the undo head.
                _commandStack.Redo();
                OnDataChanged();
            }
            else
            {
                LogHelper.Instance.Logger.Error("该ClipID:" + this.ID + "值为NULL,_commandStack.Prev属性值:" + this._commandStack.Prev);

            }

            return item;
        }
        #endregion

        /// <summary>
        /// 页面是否已被保存
        /// </summary>
        public bool Saved
        {
            // This starts true. Only the pushing path of Enqueue sets it false, and nothing here
            // sets it back.
            get { return _Saved; }
            set { _Saved = value; }
        }
        #endregion

        #region Ctor
        public Clip()
        {
            _Background = BackgroundType.Transparent;
            _Strokes = new StrokeCollection();
            _Elements = new ElementCollection();
            _commandStack = new CommandStack();
            _Saved = true;
            _ID = Guid.NewGuid();
            thickness = 1;
            Matrix = Matrix.Identity;
        }
        #endregion
        #region Member Method

        /// <summary>
        /// Transforms content in place without recording a command, so it cannot be undone and
        /// leaves Saved unchanged. Passing false leaves each stroke's stylus tip shape
        /// untransformed.
        /// </summary>
        public void Tranform(Matrix matrix)
        {
            foreach (Stroke stroke in Strokes)
            {
                stroke.Transform(matrix, false);
            }
            foreach (CalviVel.Controls.Viewer.IMathGraphicsElement element in Elements)
            {
                element.Tranform(matrix);
            }
            OnDataChanged();
        }
        /// <summary>
        /// Same as Tranform, but strokes are left as they are.
        /// </summary>
        public void ElementTranform(Matrix matrix)
        {
            foreach (CalviVel.Controls.Viewer.IMathGraphicsElement element in Elements)
            {
                element.Tranform(matrix);
            }
            OnDataChanged();
        }

        public void Enqueue(CommandItem item)
        {
            // While IsMoveing is set, a MoveBy on the same clip that follows a MoveBy at the undo
            // head is folded into that head item, so one undo reverts the whole drag. This call
            // clears the flag. An undo head must exist, or reading data.Command throws.
            if (IsMoveing)
            {
                IsMoveing = false;
                CommandItem data = _commandStack.Next;
                if (data.Command is MoveByCommand && item.Command is MoveByCommand && (data.ClipID == item.ClipID))
                {
                    MoveByCommand move1 = data.Command as MoveByCommand;
                    MoveByCommand move2 = item.Command as MoveByCommand;
                    // The head item's delta becomes the sum of both deltas. Only the new delta is
                    // applied to the strokes below.
                    move1.Delta += move2.Delta;
                    item.Command.Redo(_Strokes);
                    // The merged path raises no DataChanged and leaves Saved as it was.
                    return;
                }
            }

            // The command is applied before it is pushed, so the strokes match the new undo head.
            item.Command.Redo(_Strokes);
            _commandStack.Push(item);
            OnDataChanged();

            _Saved = false;
        }
        /// <summary>
        /// Clears content only and keeps the undo stack. ClearStack drops the stack.
        /// </summary>
        internal void ClearStroke()
        {
            _Strokes.Clear();
            _Elements.Clear();
            OnDataChanged();
        }
        internal void ClearStack()
        {
            _commandStack.Next = null;
            _commandStack.Prev = null;
        }

        /// <summary>
        /// 清除堆栈中ID在给定列表中的操作
        /// </summary>
        /// <param name="list">要清除的操作ID列表</param>
        internal void ClearInvalidStack(List<Guid> list)
        {
            // The walk starts at the oldest item and follows Next links, so both the done and the
            // undone items are checked. A matched item is unlinked by joining its neighbours, and
            // a head that was the item moves to the neighbour on its side. The item keeps its own
            // links, so the walk continues from it. A duplicate ID in the list repeats the same
            // relink.
            CommandItem data = _commandStack.Next ?? _commandStack.Prev;
            while (data != null && data.Prev != null)
                data = data.Prev;

            while (data != null)
            {
                foreach (var item in list)
                {
                    System.Diagnostics.Debug.WriteLine(item);
                    System.Diagnostics.Debug.WriteLine(data.Command.ID);
                    System.Diagnostics.Debug.WriteLine(data.Command.ID == item);

                    if (data.Command.ID == item)
                    {
                        if (data.Prev != null)
                            data.Prev.Next = data.Next;
                        if (_commandStack.Next == data)
                            _commandStack.Next = data.Prev;

                        if (data.Next != null)
                            data.Next.Prev = data.Prev;
                        if (_commandStack.Prev == data)
                            _commandStack.Prev = data.Next;
                    }
                }

                data = data.Next;
            }
        }
        #endregion

        #region 本机与主机同步

        private bool _Sync2Local;
        /// <summary>
        /// 接受主机的同步操作（主机==>本机）
        /// </summary>
        public bool Sync2Local
        {
            get { return _Sync2Local; }
            set { _Sync2Local = value; }
        }

        private bool _IsPrepared;
        /// <summary>
        /// 是否已同步过
        /// </summary>
        public bool IsPrepared
        {
            get { return _IsPrepared; }
            set { _IsPrepared = value; }
        }
        private bool _Sync2Host;
        /// <summary>
        /// 允许将本机的操作同步到主机（本机==>主机）
        /// </summary>
        public bool Sync2Host
        {
            get { return _Sync2Host; }
            set { _Sync2Host = value; }
        }

        /// <summary>
        /// The page's content for the server (Host2LocalSynchronizer): while Sync2Host allows it,
        /// one ClipMetaData whose items are an XML document per stroke and per element; else none.
        /// Read on the UI thread, which changes the page.
        /// </summary>
        public Queue<ClipMetaData> NeedSynsClipData()
        {
            System.Windows.Threading.Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
                return dispatcher.Invoke(new Func<Queue<ClipMetaData>>(NeedSynsClipData));

            Queue<ClipMetaData> list = new Queue<ClipMetaData>();
            if (!_Sync2Host)
                return list;
            List<string> items = new List<string>();
            if (_StrokeSerializer == null)
            {
                _StrokeSerializer = new XmlSerializer(typeof(StrokeData));
                _ElementSerializer = new XmlSerializer(typeof(ElementData), new Type[] { typeof(ImageElementData) });
            }
            foreach (Stroke stroke in _Strokes)
                items.Add(ToXml(_StrokeSerializer, RemoteClipManager.ToStrokeData(stroke)));
            foreach (ElementEx element in _Elements.OfType<ElementEx>())
                items.Add(ToXml(_ElementSerializer, RemoteClipManager.ToElementData(element)));
            list.Enqueue(new ClipMetaData(_ID, items));
            return list;
        }

        /// <summary>
        /// Made once (a serializer with extra types is not cached by the framework).
        /// </summary>
        private static XmlSerializer _StrokeSerializer;

        private static XmlSerializer _ElementSerializer;

        private static string ToXml(XmlSerializer serializer, object value)
        {
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The page's content has come (from the host): it is ready to show.
        /// </summary>
        internal void OnPrepared()
        {
            _IsPrepared = true;
            if (Prepared != null)
                Prepared(this, EventArgs.Empty);
        }
        #endregion

        #region 视图模型与命令使用的成员

        /// <summary>
        /// The page's id under the names the view model (Id) and the save command (ClipID) use.
        /// </summary>
        public Guid Id
        {
            get { return _ID; }
        }

        public Guid ClipID
        {
            get { return _ID; }
        }

        /// <summary>
        /// What the commands edit on this page: its strokes and elements, and the pad while it
        /// shows this page.
        /// </summary>
        public DrawCanvas DrawCanvas
        {
            get { return new DrawCanvas(this); }
        }

        /// <summary>
        /// While the page is zoomed out, the offset of its background, so that other clients place
        /// elements alike.
        /// </summary>
        public bool IsZoomIn { get; set; }

        public double ElementMarginX { get; set; }

        public double ElementMarginY { get; set; }

        /// <summary>
        /// The layers and background layers of a lesson page; a whiteboard page has none.
        /// </summary>
        public IList<Layer> Layers { get; } = new List<Layer>();

        public IList<Layer> BGLayers { get; } = new List<Layer>();

        /// <summary>
        /// Whether this user may not edit the page (asked each time); null until LockClip.
        /// </summary>
        public Func<bool> IsLocked { get; private set; }

        /// <summary>
        /// Sets who may not edit the page, then calls locked (when given).
        /// </summary>
        public void LockClip(Func<bool> isLocked, Action locked)
        {
            IsLocked = isLocked;
            if (locked != null)
                locked();
        }
        #endregion

        public ClipManager Manager { get; set; }
        private void OnDataChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
    }
}
