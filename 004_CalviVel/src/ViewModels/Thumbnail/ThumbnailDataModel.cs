/*
 * Presents one Clip as an entry for both a thumbnail list and a tile view. The constructor hooks
 * the clip's background, data and prepared events, and each of them calls RefreshImage, so the
 * pictures follow the page until Dispose unhooks them. RefreshImage loads the clip and copies its
 * ClientImageSource into Image. For a live tile it also copies the picture into TileImage and a
 * clone of the page's strokes into the tile canvas. Tile resources are made on demand:
 * SetInkCanvas builds the canvas and sets NeedShow, which lets TileImage load. Clearing them with
 * NeedShow false keeps a tile released until SetInkCanvas runs again.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Data;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Thumbnail
{
    public class ThumbnailDataModel : NotificationObject, IDisposable
    {
        private BitmapSource _Image;
        private BitmapSource _TileImage;
        private bool _IsSelectChecked = false;
        private Visibility _cbVisible;
        private bool _IsTileNagative;
        private Visibility _indexVisible;
        private Size _Size;
        private Size _TileSize;
        private bool _IsTileMode;
        private TileInkCanvas _TileInkCanvas;
        private bool _ThumbVisible;
        /// <summary>
        /// True once SetInkCanvas has built the tile; while false, the TileImage getter and
        /// RefreshImage leave the tile picture empty.
        /// </summary>
        private bool _NeedShow = false;
        private bool _TileIsChecked = false;

        public BitmapSource Image
        {
            get
            {
                // Loads lazily only while the clip's image is not yet loaded; if it already is, a
                // null field is returned as null without a reload.
                if (_Image == null && !ClipImageLoaded)
                {
                    RefreshImage();
                }
                return _Image;
            }
            set
            {
                _Image = value;
            }
        }

        public BitmapSource TileImage
        {
            get
            {
                // A released tile (NeedShow false) returns null here rather than loading its
                // picture again.
                if (_TileImage == null && _NeedShow)
                {
                    RefreshImage();
                }
                return _TileImage;
            }
            set
            {
                _TileImage = value;
            }
        }

        private bool ClipImageLoaded
        {
            get { return Clip.ImageLoaded; }
        }

        public int Index
        {
            // One-based: a clip whose Index is 0 shows as 1.
            get { return Clip.Index + 1; }
        }

        public Clip Clip
        {
            get;
            private set;
        }

        public bool IsChecked
        {
            // Compares the one-based page number with the board's SelectedClipID (the active page's
            // one-based number).
            get { return Index == Clip.Board.SelectedClipID; }
        }

        public bool IsSelectChecked
        {
            get { return _IsSelectChecked; }
            set
            {
                if (_IsSelectChecked != value)
                {
                    _IsSelectChecked = value;
                    OnPropertyChanged(() => IsSelectChecked);
                }
            }
        }

        public Visibility cbVisible
        {
            get { return _cbVisible; }
            set
            {
                if (_cbVisible != value)
                {
                    _cbVisible = value;
                    OnPropertyChanged(() => cbVisible);
                }
            }
        }
        public bool IsTileNagative
        {
            get { return _IsTileNagative; }
            set
            {
                if (_IsTileNagative != value)
                {
                    _IsTileNagative = value;
                    OnPropertyChanged(() => IsTileNagative);
                }
            }
        }

        public Visibility IndexVisible
        {
            get
            {
                return _indexVisible;
            }
            set
            {
                if (_indexVisible != value)
                {
                    _indexVisible = value;
                    OnPropertyChanged(() => IndexVisible);
                }
            }
        }

        public Size Size
        {
            get { return _Size; }
            set
            {
                if (_Size != value)
                {
                    _Size = value;
                    OnPropertyChanged(() => Size);
                }
            }
        }

        public Size TileSize
        {
            get { return _TileSize; }
            set
            {
                if (_TileSize != value)
                {
                    _TileSize = value;
                    OnPropertyChanged(() => TileSize);
                }
            }
        }

        public bool IsTileMode
        {
            get { return _IsTileMode; }
            set
            {
                if (_IsTileMode!=value)
                {
                    _IsTileMode = value;
                    OnPropertyChanged(() => IsTileMode);
                }
            }
        }

        public TileInkCanvas TileInkCanvas
        {
            get
            {
                if (_TileInkCanvas == null)
                {
                    SetInkCanvas();
                }
                return _TileInkCanvas;
            }
            set
            {
                _TileInkCanvas = value;
            }
        }

        public bool ThumbVisible
        {
            get { return _ThumbVisible; }
            set
            {
                if (_ThumbVisible != value)
                {
                    _ThumbVisible = value;
                    OnPropertyChanged(() => ThumbVisible);
                }
            }
        }

        public bool NeedShow
        {
            get { return _NeedShow; }
            set
            {
                if (_NeedShow != value)
                {
                    _NeedShow = value;
                    OnPropertyChanged(() => NeedShow);
                }
            }
        }

        public bool TileIsChecked
        {
            get { return _TileIsChecked; }
            set
            {
                if (_TileIsChecked != value)
                {
                    _TileIsChecked = value;
                    OnPropertyChanged(() => TileIsChecked);
                }
            }
        }

        public System.Windows.Input.ICommand Command
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand DeleteCommand
        {
            get;
            set;
        }

        public System.Windows.Input.ICommand SelectCommand
        {
            get;
            set;
        }

        /// <summary>
        /// The clip's events keep this object reachable from the clip until Dispose removes the
        /// handlers.
        /// </summary>
        public ThumbnailDataModel(Clip clip)
        {
            Clip = clip;
            Clip.BackgroundChanged += OnClipBackgroundChanged;
            Clip.DataChanged += OnClipDataChanged;
            Clip.Prepared += OnClipPrepared;
            cbVisible = Visibility.Collapsed;
            IndexVisible = Visibility.Visible;

            // List thumbnails are 160 by 90; tiles get their own TileSize in SetInkCanvas.
            Size = new Size(160, 90);


            // Uses the same test as IsChecked, but the result is stored once here and nothing else
            // in this class updates it.
            TileIsChecked = Index == Clip.Board.SelectedClipID;
            
           
        }

        private void SetTileNagative()
        {
            IsTileNagative = true;
        }

        private void ClearTileNagative()
        {
            IsTileNagative = false;
        }

        /// <summary>
        /// True only for the active page while this entry is not in tile mode.
        /// </summary>
        private bool IsCheckedInListMode()
        {
            if (IsChecked && !IsTileMode)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works on the thumbnail passed in, not on this one. It drops that thumbnail's pictures
        /// and canvas and clears NeedShow so its getters won't load them again, keeping
        /// IsTileNagative as it was.
        /// </summary>
        private void ReleaseTile(ThumbnailDataModel e)
        {
            var isNeg = e.IsTileNagative;
            e.Image = null;
            e.TileImage = null;
            e.TileInkCanvas = null;

            e.IsTileNagative = isNeg;
            e.NeedShow = false;
        }


        private void OnClipBackgroundChanged(object sender, EventArgs e)
        {
            RefreshImage();
        }

        private void OnClipDataChanged(object sender, EventArgs e)
        {
            RefreshImage();
        }


        private void OnClipPrepared(object sender, EventArgs e)
        {
            RefreshImage();
        }

        /// <summary>
        /// Called by the clip's background, data and prepared events and by the view model; it
        /// refreshes the tile picture only when it already exists or NeedShow is true, and strokes
        /// only when they already exist, so tiles that were released stay released.
        /// </summary>
        internal void RefreshImage()
        {
           
            // A page with no image file, whether empty or whitespace, gets its pictures cleared
            // instead of loaded.
            if (!string.IsNullOrWhiteSpace(Clip.ImageFile))
            {
                Clip.Load(() =>
                {

                    // The fields are written directly and the change is raised by hand, because
                    // the setters raise no notification.
                    _Image = Clip.ClientImageSource;
                    OnPropertyChanged(() => Image);

                    if (_TileImage != null || _NeedShow)
                    {
                        _TileImage = Clip.ClientImageSource;
                        OnPropertyChanged(() => TileImage);
                    }
                    if (_TileInkCanvas != null)
                    {
                        // The clone gives the tile its own stroke collection, so the tile and the
                        // page don't share strokes.
                        this.TileInkCanvas.Strokes = Clip.InkCanvas.Strokes.Clone();
                        this.OnPropertyChanged(() => this.TileInkCanvas);
                    }


                });
            }
            else
            {
                // Image is always cleared and announced here; the tile picture only when it
                // existed, so a released tile stays untouched.
                _Image = null;
                OnPropertyChanged(() => Image);

                if (_TileImage != null)
                {
                    _TileImage = null;
                    OnPropertyChanged(() => TileImage);
                }
                if (_TileInkCanvas != null)
                {
                    // The canvas is kept and only emptied, so it doesn't have to be rebuilt when
                    // an image returns.
                    this.TileInkCanvas.Strokes.Clear();
                    this.OnPropertyChanged(() => this.TileInkCanvas);
                }
            }
        }

        internal void ResetImage()
        {
            // Once cleared, the next read of Image reloads it only while the clip's image is not
            // loaded.
            if (this._Image != null)
            {               
                this._Image = null;
                OnPropertyChanged(() => Image);
            }
        }

        internal bool SetInkCanvas()
        {
            // Calls after the first do nothing; the result is true either way.
            if (this._TileInkCanvas == null)
            {
                this.TileSize = new Size(380, 380);
                _TileInkCanvas = new TileInkCanvas();
                _TileInkCanvas.MinWidth = 380;
                _TileInkCanvas.MinHeight = 380;
                _TileInkCanvas.UseAnimations = false;
                _TileInkCanvas.UseCustomCursor = true;
                _TileInkCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                // Each canvas is named after its clip's ID.
                _TileInkCanvas.Name = "TileInkCanvas_" + this.Clip.ID;
                // Setting NeedShow through the property raises its notification and lets TileImage
                // load from now on.
                NeedShow = true;
            }
            return true;
        }

        /// <summary>
        /// Draws the tile's picture again, when the tile is in the loaded window (NeedShow); true
        /// when it did.
        /// </summary>
        internal bool ResetTileImage()
        {
            if (!_NeedShow)
                return false;
            // Loads afresh even when a tile picture is already present.
            _TileImage = ResetTileImageSource();
            OnPropertyChanged(() => TileImage);
            return true;
        }

        /// <summary>
        /// The page's picture, drawn now.
        /// </summary>
        internal BitmapSource ResetTileImageSource()
        {
            BitmapSource image = null;
            // The result is whatever the callback has stored by the time Load returns; if the
            // callback has not run yet, null is returned.
            Clip.Load(() => image = Clip.ClientImageSource);
            return image;
        }

        /// <summary>
        /// Makes the tile ready for the tile view: its canvas with the page's strokes, and its
        /// picture.
        /// </summary>
        internal void Initialize()
        {
            SetInkCanvas();
            // SetInkCanvas ran first, so the getter returns the existing canvas without side
            // effects, and the canvas receives a copy of the page's strokes.
            TileInkCanvas.Strokes = Clip.Strokes.Clone();
            ResetTileImage();
        }

        /// <summary>
        /// Whether the page has strokes or elements on it.
        /// </summary>
        public bool HasContent
        {
            get { return Clip.Strokes.Count > 0 || Clip.Elements.Count > 0; }
        }

        /// <summary>
        /// The tile scrolled into view: it loads its picture.
        /// </summary>
        internal void emitToScroll()
        {
            SetInkCanvas();
            ResetTileImage();
        }

        public void Dispose()
        {
            // Detaches the clip event handlers added in the constructor and drops references.
            Clip.BackgroundChanged -= OnClipBackgroundChanged;
            Clip.DataChanged -= OnClipDataChanged;
            Clip.Prepared -= OnClipPrepared;
            // These setters raise no notification, so bound views are not told of the cleared
            // values.
            this.Image = null;
            this.TileImage = null;
            this.TileInkCanvas = null;
        }


        public ThumbnailDataModel Clone()
        {
            // Makes a shallow copy that shares the Clip and the field values. The copy itself is
            // not subscribed to the clip's events, which stay bound to this instance.
            var newThumbnail = (ThumbnailDataModel)this.MemberwiseClone();

            // Reading TileImage here may already call RefreshImage through the getter when the
            // picture is null and NeedShow is set.
            if (newThumbnail.TileImage != null)
            {
                newThumbnail.RefreshImage();
            }
            if (newThumbnail._TileInkCanvas != null) 
            {
                // The copied field points at the same canvas control as the original. Nulling it
                // makes the getter's SetInkCanvas build a fresh canvas, which then takes a copy of
                // the original's strokes.
                newThumbnail.TileInkCanvas = null;
                newThumbnail.TileInkCanvas.Strokes = this.TileInkCanvas.Strokes.Clone();
            }
            return newThumbnail;
        }

        internal void ResetIsChecked()
        {
            // IsChecked is computed from the board, so bindings re-read it only when this change
            // is raised.
            OnPropertyChanged(() => IsChecked);
        }

        internal void ResetIndex()
        {
            // Index is computed from the clip, so bindings re-read it only when this change is
            // raised.
            OnPropertyChanged(() => Index);
        }
    }
}

namespace CalviVel.ViewModels.Thumbnail
{
    /// <summary>
    /// A tile's canvas; UseAnimations is whether it animates its strokes (it draws them at once).
    /// </summary>
    public class TileInkCanvas : System.Windows.Controls.InkCanvas
    {
        public bool UseAnimations { get; set; }
    }
}
