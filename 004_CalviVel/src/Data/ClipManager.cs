using InkPad.Protocol.WP;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using CalviVel.Utility;
using CalviVel.Controls.InkPad;

namespace CalviVel.Data
{
    /// <summary>
    /// Ordered list of clips plus the one being edited. Unlike ClipGroup, it takes no lock and does
    /// not rename clips.
    /// </summary>
    public partial class ClipManager
    {
        private List<Clip> _innerList = new List<Clip>();
        private int limit = 10;


        /// <summary>
        /// 当前正在编辑的Clip发生变化时触发的事件
        /// </summary>
        public event ActiveClipChangedEventHandler ActiveClipChanged;

        /// <summary>
        /// Clip集合发生变化时产生的事件
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Process-wide instance set by callers; it is null until assigned.
        /// </summary>
        private static ClipManager _current;
        /// <summary>
        /// 当前ClipManager
        /// </summary>
        public static ClipManager Current
        {
            get { return _current; }
            set { _current = value; }
        }

        protected virtual void OnCollecionChanged(NotifyCollectionChangedAction action, Clip[] clips, int index)
        {
            // Add arrays are reversed before raising. With the single-clip arrays that Insert
            // passes, this has no effect.
            if (action == NotifyCollectionChangedAction.Add)
            {
                List<Clip> list = new List<Clip>();
                for (int i = clips.Length - 1; i >= 0; i--)
                {
                    list.Add(clips[i]);
                }
                clips = list.ToArray();
            }

            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action, clips, index));
            }
        }

        protected virtual void OnActiveClipChanged(object sender, Clip newValue, Clip oldValue)
        {
            if (this.ActiveClip == newValue) return;
        }

        public Guid GroupID { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ClipManager()
        {
            // A local board starts with one page, ready at once (no host sends it).
            Clip first = new Clip();
            first.IsPrepared = true;
            Add(first);
            NavigateTo(first);
        }

        /// <summary>
        /// 构造方法（指定大小）
        /// </summary>
        /// <param name="capacity">Clip集合的大小</param>
        public ClipManager(int capacity)
        {
            limit = capacity;
        }

        public Size Size { get; set; }

        /// <summary>
        /// 根据指定的Id返回一个Clip
        /// </summary>
        public Clip this[Guid id]
        {
            get
            {
                return _innerList.Find(c => c.ID == id);
            }
        }

        /// <summary>
        /// 根据指定的index返回一个Clip
        /// </summary>
        public Clip this[int index]
        {
            get
            {
                // An out-of-range index returns null rather than throwing.
                if (index >= 0 && index < this.Count)
                    return _innerList[index];

                return null;
            }
        }

        public Clip FirstClip
        {
            get
            {
                // Returns null on an empty list.
                if (Count == 0) return null;
                return _innerList[0];
            }
        }

        public Clip LastClip
        {
            get
            {
                // Returns null on an empty list.
                if (Count == 0) return null;
                return _innerList[this.Count - 1];
            }
        }


        /// <summary>
        /// 返回给定Clip的索引
        /// </summary>
        public int IndexOf(Clip clip)
        {
            return _innerList.IndexOf(clip);
        }

        /// <summary>
        /// 将集合中从指定索引开始的元素插入给定Clip集合中的元素。
        /// </summary>
        /// <param name="index">索引，从该处开始插入某clip集合中的元素。</param>
        /// <param name="clips">给定Clip集合</param>
        public void InsertRange(int index, IEnumerable<Clip> clips)
        {
            // curindex advances only past a clip that was inserted, so a clip already present
            // leaves no gap: inserting A, an existing B and C at index 2 of a 2-item list puts A
            // at 2 and C at 3.
            int curindex = index;
            foreach (Clip clip in clips)
            {
                if (Insert(curindex, clip))
                    curindex += 1;
            }
        }

        /// <summary>
        /// 在指定的索引处放置一个Clip
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="clip">给定Clip</param>
        public bool Insert(int index, Clip clip)
        {
            // Null throws. A clip already present returns false and raises no event.
            if (clip == null)
                throw new ArgumentNullException();

            if (_innerList.Contains(clip) == false)
            {
                clip.Manager = this;
                _innerList.Insert(index, clip);
                // Add events report the position the clip took.
                OnCollecionChanged(NotifyCollectionChangedAction.Add, new Clip[] { clip }, index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取Clip集合中Clip的数量
        /// </summary>
        public int Count
        {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// 返回是否包含给定的Clip
        /// </summary>
        /// <param name="clip">给定Clip</param>
        public bool Contains(Clip clip)
        {
            return _innerList.Contains(clip);
        }

        /// <summary>
        /// 返回是否包含给定Id的Clip
        /// </summary>
        /// <param name="id">指定Id</param>
        public bool Contains(Guid id)
        {
            return _innerList.Exists(c => c.ID == id);
        }

        /// <summary>
        /// 在Clip集合的末尾添加一个Clip
        /// </summary>
        /// <param name="clip">某个Clip</param>
        /// <returns>返回true</returns>
        public bool Add(Clip clip)
        {
            return Insert(this.Count, clip);
        }

        /// <summary>
        /// 从Clip集合中移除指定clip
        /// </summary>
        public void Remove(Clip clip)
        {
            // Null throws. An absent clip is ignored.
            if (clip == null)
                throw new ArgumentNullException();

            if (_innerList.Contains(clip))
            {
                clip.Manager = null;
                int index = _innerList.IndexOf(clip);
                _innerList.Remove(clip);
                OnCollecionChanged(NotifyCollectionChangedAction.Remove, new Clip[] { clip }, index);
            }
        }

        /// <summary>
        /// The base implementation does nothing.
        /// </summary>
        public virtual void SendProtocol(InkPad.Protocol.WP.ProtocolBase protocol)
        {

        }

        /// <summary>
        /// 切换到给定Clip
        /// </summary>
        /// <param name="clip">给定Clip</param>
        public bool NavigateTo(Clip clip)
        {
            return NavigateTo(clip, false);
        }

        /// <summary>
        /// 切换到给定Clip
        /// </summary>
        /// <param name="clip">给定Clip</param>
        /// <param name="force">是否强制切换</param>
        public bool NavigateTo(Clip clip, bool force)
        {
            // Only a listed page can become the active one. Navigating to the active page does
            // nothing unless forced; forcing runs OnActiveClipChanged again (a remote manager
            // then tells the host once more).
            if (clip == null || !Contains(clip))
                return false;
            if (clip == ActiveClip && !force)
                return true;

            OnActiveClipChanged(this, clip, ActiveClip);
            ActiveClip = clip;
            return true;
        }

        private void updateLayout()
        {
            // Runs on the caller's thread, so Size is the new active clip's when the setter
            // returns. A null active clip gives a size of 0 x 0.
            this.Size = this.ActiveClip == null ? new Size(0, 0) : new Size(this.ActiveClip.Elements.Width, this.ActiveClip.Elements.Height);
        }
        
        /// <summary>
        /// 当前正在编辑的Clip
        /// </summary>
        private Clip _ActiveClip;
        public Clip ActiveClip
        {
            get
            {
                return _ActiveClip;
            }
            private set
            {
                // Only a real change raises ActiveClipChanged, and it is raised before the size
                // refresh starts.
                if (_ActiveClip != value)
                {
                    Clip oldValue = _ActiveClip;
                    _ActiveClip = value;

                    if (oldValue != null)
                        Unwatch(oldValue);
                    if (ActiveClipChanged != null)
                        ActiveClipChanged(this, new ValueChangedEventArgs<Clip>(value, oldValue));
                    if (value != null)
                        Watch(value);

                    updateLayout();
                }
            }
        }

        /// <summary>
        /// 当前Clip的索引
        /// </summary>
        public int ActiveClipIndex
        {
            // Returns -1 when no clip is active or the active clip is not in the list.
            get { return IndexOf(ActiveClip); }
        }

        /// <summary>
        /// 将当前Clip集合转换成数组返回。
        /// </summary>
        /// <returns>Clip集合</returns>
        public Clip[] ToArray()
        {
            return _innerList.ToArray();
        }

        /// <summary>
        /// 清除当前Clip集合的信息，注成重新返回一空的Clip集合。
        /// </summary>
        public void Clear()
        {
            // Removes from a copy because Remove shrinks the list. Each clip loses its Manager,
            // and every event reports index 0.
            _innerList.ToList().ForEach(i => this.Remove(i));
        }

        #region 画板（视图模型使用的成员）

        /// <summary>
        /// The page being edited, under the name the view model uses.
        /// </summary>
        public Clip CurrentClip
        {
            get { return ActiveClip; }
        }

        private InkPadCanvas _RenderContainer;

        /// <summary>
        /// The pad that shows the active page.
        /// </summary>
        public InkPadCanvas RenderContainer
        {
            get { return _RenderContainer; }
            set
            {
                InkPadCanvas oldValue = _RenderContainer;
                _RenderContainer = value;
                OnRenderContainerChanged(oldValue, value);
            }
        }

        /// <summary>
        /// Another pad shows the pages (a remote manager sends that pad's edits).
        /// </summary>
        protected virtual void OnRenderContainerChanged(InkPadCanvas oldValue, InkPadCanvas newValue)
        {
        }

        /// <summary>
        /// The active page's background changed (Clip.BackgroundChanged), or another page became
        /// the active one.
        /// </summary>
        public event EventHandler ActiveClipBackgroundChanged;

        /// <summary>
        /// The active page's transform changed (Clip.ScaleChanged); the value is the page's Matrix.
        /// </summary>
        public event RenderTransformChangedEventHandler RenderTransformChanged;

        /// <summary>
        /// The active page is ready to show: at once for a local page, after the host sent its
        /// content for a remote one (Clip.Prepared).
        /// </summary>
        public event EventHandler ClipPrepared;

        /// <summary>
        /// A page was created here (ClipCreated) or for the other clients' sync (ClipCreatedForSync).
        /// </summary>
        public event EventHandler ClipCreated;

        public event EventHandler ClipCreatedForSync;

        /// <summary>
        /// Edits from elsewhere (the host) for the pad to show; the pad's own edits are its events.
        /// </summary>
        public event StrokeAddingOrRemovingEventHandler StrokesAddingOrRemoving;

        public event StrokeMovingOrResizingEventHandler StrokesMovingOrResizing;

        public event ElementAddingOrRemovingEventHandler ElementAddingOrRemoving;

        public event EventHandler ElementPropertyChanged;

        public event ElementTransformingEventHandler ElementTransforming;

        public event RenderTransformChangingEventHandler RenderTransformChanging;

        /// <summary>
        /// A layer was locked or unlocked (OnLocked).
        /// </summary>
        public event EventHandler Locked;

        /// <summary>
        /// The active layer's pen thickness changed.
        /// </summary>
        public event EventHandler ThicknessChanged;

        /// <summary>
        /// Whether this client holds the board (a local board always does).
        /// </summary>
        public bool IsHost { get; set; }

        /// <summary>
        /// The clip group settings: ink mode, image mode, and whether participants may switch and
        /// move pages (Constant.PermissionAction).
        /// </summary>
        public int SCGInkMode { get; set; }

        public int SCGImageMode { get; set; }

        public int SCGIsAllowSwitch { get; set; }

        public int SCGIsAllowMove { get; set; }

        /// <summary>
        /// Sent with a page inserted without playing its courseware.
        /// </summary>
        public InkPad.Protocol.WP.ProtocolBase InsertClipNotPlayCammand { get; set; }

        public void OnLocked()
        {
            if (Locked != null)
                Locked(this, EventArgs.Empty);
        }

        public void OnClipCreated()
        {
            if (ClipCreated != null)
                ClipCreated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts the pad back to ink.
        /// </summary>
        public void SwitchToInk()
        {
            if (RenderContainer != null)
                RenderContainer.InkingMode = InkCanvasInkingMode.Ink;
        }

        private void Watch(Clip clip)
        {
            clip.BackgroundChanged += OnActiveClipBackgroundChanged;
            clip.ScaleChanged += OnActiveClipScaleChanged;
            clip.Prepared += OnActiveClipPrepared;
            // The page now shown has its own background.
            OnActiveClipBackgroundChanged(clip, EventArgs.Empty);
            if (clip.IsPrepared)
                OnActiveClipPrepared(clip, EventArgs.Empty);
        }

        private void Unwatch(Clip clip)
        {
            clip.BackgroundChanged -= OnActiveClipBackgroundChanged;
            clip.ScaleChanged -= OnActiveClipScaleChanged;
            clip.Prepared -= OnActiveClipPrepared;
        }

        private void OnActiveClipBackgroundChanged(object sender, EventArgs e)
        {
            if (ActiveClipBackgroundChanged != null)
                ActiveClipBackgroundChanged(sender, e);
        }

        private void OnActiveClipScaleChanged(object sender, EventArgs e)
        {
            if (RenderTransformChanged != null)
                RenderTransformChanged(this, new ValueEventArgs<System.Windows.Media.Matrix>(((Clip)sender).Matrix));
        }

        private void OnActiveClipPrepared(object sender, EventArgs e)
        {
            if (ClipPrepared != null)
                ClipPrepared(sender, e);
        }
        #endregion

        #region 他处（主机）的编辑：交给画板显示

        // A remote manager raises these for an edit of the active page; each returns false when
        // nothing shows the page (no handler), and the manager then changes the page itself.

        protected bool OnStrokesAddingOrRemoving(StrokeAddingOrRemovingEventArgs e)
        {
            StrokeAddingOrRemovingEventHandler handler = StrokesAddingOrRemoving;
            if (handler == null)
                return false;
            handler(this, e);
            return true;
        }

        protected bool OnStrokesMovingOrResizing(StrokeMovingOrResizingEventArgs e)
        {
            StrokeMovingOrResizingEventHandler handler = StrokesMovingOrResizing;
            if (handler == null)
                return false;
            handler(this, e);
            return true;
        }

        protected bool OnElementAddingOrRemoving(ElementAddingOrRemovingEventArgs e)
        {
            ElementAddingOrRemovingEventHandler handler = ElementAddingOrRemoving;
            if (handler == null)
                return false;
            handler(this, e);
            return true;
        }

        /// <summary>
        /// The sender is the element (the view model reads it so).
        /// </summary>
        protected bool OnElementTransforming(ElementEx element, ElementTransformEventArgs e)
        {
            ElementTransformingEventHandler handler = ElementTransforming;
            if (handler == null)
                return false;
            handler(element, e);
            return true;
        }

        protected void OnClipCreatedForSync()
        {
            if (ClipCreatedForSync != null)
                ClipCreatedForSync(this, EventArgs.Empty);
        }
        #endregion

    }
}
