/*
 * Keeps a collection of ThumbnailDataModel entries in step with a ClipManager and refreshes their
 * pictures as pages change. Assigning ClipManager runs RegisterEvent, which creates the
 * collection, hooks the manager's collection and active-page events, builds the navigation
 * commands and subscribes to UI events. Image events lead to RefreshThumbnail, and mirror events
 * lead to a single RefreshImage. When the view is visible, RefreshThumbnail keeps tile resources
 * only for a window of plusArea pages on each side of the active page, releasing tiles outside it
 * and loading those inside. Scrolling maps an offset to a page and navigates there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Controls.Commands;
using CalviVel.Data;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Thumbnail
{
    public partial class ThumbnailViewModel : NotificationObject
    {
        private Visibility _IsLockCanvas;

        public ICommand NewClip
        {
            get;
            set;
        }

        public ICommand NextClip
        {
            get;
            set;
        }

        public ICommand PreviousClip
        {
            get;
            set;
        }

        public ICommand KeyEventCommand
        {
            get;
            set;
        }

        public ICommand ShowThumbnail
        {
            get;
            set;
        }

        public ICommand ClearAllThumbnail
        {
            get;
            set;
        }

        public ICommand ShowAllThumbnail
        {
            get;
            set;
        }

        public Visibility IsLockCanvas
        {
            get
            {
                return this._IsLockCanvas;
            }
            set
            {
                if (this._IsLockCanvas != value)
                {
                    this._IsLockCanvas = value;
                    this.OnPropertyChanged(() => this.IsLockCanvas);
                }
            }
        }

        //
        // < summary >
        // 转换为Clip列表
        // < /summary >
        // < param name="Thumbnails"> Thumbnail集合</param>
        // < returns > Clip列表< /returns >
        //
        private List<CalviVel.Data.Clip> ToClipList(ObservableCollection<ThumbnailDataModel> Thumbnails)
        {
            return Thumbnails.Select<ThumbnailDataModel, CalviVel.Data.Clip>(x => x.Clip).ToList<CalviVel.Data.Clip>();
        }


        private CalviVel.Data.ClipManager _ClipManager;
        /// <summary>
        /// Each non-null assignment runs RegisterEvent, which replaces the thumbnail collection;
        /// assigning null only clears the field.
        /// </summary>
        public CalviVel.Data.ClipManager ClipManager
        {
            get
            {
                return this._ClipManager;
            }
            set
            {
                this._ClipManager = value;
                if (value != null)
                    RegisterEvent();
            }
        }

        //
        // < summary >
        // 集合发生变化后的处理函数
        // < /summary >
        // < param name="sender">发送者</param >
        // < param name="e">参数</param >
        //
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateClipNoIndex();
        }

        private void OnActiveClipChanged(object sender, CalviVel.Utility.ValueChangedEventArgs<CalviVel.Data.Clip> args)
        {
            // The clip host hears of the new page before the thumbnail indexes are updated.
            MessageContext.GetMessageContext("MAINWINDOW").UIHosting.ExecuteAction(WorkbenchUI.ClipHost.ToString(), UIEventName.OnActiveClipChanged.ToString(), args.NewValue, true);
            // With both a previous and a current page, only the active page's entry is updated by
            // ID; otherwise every entry's check state is reset.
            if (args.OldValue != null && ClipManager.ActiveClip != null)
            {
                UpdateClipNoIndex(ClipManager.ActiveClip.ID);
            }
            else
            {
                ResetAllIsChecked();
            }
        }


        /// <summary>
        /// Set by OnScrollChangedCommandExecute and put back to 0 before that method returns.
        /// </summary>
        private double offset = 0;
        /// <summary>
        /// How many pages on each side of the active page keep their tile resources; the
        /// constructor sets it to 10.
        /// </summary>
        private int plusArea;

        private bool _IsVisible;

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    if (value)
                    {
                        // Becoming visible refreshes the active page first, which needs
                        // ClipManager and its ActiveClip to be set.
                        this.RefreshThumbnail(this.ClipManager.ActiveClip.ID.ToString());
                        if (this.offset > 0)
                        {
                            // Turning IsTileMode off and on again raises two notifications so
                            // bound views rebuild the tile; only the first plusArea tiles in tile
                            // mode get this.
                            foreach (var item in this.Thumbnails.Where(o => o.IsTileMode).Take(plusArea))
                            {
                                var thumbnail = item;
                                thumbnail.IsTileMode = false;
                                thumbnail.IsTileMode = true;
                            }
                            // The setter only raises a change while the view is in tile mode.
                            this.ThumbSize = new Size(350, 350);
                        }
                        else
                        {
                            MessageContext.GetMessageContext("MAINWINDOW").UIHosting.ExecuteAction(WorkbenchUI.ClipHost.ToString(), UIEventName.OnActiveClipChanged.ToString(), ClipManager.ActiveClip, true);
                        }
                       

                    }
                    else
                    {
                        // Hiding leaves tile mode. When the active page has IsNagative set, the
                        // clip host is also sent the screen capture device with false.
                        IsTileMode = false;
                        if (ClipManager != null && ClipManager.ActiveClip != null && ClipManager.ActiveClip.IsNagative)
                            MessageContext.GetMessageContext("MAINWINDOW").UIHosting.ExecuteAction(WorkbenchUI.ClipHost.ToString(), UIEventName.ScreenHolderChanged.ToString(), (SysCaptureDevice)CaptureDeviceManager.Instance.GetDevice(CaptureDeviceManager.ScreenSysCaptureKey), false);
                    }
                    OnPropertyChanged(() => IsVisible);
                }
            }
        }



        /// <summary>
        /// defaultThumbHeight is the row height that OnScrollChangedCommandExecute divides the
        /// scroll offset by.
        /// </summary>
        private double defaultThumbWidth;
        private double defaultThumbHeight;
        private double maxThumbContainerHeight;

        public ThumbnailViewModel()
        {
            this.plusArea = 10;
            this.defaultThumbWidth = 350;
            this.defaultThumbHeight = 350;
            if (UIStyleManager.Instance.CurrentStyle.GetType().Name == "GreyNavyStyle")
            {
                this.maxThumbContainerHeight = 820 ;
            }
            else
            {
                this.maxThumbContainerHeight = 820;
            }
        }

        private Size _ThumbSize;
        public Size ThumbSize
        {
            get { return _ThumbSize; }
            set
            {
                if (_ThumbSize != value)
                {
                    _ThumbSize = value;
                    // Outside tile mode the new size is stored silently. A later write of the same
                    // size in tile mode then fails the equality check and still raises nothing.
                    if (IsTileMode)
                    {
                        OnPropertyChanged(() => ThumbSize);
                    }

                }
            }
        }

        private double _Height;
        public double Height
        {
            get { return _Height; }
            set
            {
                if (_Height != value)
                {
                    _Height = value;
                    OnPropertyChanged(() => Height);
                }
            }
        }

        private Visibility _IsGoTopVisible;
        public Visibility IsGoTopVisible
        {
            get { return _IsGoTopVisible; }
            set
            {
                if (_IsGoTopVisible != value)
                {
                    _IsGoTopVisible = value;
                    OnPropertyChanged(() => IsGoTopVisible);
                }
            }
        }

        /// <summary>
        /// Replacing the collection raises no notification; RegisterEvent is where a new one is
        /// set.
        /// </summary>
        private ObservableCollection<ThumbnailDataModel> _Thumbnails;
        public ObservableCollection<ThumbnailDataModel> Thumbnails
        {
            get { return _Thumbnails; }
            set
            {
                _Thumbnails = value;
            }
        }

        public ICommand ScrollChangedCommand { get; set; }

        public string Index
        {
            // The active page's one-based number as text; ActiveClip must be set.
            get { return (ClipManager.ActiveClip.Index + 1).ToString(); }
        }

        /// <summary>
        /// With a clip ID and the view visible, the window runs from the active index minus
        /// plusArea, floored at 0, to the active index plus plusArea, capped at the last index. For
        /// example, 30 pages with active index 15 give 5 to 25, so one-based pages 6 to 26 keep
        /// tiles; active index 3 gives 0 to 13, so pages 1 to 14.
        /// </summary>
        private void RefreshThumbnail(string clipId = null)
        {
            if (IsVisible)
            {
                // A null or empty ID refreshes every entry instead.
                if (!string.IsNullOrEmpty(clipId))
                {
                    // IDs are matched by their string form, which is how ProcessUIEvent passes
                    // them.
                    var thumbnail = this.Thumbnails.FirstOrDefault<ThumbnailDataModel>(x => x.Clip.ID.ToString() == clipId);
                    if (thumbnail != null)
                    {
                        // In list mode only that page's picture is refreshed; in tile mode its
                        // IsTileMode is turned off and on so bindings rebuild it.
                        if (!IsTileMode)
                        {
                            thumbnail.RefreshImage();

                        }
                        else
                        {
                            thumbnail.IsTileMode = false;
                            thumbnail.IsTileMode = true;
                        }

                        int index = (ClipManager.ActiveClip.Index - plusArea) >= 0 ? (ClipManager.ActiveClip.Index - plusArea) : 0;
                        // min only appears in the log line; the loops use index and max.
                        int min = Math.Min(this.Thumbnails.Count - index, plusArea + 1);
                        int max = ((ClipManager.ActiveClip.Index + plusArea) < Thumbnails.Count) ? (ClipManager.ActiveClip.Index + plusArea) : Thumbnails.Count - 1;
                        LogHelper.Log("[Debug][*KeyEvent]", "[ThumbnailViewModel][Refresh][index:" + index + "][min" + min + "][max" + max + "]");
                        // Index is one-based while index and max are zero-based, hence the +1.
                        // Entries outside the window that still hold a tile lose their pictures
                        // and canvas and get NeedShow false, so their getters won't reload them;
                        // IsTileNagative is kept.
                        foreach (var item in this.Thumbnails.Where(o => o.NeedShow && (Convert.ToInt32(o.Index) < (index + 1) || Convert.ToInt32(o.Index) > (max + 1))))
                        {
                            var s = item as ThumbnailDataModel;
                            LogHelper.Log("[Debug][*KeyEvent]", "[ThumbnailViewModel][Reset][index:" + s.Index + "][min" + min + "][max" + max + "]");

                            var isNeg = s.IsTileNagative;
                            s.Image = null;
                            s.TileImage = null;
                            s.TileInkCanvas = null;
                            s.IsTileNagative = isNeg;
                            s.NeedShow = false;
                        }

                        // Entries inside the window that were released get a canvas again, which
                        // sets NeedShow, and then their tile picture.
                        foreach (var item in this.Thumbnails.Where(o => (Convert.ToInt32(o.Index) >= (index +1) && Convert.ToInt32(o.Index) <= (max+1) && ((o.NeedShow) == false ))))
                        {
                            var s = item as ThumbnailDataModel;

                            if (s.SetInkCanvas())
                            {

                            }

                            if (s.ResetTileImage())
                            {

                            }

                            if (s.IsTileMode)
                            {
                                if (s.ResetTileImageSource() != null)
                                {

                                }
                            }

                        }
                    }
                }
                else
                {
                    this.Thumbnails.ForEach(x => x.RefreshImage());
                }
            }
            else if (ClipManager.ActiveClip != null)
            {
                // While the view is hidden, only the active page's entry is refreshed.
                var thumbnail = this.Thumbnails.FirstOrDefault<ThumbnailDataModel>(x => x.Clip.ID == ClipManager.ActiveClip.ID);
                if (thumbnail != null)
                {
                    thumbnail.RefreshImage();
                }
            }
            else
            {
                // With no active page, every entry is refreshed.
                this.Thumbnails.ForEach(x => x.RefreshImage());
            }
        }

        private void RefreshSpecifyThumbnail(string clipId)
        {
            // When visible with an ID, the ID does not choose an entry. In tile mode, every
            // tile-mode entry whose IndexVisible is Visible is turned off and on; in list mode
            // nothing happens.
            if (IsVisible)
            {
                if (!string.IsNullOrEmpty(clipId))
                {
                    if (IsTileMode)
                    {
                        foreach (var item in this.Thumbnails.Where(o => o.IsTileMode && o.IndexVisible == Visibility.Visible))
                        {
                            var s = item as ThumbnailDataModel;
                            s.IsTileMode = false;
                            s.IsTileMode = true;
                        }
                    }
                }
                else
                {
                    this.Thumbnails.ForEach(x => x.RefreshImage());
                }
            }
            else if (ClipManager.ActiveClip == null)
            {
                // When hidden with an active page, nothing is refreshed; when hidden without one,
                // every entry is.
                this.Thumbnails.ForEach(x => x.RefreshImage());
            }
        }

        private void OnScrollChangedCommandExecute(double offset)
        {
            IsGoTopVisible = Visibility.Visible;
            this.offset = offset;
            // Maps the offset to a row: 700 over 350 gives 2, plus 1 gives entry 3, and an offset
            // of 0 gives entry 1. Past the end of the collection, nothing is navigated.
            var index = (int)((offset) / defaultThumbHeight) + 1;
            if (index < Thumbnails.Count)
            {
                var item = Thumbnails[index];
                ClipManager.NavigateTo(item.Clip);
                IncreaseTileArea();

            }
            // The offset only stays set during the navigation above.
            this.offset = 0;
        }

        /// <summary>
        /// Called when the board is set: the thumbnails follow its pages (one each, in order) and
        /// its active page; the commands go to the next, the previous and a new page (the pad's
        /// New command, which InkView runs as NewClipCommand); named UI events refresh pictures.
        /// </summary>
        private void RegisterEvent()
        {
            this.Thumbnails = new ObservableCollection<ThumbnailDataModel>();
            _ThumbnailItems = this.Thumbnails;
            ClipManager.CollectionChanged += OnCollectionChanged;
            ClipManager.ActiveClipChanged += OnActiveClipChanged;
            UpdateClipNoIndex();
            // Runs the standard New command against the manager's RenderContainer rather than
            // adding a page here.
            NewClip = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => ApplicationCommands.New.Execute(null, ClipManager.RenderContainer));
            NextClip = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => ClipManager.NavigateTo(ClipManager[ClipManager.ActiveClipIndex + 1]));
            PreviousClip = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => ClipManager.NavigateTo(ClipManager[ClipManager.ActiveClipIndex - 1]));
            // Only events that have a name reach ProcessUIEvent.
            EventBus.UIEvent.Subscribe(ProcessUIEvent, e => e.EventName != null);
        }

        private void ProcessUIEvent(UIEventArgs e)
        {
            if (e.EventName == UIEventName.ActiveClipImageChanged.ToString())
            {
                // A first argument that is not a string arrives as null. That refreshes all
                // entries when the view is visible; when hidden, it refreshes the active entry, or
                // all entries if there is no active page.
                this.RefreshThumbnail(e.ExecuteArgs[0] as string);
            }

            // Either mirror event refreshes only the active page's entry, whether the view is
            // visible or not.
            if (e.EventName == UIEventName.ActiveClipHorizontalMirrorChanged.ToString() || e.EventName == UIEventName.ActiveClipVerticalMirrorChanged.ToString())
            {
                if (ClipManager.ActiveClip != null)
                {
                    var thumbnail = this.Thumbnails.FirstOrDefault<ThumbnailDataModel>(x => x.Clip.ID == ClipManager.ActiveClip.ID);
                    if (thumbnail != null)
                    {
                        thumbnail.RefreshImage();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only in list mode and with at least one entry: the active page's entry gets a
        /// canvas and has its tile picture loaded. ActiveClip must be set.
        /// </summary>
        private void CancleClipLoad()
        {
            if (Thumbnails != null && Thumbnails.Count > 0)
            {
                if (!IsTileMode)
                {
                    ThumbnailDataModel clip = Thumbnails.FirstOrDefault(t => t.Clip.ID == ClipManager.ActiveClip.ID);
                    if (clip != null)
                    {
                        clip.SetInkCanvas();
                        clip.ResetTileImage();
                        clip.ResetTileImageSource();
                    }
                }

            }
        }
    }
}
