/*
 * Keeps the background picker in step with the whiteboard's active clip. The constructor
 * subscribes to global UI events, builds one entry and swatch per background type, and assigns
 * ClipManager.Current. That setter subscribes to clip changes and checks the entry matching the
 * active clip. A BackgroundSelected event is written to the active clip's Background, while the
 * clip's BackgroundChanged is handled by RecheckBackground, which leaves at most one entry
 * checked. When the active clip switches, the BackgroundChanged subscription moves from the old
 * clip to the new one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Library;
using CalviVel.Data;
using CalviVel.Utility;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace CalviVel.ViewModels.Menu
{
    public class BackgroundViewModel
    {
        private List<BackgroundDataModel> _Backgrounds;
        private ClipManager _ClipManager;
        #region BackgroundSelect
        public List<BackgroundDataModel> Backgrounds {
            get { return this._Backgrounds; }
            set { this._Backgrounds = value; }
        }
        public ClipManager ClipManager {
            get { return this._ClipManager; }
            set
            {
                // The list follows the assigned manager's active clip from now on.
                this._ClipManager = value;
                // A null manager gets no subscriptions and no recheck.
                if (this._ClipManager != null)
                {
                    this.RegisterEvent();
                    this.RecheckBackground(this._ClipManager.ActiveClip);
                }
            }
        }
        public BackgroundViewModel()
        {
            // The handler is attached before the list exists, but it only touches the clip manager
            // and never the list.
            CalviVel.Library.UIEventProcessor.GetInstance().UIEvent += ProcessUIEvent;

            // One entry per background type, on the whiteboard's clips (ClipManager.Current).
            this.Backgrounds = new List<BackgroundDataModel>();
            foreach (var type in new[] { BackgroundType.Dark_SolidColor, BackgroundType.Light_SolidColor, BackgroundType.Dark_Grid,
                BackgroundType.Light_Grid, BackgroundType.Ginger_SolidColor, BackgroundType.Blue_Gradient })
            {
                this.Backgrounds.Add(new BackgroundDataModel { Type = type, Background = SwatchOf(type) });
            }
            // Assigning through the property rather than the field runs the setter's registration
            // and initial check.
            this.ClipManager = ClipManager.Current;
        }

        /// <summary>The swatch a background type shows in the list, and on the board.</summary>
        internal static Brush SwatchOf(BackgroundType type)
        {
            // The default arm covers Blue_Gradient and also any type not listed above.
            switch (type)
            {
                case BackgroundType.Dark_SolidColor: return new SolidColorBrush(Color.FromRgb(0x1E, 0x1E, 0x1E));
                case BackgroundType.Light_SolidColor: return Brushes.White;
                case BackgroundType.Dark_Grid: return GridBrush(Color.FromRgb(0x1E, 0x1E, 0x1E), Colors.Gray);
                case BackgroundType.Light_Grid: return GridBrush(Colors.White, Colors.LightGray);
                case BackgroundType.Ginger_SolidColor: return new SolidColorBrush(Color.FromRgb(0xF3, 0xE5, 0xAB));
                // An angle of 90 makes the gradient run from top to bottom.
                default: return new LinearGradientBrush(Color.FromRgb(0x1E, 0x3C, 0x72), Color.FromRgb(0x2A, 0x52, 0x98), 90);
            }
        }

        private static Brush GridBrush(Color back, Color line)
        {
            // This is a 10 by 10 square filled with the back colour and outlined by a pen 1 unit
            // wide, so tiling it draws the grid lines.
            var drawing = new GeometryDrawing(new SolidColorBrush(back), new Pen(new SolidColorBrush(line), 1), new RectangleGeometry(new Rect(0, 0, 10, 10)));
            // Absolute viewport units fix each tile at 10 units whatever the size of the filled
            // area, so a larger area gets more cells instead of one stretched cell.
            return new DrawingBrush(drawing) { TileMode = TileMode.Tile, Viewport = new Rect(0, 0, 10, 10), ViewportUnits = BrushMappingMode.Absolute };
        }
        #endregion 

        #region PrivateMethod
        /// <summary>
        /// 活动clip改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnActiveClipChanged(object sender, ValueChangedEventArgs<Clip> args)
        {
            Trace.WriteLine("OnActiveClipChanged");

            // The new clip is subscribed and rechecked first, and then the old clip is
            // unsubscribed so its later changes no longer move the checks.
            if (args.NewValue != null)
            {
                var newValue = args.NewValue;
                newValue.BackgroundChanged += OnActiveClipBackgroundChanged;
                this.RecheckBackground(newValue);
            }

            if (args.OldValue != null)
            {
                var oldValue = args.OldValue;
                oldValue.BackgroundChanged -= OnActiveClipBackgroundChanged;
            }
        }

        /// <summary>
        /// 当前clip的背景改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnActiveClipBackgroundChanged(object sender, EventArgs e)
        {
            Trace.WriteLine("OnActiveClipBackgroundChanged");

            // The sender is not used; the manager's current ActiveClip is read instead.
            var clip = _ClipManager.ActiveClip;
            this.RecheckBackground(clip);
        }

        /// <summary>
        /// 背景选中更新
        /// </summary>
        /// <param name="clip"></param>
        private void RecheckBackground(Clip clip)
        {
            if (clip != null)
            {
                BackgroundType type = clip.Background;
                // For example, a clip on Light_Grid checks the fourth entry and clears every other
                // entry.
                foreach (var model in this.Backgrounds)
                {
                    if (model.Type == type)
                    {
                        // Setting the flag only when it actually changes avoids raising IsChecked
                        // notifications for entries that stay the same.
                        if (!model.IsChecked)
                        {
                            model.IsChecked = true;
                        }
                    }
                    else
                    {
                        if (model.IsChecked)
                        {
                            model.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegisterEvent()
        {
            this._ClipManager.ActiveClipChanged += OnActiveClipChanged;
            // The clip that is active at registration time is subscribed here, since no
            // ActiveClipChanged event fires for it.
            this._ClipManager.ActiveClip.BackgroundChanged += OnActiveClipBackgroundChanged;
        }
        #endregion

        #region UI event processor
        private void ProcessUIEvent(UIEventArgs e)
        {
            if (e.actionType == eActionType.BackgroundSelected)
            {
                // A selection is applied to whichever clip is active at that moment, and it is
                // dropped when no clip is active.
                Clip clip = _ClipManager.ActiveClip;
                if (clip != null)
                {
                    // Only the clip is changed here; the checks are updated by
                    // OnActiveClipBackgroundChanged when the clip reports the change.
                    clip.Background = (CalviVel.Data.BackgroundType)e.baseData;
                }
            }
        }
        #endregion
    }
}
