/*
 * Backs the whiteboard toolbar. It owns the pen and eraser sub-models, the commands that open the
 * pen, eraser and more popups, and the lasso command, and it turns tool events from the shared UI
 * bus into whiteboard commands. Commands run with View as their routing target, so View should be
 * assigned before any of them fire. A pen-popup click calls PenViewModel.SwitchToInkMode, which
 * puts a PenMode event on the bus; this class's OnUIEvent then runs the ink command, and the ruler
 * and point eraser arrive the same way. The remaining properties are bindable flags for popups,
 * undo/redo visibility and meeting views.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Input;
using System;
using System.Windows;
using CalviVel.Views.Toolbar;
using CalviVel.Utility;
using System.Windows.Ink;
using System.Windows.Media;
using CalviVel.Controls;
using CalviVel.Controls.Ink;
using CalviVel.Controls.InkPad;
using ZenveDex;

namespace CalviVel.ViewModels.Toolbar
{
    public class ToolbarViewModel : NotificationObject
    {

        #region Commands

        /// <summary>
        /// All four commands are assigned in the constructor as Prism DelegateCommands without a
        /// CanExecute delegate, so they report themselves as always executable.
        /// </summary>
        public ICommand RaisePenPopup
        {
            get;
            set;
        }

        public ICommand RaiseEraserPopup
        {
            get;
            set;
        }

        public ICommand RaiseMorePopup
        {
            get;
            set;
        }

        public ICommand CircleSelectCommand
        {
            get;
            set;
        }
        #endregion

        #region Properties

        private int _PenVerticalOffset;
        public int PenVerticalOffset
        {
            set
            {
                // Like most flags below, it notifies only when the value changes, so setting the
                // same value twice triggers a single refresh.
                if (_PenVerticalOffset != value)
                {
                    _PenVerticalOffset = value;
                    RaisePropertyChanged(() => PenVerticalOffset);
                }
            }
            get
            {
                return _PenVerticalOffset;
            }
        }

        private bool _IsPenChecked;
        public bool IsPenChecked
        {
            get { return _IsPenChecked; }
            set
            {
                if (_IsPenChecked != value)
                {
                    _IsPenChecked = value;
                    RaisePropertyChanged(() => IsPenChecked);
                }
            }
        }

        private Brush _Color;
        public Brush Color
        {
            get { return _Color; }
            set
            {
                // Brushes are compared by reference, so assigning a new brush of the same colour
                // still counts as a change and notifies.
                if (_Color != value)
                {
                    _Color = value;
                    RaisePropertyChanged(() => Color);
                }
            }
        }

        private bool _IsMorePopupOpened;
        public bool IsMorePopupOpened
        {
            get { return _IsMorePopupOpened; }
            set
            {
                if (_IsMorePopupOpened != value)
                {
                    _IsMorePopupOpened = value;
                    RaisePropertyChanged(() => IsMorePopupOpened);
                }
            }
        }

        private bool _isHideUndo;
        public bool isHideUndo
        {
            get { return _isHideUndo; }
            set
            {
                if (_isHideUndo != value)
                {
                    _isHideUndo = value;
                    RaisePropertyChanged(() => isHideUndo);
                }
            }
        }

        /// <summary>
        /// Starts Visible, unlike the bool flags, which start false.
        /// </summary>
        private Visibility _IsLockCanvas = Visibility.Visible;
        public Visibility IsLockCanvas
        {
            get
            {
                return this._IsLockCanvas;
            }
            set
            {
                this._IsLockCanvas = value;
            }
        }

        private bool _isHideRedo;
        public bool isHideRedo
        {
            get { return _isHideRedo; }
            set
            {
                if (_isHideRedo != value)
                {
                    _isHideRedo = value;
                    RaisePropertyChanged(() => isHideRedo);
                }
            }
        }

        private bool _IsCreateMeetingViewOpend;
        public bool IsCreateMeetingViewOpend
        {
            get { return _IsCreateMeetingViewOpend; }
            set
            {
                if (_IsCreateMeetingViewOpend != value)
                {
                    _IsCreateMeetingViewOpend = value;
                    RaisePropertyChanged(() => IsCreateMeetingViewOpend);
                }
            }
        }

        private bool _IsJoinMeetingViewOpend=false;
        public bool IsJoinMeetingViewOpend
        {
            get { return _IsJoinMeetingViewOpend; }
            set
            {
                if (_IsJoinMeetingViewOpend != value)
                {
                    _IsJoinMeetingViewOpend = value;
                    RaisePropertyChanged(() => IsJoinMeetingViewOpend);
                }
            }
        }

        private bool _IsPenPopupOpened;
        public bool IsPenPopupOpened
        {
            get { return _IsPenPopupOpened; }
            set
            {
                if (_IsPenPopupOpened != value)
                {
                    _IsPenPopupOpened = value;
                    RaisePropertyChanged(() => IsPenPopupOpened);
                }
            }
        }

        private bool _IsEraserPopupOpened;
        public bool IsEraserPopupOpened
        {
            get { return _IsEraserPopupOpened; }
            set
            {
                if (_IsEraserPopupOpened != value)
                {
                    _IsEraserPopupOpened = value;
                    RaisePropertyChanged(() => IsEraserPopupOpened);
                }
            }
        }

        private PenViewModel penViewModel;
        /// <summary>
        /// Created in the constructor. The popup commands read this property each time they run, so
        /// replacing the instance later redirects them to the new one.
        /// </summary>
        public PenViewModel PenViewModel
        {
            get
            {
                return this.penViewModel;
            }
            set
            {
                this.penViewModel = value;
            }
        }

        private EraserViewModel eraserViewModel;
        public EraserViewModel EraserViewModel
        {
            get
            {
                return this.eraserViewModel;
            }
            set
            {
                this.eraserViewModel = value;
            }
        }
        private RoutedCommand undoCommand;
        public RoutedCommand UndoCommand { get { return this.undoCommand; } set { this.undoCommand = value; } }
        private RoutedCommand redoCommand;
        public RoutedCommand RedoCommand { get { return this.redoCommand; } set { this.redoCommand = value; } }
        private ToolbarView _View;
        public ToolbarView View { get { return this._View; } set { this._View = value; } }
        #endregion
        #region Constructors
        /// <summary>
        /// Subscribes to the UI bus on construction; nothing shown unsubscribes. Opening one popup
        /// closes the others; the pen and eraser popups also switch the whiteboard to that tool.
        /// </summary>
        public ToolbarViewModel()
        {
            // The sub-models are created before the commands, so the lambdas, which read them only
            // when run, never see null. PenViewModel also subscribes to the bus here, before this
            // class's own subscription.
            PenViewModel = new PenViewModel();
            EraserViewModel = new EraserViewModel();
            RaisePenPopup = new DelegateCommand(() =>
            {
                // The tool switch runs before the flags, and the final toggle means a second click
                // closes the pen popup while the tool stays the pen. For example, with the eraser
                // popup open, one click closes it, leaves More closed and opens the pen popup.
                PenViewModel.SwitchToInkMode();
                IsEraserPopupOpened = false;
                IsMorePopupOpened = false;
                IsPenPopupOpened = !IsPenPopupOpened;
            });
            RaiseEraserPopup = new DelegateCommand(() =>
            {
                // Same shape as the pen command: SwitchToEraserMode runs first, then the other two
                // popups close and the eraser popup toggles.
                EraserViewModel.SwitchToEraserMode();
                IsPenPopupOpened = false;
                IsMorePopupOpened = false;
                IsEraserPopupOpened = !IsEraserPopupOpened;
            });
            RaiseMorePopup = new DelegateCommand(() =>
            {
                // Only closes and toggles popups; opening More changes no tool.
                IsPenPopupOpened = false;
                IsEraserPopupOpened = false;
                IsMorePopupOpened = !IsMorePopupOpened;
            });
            // 圈选 runs the whiteboard's lasso and tells the pen, so the next 笔 switches back to ink.
            CircleSelectCommand = new DelegateCommand(() =>
            {
                // View is the routing target; if it is null, WPF starts routing from the element
                // with keyboard focus.
                InkPadCommands.Lasso.Execute(null, View);
                EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.CircleSelect));
            });
            RegisterUIEvent();
        }
        #endregion
        #region Methods

        private void RegisterUIEvent()
        {
            EventBus.UIEvent.Subscribe(OnUIEvent);
        }

        private void OnUIEvent(UIEventArgs e)
        {
            switch (e.Type)
            {
                // Handled by doing nothing, the same as the default case.
                case UIEventType.IsLockCanvasChanged:
                    break;
                // The pen puts the board back to ink (InkCommand: the pen's colour, width 8); the
                // ruler shows while it is the tool.
                case UIEventType.PenMode:
                    // A Ruler event draws the ruler and a Pen event re-runs the ink command. A
                    // Highlighter or any other tool gets no action here, though PenViewModel still
                    // updates its pen mode for it.
                    if (e.ToolType == ToolType.Ruler)
                    {
                        AddRuler();
                    }
                    else if (e.ToolType == ToolType.Pen)
                    {
                        InkPadCommands.Ink.Execute(null, View);
                    }
                    break;
                // The eraser starts as the point eraser, the choice its popup shows checked.
                case UIEventType.PointEraserMode:
                    EraserViewModel.PointEraser.IsChecked = true;
                    // e.Parameter passes through unchanged as the point-eraser command's
                    // parameter.
                    InkPadCommands.PointEraser.Execute(e.Parameter, View);
                    break;
                default:
                    break;
            }
        }

        #region 戒尺
        /// <summary>
        /// 增加戒尺
        /// </summary>
        private void AddRuler()
        {
            // The cast binds before ??, so a null from GetTool becomes a new Ruler, while a tool
            // of another type makes the cast throw InvalidCastException. A Ruler created here is
            // not handed back to the ink manager.
            Ruler ruler = (Ruler)App.CurrentInkManager.GetTool(ToolType.Ruler) ?? new Ruler();

            // Each call asks InkCanvas.CreateRuler for the shape again and draws it onto
            // RulerScaleCanvas, so repeated Ruler events repeat the draw.
            ruler.Draw(InkCanvas.CreateRuler(), App.CurrentInkManager.RulerScaleCanvas);
        }

        /// <summary>
        /// 隐藏戒尺
        /// </summary>
        private void RemoveRuler()
        {
            Ruler ruler = (Ruler)App.CurrentInkManager.GetTool(ToolType.Ruler) ?? new Ruler();
             // Clear removes every child of RulerScaleCanvas, not only the ruler's, and it runs
             // before Undraw, so Undraw sees an already empty canvas.
             App.CurrentInkManager.RulerScaleCanvas.Children.Clear();
            ruler.Undraw(App.CurrentInkManager.RulerScaleCanvas);
        }
        #endregion

        #endregion 
    }
}
