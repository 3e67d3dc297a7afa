/*
 * Holds an ordered, named list of clips for one group, along with an active clip and a disabled
 * flag, and reports each change through its events. Insert, the removals, Clear, the copies, the
 * Contains checks and both indexers take one lock on the list. Insert and the removals raise
 * CollectionChanged while still holding that lock, so a handler finishes before the next locked
 * call can start. A clip placed in the group is renamed and takes the group's Manager; a clip
 * taken out has its Manager set to null. The active clip is stored apart from the list and is
 * never checked against it.
 */
using InkPad.Protocol.WP.Meta;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace CalviVel.Data
{
    /// <summary>
    /// 分组信息
    /// </summary>
    public class ClipGroup : ICloneable
    {
        object locker = new object();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler DisableChanged;
        public event EventHandler ActiveClipChanged;

        string defaultClipName;

        List<Clip> _innerList = new List<Clip>();

        bool _disabled;

        public ClipGroupMetaData MetaData { get; set; }

        ClipManager _Manager;
        public ClipManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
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
        private string _Name = "新的Clip";
        /// <summary>
        /// 页面名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public ClipGroup()
        {

        }

        public ClipGroup(ClipGroupMetaData metaData)
        {
            // Parses the metadata's Id, so a value that is not a GUID throws before Name and
            // MetaData are set.
            _ID = new Guid(metaData.Id);
            Name = metaData.Name;
            MetaData = metaData;
        }

        public int ActiveClipIndex
        {
            // Gives -1 for an empty group, and also -1 when ActiveClip is null or not in the list,
            // because IndexOf then finds nothing.
            get { return _innerList.Count > 0 ? IndexOf(ActiveClip) : -1; }
        }


        private Clip _ActiveClip;
        public Clip ActiveClip
        {
            get
            {
                return _ActiveClip;
            }
            set
            {
                // ActiveClipChanged is raised only on a real change, so setting the same clip
                // again is silent.
                if (_ActiveClip != value)
                {
                    _ActiveClip = value;
                    if (ActiveClipChanged != null)
                        ActiveClipChanged(this, EventArgs.Empty);
                }
            }
        }

        public int IndexOf(Clip clip)
        {
            return _innerList.IndexOf(clip);
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public void Add(Clip clip)
        {
            this.Insert(this.Count, clip);
        }

        public void Insert(int index, Clip clip)
        {
            lock (locker)
            {
                // The name comes from the count before insertion, not from index. The first clip
                // gets the fixed first name, and with three clips present the new one becomes
                // clip3, wherever it is placed.
                defaultClipName = (this.Count == 0) ? string.Format("新clip") : string.Format("clip{0}", this.Count);
                clip.Name = defaultClipName;
                _innerList.Insert(index, clip);
                clip.Manager = Manager;
                if (CollectionChanged != null)
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, clip, index));
            }
        }

        public void RemoveAt(int index)
        {
            lock (locker)
            {
                // An index outside the list throws from the list's indexer, before Manager is
                // cleared or the event is raised.
                Clip clip = this._innerList[index];
                clip.Manager = null;
                _innerList.RemoveAt(index);
                if (CollectionChanged != null)
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, clip, index));
            }
        }

        public void Remove(Clip clip)
        {
            lock (locker)
            {
                int index = _innerList.IndexOf(clip);
                // A clip that is not in the group is ignored, with no Manager change and no event.
                if (index != -1)
                {
                    clip.Manager = null;
                    _innerList.RemoveAt(index);
                    if (CollectionChanged != null)
                        CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, clip, index));
                }
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                // Walks a snapshot and removes the clips from the front one at a time. Each clip
                // gets its own Remove event, and every event reports index 0.
                _innerList.ToList().ForEach(c => { int index = _innerList.IndexOf(c); c.Manager = null; _innerList.Remove(c); if (CollectionChanged != null) CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, c, index)); });
            }
        }

        public void CopyTo(Clip[] clips)
        {
            lock (locker)
            {
                // Copies to the array starting at its index 0, so an array shorter than Count
                // throws.
                _innerList.CopyTo(clips);
            }
        }

        public Clip[] ToArray()
        {
            lock (locker)
            {
                return _innerList.ToArray();
            }
        }

        public bool Contains(Clip clip)
        {
            lock (locker)
            {
                return _innerList.Contains(clip);
            }
        }

        public bool Contains(Guid clipID)
        {
            lock (locker)
            {
                return _innerList.Exists(c => c.ID == clipID);
            }
        }

        public bool Contains(string clipID)
        {
            // A string that is not a GUID throws here, before the lock is taken.
            return Contains(new Guid(clipID));
        }

        public bool ContainsName(string clipName)
        {
            lock (locker)
            {
                return _innerList.Exists(c => c.Name == clipName);
            }
        }

        /// <summary>
        /// Raises CollectionChanged for the given clips without touching the list or taking the
        /// lock.
        /// </summary>
        internal void OnClipCollecionChanged(NotifyCollectionChangedAction action, Clip[] clips, int index)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action, clips, index));
            }
        }

        /// <summary>
        /// 是否禁用当前ClipGroup
        /// </summary>
        public bool Disabled
        {
            get
            {
                return _disabled;
            }
            set
            {
                if (_disabled != value)
                {
                    _disabled = value;

                    if (DisableChanged != null)
                        DisableChanged(this, EventArgs.Empty);
                }
            }
        }

        public Clip this[int index]
        {
            get
            {
                lock (locker)
                {
                    // An out-of-range index gives null rather than throwing, unlike RemoveAt.
                    if (index >= 0 && index < Count)
                        return _innerList[index];

                    return null;
                }
            }
        }

        public Clip this[Guid id]
        {
            get
            {
                lock (locker)
                {
                    // Gives null when no clip has that ID; with duplicate IDs, the first one in
                    // list order is returned.
                    return _innerList.Find(c => c.ID.Equals(id));
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public object Clone()
        {
            // Shallow copy, so the clone shares the same list and lock. Adding a clip to one group
            // shows in the other, and handlers subscribed at the time of cloning are shared.
            return this.MemberwiseClone();
        }
    }
}
