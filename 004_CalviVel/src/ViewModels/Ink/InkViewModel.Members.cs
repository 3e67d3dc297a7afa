using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalviVel.Controls.InkPad;
using CalviVel.Controls.InkPad.StrokeEx;
using CalviVel.Data;
using CalviVel.Utility;
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;
using Microsoft.Practices.Prism.Commands;
using Unity;

namespace CalviVel.ViewModels.Ink
{
    public partial class InkViewModel
    {
        #region 画板与当前页

        private PadCanvas _Canvas;

        /// <summary>
        /// The canvas as the commands see it: the active page with the pad, and the page's undo
        /// list.
        /// </summary>
        public PadCanvas Canvas
        {
            get { return _Canvas ?? (_Canvas = new PadCanvas(this)); }
        }

        /// <summary>
        /// The page being edited.
        /// </summary>
        public Clip CurrentClip
        {
            get { return ActiveClipManager.ActiveClip; }
        }

        private InputType _CurrentInputType;

        /// <summary>
        /// What the pen does; the highlighter draws see-through strokes.
        /// </summary>
        public InputType CurrentInputType
        {
            get { return _CurrentInputType; }
            set
            {
                _CurrentInputType = value;
                InkPad.DefaultDrawingAttributes.IsHighlighter = value == InputType.Highlighter;
            }
        }

        /// <summary>
        /// The width the thickness toolbar shows and edits (the pen's, or the eraser's).
        /// </summary>
        public int CurrentThickness { get; set; }

        private Controls.InkPad.StrokeEx.Color _CurrentInkingColor;

        /// <summary>
        /// The pen colour the toolbar chose; the pad's pen takes it.
        /// </summary>
        public Controls.InkPad.StrokeEx.Color CurrentInkingColor
        {
            get { return _CurrentInkingColor; }
            set
            {
                _CurrentInkingColor = value;
                InkPad.InkPropertyProcessor.PenColor = value;
            }
        }

        /// <summary>
        /// Elements by id, as undo and redo put them back on the page or take them off.
        /// </summary>
        public Dictionary<Guid, ElementEx> ShapeMemoryTable { get; } = new Dictionary<Guid, ElementEx>();

        /// <summary>
        /// An undo ran: the toolbar updates its controls.
        /// </summary>
        public void OnUndoExecuted()
        {
            EventManager.GetInstance().Publish((int)EventIDs.ToolbarControlsUpdate, null, this);
        }

        public void OnRedoExecuted()
        {
            EventManager.GetInstance().Publish((int)EventIDs.ToolbarControlsUpdate, null, this);
        }
        #endregion

        #region 页面：新建与切换

        /// <summary>
        /// Adds a page after the active one, tells the other clients, and goes to it; false when
        /// the board takes no more pages.
        /// </summary>
        public bool NewClip()
        {
            ClipManager manager = ActiveClipManager;
            if (manager.Count >= Global.ClipCountLimit)
                return false;
            Clip clip = new Clip();
            clip.IsPrepared = true;
            if (manager.ActiveClip != null)
                clip.Background = manager.ActiveClip.Background;
            if (!manager.Insert(manager.ActiveClipIndex + 1, clip))
                return false;
            manager.SendProtocol(new NewClipProtocol { ClipID = clip.ID, Index = manager.IndexOf(clip), Background = (int)clip.Background });
            manager.OnClipCreated();
            return Navigate(clip);
        }

        /// <summary>
        /// Goes to a page of the board: the pad shows it (fading in) and takes input again when the
        /// page turn ends.
        /// </summary>
        private bool Navigate(Clip clip)
        {
            if (clip == null || !ActiveClipManager.NavigateTo(clip))
                return false;
            if (_View != null)
            {
                InkPad.IsActive = false;
                _NavigateStoryboard.Begin(InkPad);
            }
            return true;
        }

        private static Storyboard CreateNavigateStoryboard()
        {
            DoubleAnimation fade = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(200));
            Storyboard.SetTargetProperty(fade, new PropertyPath(UIElement.OpacityProperty));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(fade);
            return storyboard;
        }

        private void OnNavigateStoryboardCompleted(object sender, EventArgs e)
        {
            InkPad.IsActive = true;
        }

        /// <summary>
        /// Go to the first, last, next and previous page.
        /// </summary>
        public ICommand NavigateFistClipCommand
        {
            get { return navigateFistClipCommand ?? (navigateFistClipCommand = new DelegateCommand(() => Navigate(ActiveClipManager.FirstClip))); }
        }

        public ICommand NavigateLastClipCommand
        {
            get { return navigateLastClipCommand ?? (navigateLastClipCommand = new DelegateCommand(() => Navigate(ActiveClipManager.LastClip))); }
        }

        public ICommand NavigateNextClipCommand
        {
            get { return navigateNextClipCommand ?? (navigateNextClipCommand = new DelegateCommand(() => Navigate(ActiveClipManager[ActiveClipManager.ActiveClipIndex + 1]))); }
        }

        public ICommand NavigatePreClipCommand
        {
            get { return navigatePreClipCommand ?? (navigatePreClipCommand = new DelegateCommand(() => Navigate(ActiveClipManager[ActiveClipManager.ActiveClipIndex - 1]))); }
        }
        #endregion

        #region 视图事件

        /// <summary>
        /// The view's size follows into the page's element area; each page's strokes go through
        /// the participants' highlighter rule (OnStrokesStrokesChanged).
        /// </summary>
        private void RegisterEvent()
        {
            View.SizeChanged += (s, e) => OnSizeChanged(e.PreviousSize, e.NewSize);
            ActiveClipManager.ActiveClipChanged += (s, e) =>
            {
                if (e.OldValue != null)
                    e.OldValue.Strokes.StrokesChanged -= OnStrokesStrokesChanged;
                if (e.NewValue != null)
                    e.NewValue.Strokes.StrokesChanged += OnStrokesStrokesChanged;
            };
            if (CurrentClip != null)
                CurrentClip.Strokes.StrokesChanged += OnStrokesStrokesChanged;
            OnSizeChanged(Size, View.InkPadCanvas.RenderSize);
        }

        /// <summary>
        /// The pad's size is the area the page's elements lie on.
        /// </summary>
        private void OnSizeChanged(Size oldSize, Size newSize)
        {
            Size = newSize;
            if (CurrentClip != null)
            {
                CurrentClip.Elements.Width = newSize.Width;
                CurrentClip.Elements.Height = newSize.Height;
            }
        }

        /// <summary>
        /// A layer was locked or unlocked: the pad redraws its selection.
        /// </summary>
        private void ActiveClipManager_Locked(object sender, EventArgs e)
        {
            InkPad.UpdateMenuBasedOnSelectedContent();
        }

        /// <summary>
        /// The whiteboard view's dispatcher (its UI thread).
        /// </summary>
        public static Dispatcher InkViewCurrentDispatcher
        {
            get { return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher; }
        }

        /// <summary>
        /// The named-pipe channels to the native ink process: this program's (named after its
        /// process id, ProcessId) and the native process's (NativeProcessId).
        /// </summary>
        public static readonly And.Common.NamedPipeClient ClientNamedPipe = new And.Common.NamedPipeClient();

        public static readonly And.Common.NamedPipeClient ClientNamedPipe_Native = new And.Common.NamedPipeClient();

        public string ProcessId { get; set; }

        public string NativeProcessId { get; set; }
        #endregion

        #region 保存与打开（保存的画板服务；激活检查）

        /// <summary>
        /// The overlay pad (NagativeInkView) is open to the right of the board.
        /// </summary>
        public bool IsOpenRight { get; set; }

        /// <summary>
        /// Shows the page just made on the overlay pad (NagativeInkViewModel takes the page of
        /// ClipBackgroundChanged).
        /// </summary>
        public void OpenRightNagaClip()
        {
            EventManager.GetInstance().Publish((int)EventIDs.ClipBackgroundChanged, null, CurrentClip);
        }

        /// <summary>
        /// Saves the board as a new saved board (a board file in the local store, ClipPath); false
        /// when the board is not activated (the licence check refuses).
        /// </summary>
        public bool SaveClip()
        {
            if (Global.UnityContainer.Resolve<VBoard.Services.JudgeActivationStatusCtrl>().JudgeActivationStatus() <= 1)
                return false;
            using (System.IO.FileStream stream = new System.IO.FileStream(VBoard.Services.GlobalItemEventHandle._clipPath.NewBoardFile(), System.IO.FileMode.Create))
                ActiveClipManager.Save(stream);
            return true;
        }

        /// <summary>
        /// Opens the newest saved board: its pages take the board's place and are ClipsList; false
        /// when none is saved. The local store keeps no passwords, so a password opens it alike.
        /// </summary>
        public bool OpenClip(bool withPassword, string password)
        {
            string file = VBoard.Services.GlobalItemEventHandle._clipPath.BoardFiles().FirstOrDefault();
            if (file == null)
                return false;
            using (System.IO.FileStream stream = System.IO.File.OpenRead(file))
                ActiveClipManager.Load(stream);
            ClipsList.Clear();
            ClipsList.AddRange(ActiveClipManager.ToArray());
            return true;
        }

        /// <summary>
        /// The boards opened, the save times of the saved ones, the number of saved entries and
        /// the page of them shown.
        /// </summary>
        public List<Clip> ClipsList { get; } = new List<Clip>();

        public List<string> TimeSaveList { get; set; }

        public int SaveClipPage { get; set; }

        public int PageCount { get; set; }

        /// <summary>
        /// The id of the last save.
        /// </summary>
        public Guid DesignationId { get; set; }

        /// <summary>
        /// Sends nothing: the meeting sync has no message for a saved board.
        /// </summary>
        public void P2PSave(bool drop)
        {
        }

        public bool IsSaveCommand { get; set; }

        public bool IsHandleDropCommand { get; set; }
        #endregion

        private static MatrixData ToData(Matrix matrix)
        {
            return new MatrixData { M11 = matrix.M11, M12 = matrix.M12, M21 = matrix.M21, M22 = matrix.M22, OffsetX = matrix.OffsetX, OffsetY = matrix.OffsetY };
        }
    }

    /// <summary>
    /// The canvas as the toolbar commands see it: the active page's DrawCanvas (shared by the
    /// pad), and Undo/Redo of the page's undo list, which return the item undone or redone,
    /// NoItem when there was none, FailingItem when it failed.
    /// </summary>
    public class PadCanvas
    {
        private readonly InkViewModel _model;

        public PadCanvas(InkViewModel model)
        {
            _model = model;
        }

        public DrawCanvas DrawCanvas
        {
            get { return _model.CurrentClip.DrawCanvas; }
        }

        public CommandItem Undo()
        {
            Clip clip = _model.CurrentClip;
            if (clip == null || !clip.CanUndo)
                return CommandItem.NoItem;
            try
            {
                return clip.Undo();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("Undo", ex);
                return CommandItem.FailingItem;
            }
        }

        public CommandItem Redo()
        {
            Clip clip = _model.CurrentClip;
            if (clip == null || !clip.CanRedo)
                return CommandItem.NoItem;
            try
            {
                return clip.Redo();
            }
            catch (Exception ex)
            {
                LogFactory.Log.Error("Redo", ex);
                return CommandItem.FailingItem;
            }
        }
    }
}
