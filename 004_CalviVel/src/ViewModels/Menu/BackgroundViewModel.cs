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

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// Keeps the checked state of the background list matched to the active clip's background type
    /// and applies menu selections to the active clip.
    /// </summary>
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
            set { this._ClipManager = value; }
        }
        public BackgroundViewModel()
        {
            // Subscribes to the shared UI event processor, so selections from any
            // BackgroundDataModel reach this instance; nothing here ever unsubscribes.
            CalviVel.Library.UIEventProcessor.GetInstance().UIEvent += ProcessUIEvent;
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

            if (args.NewValue != null)
            {
                var newValue = args.NewValue;
                // Subscribe to the new clip before rechecking, so a background change on it after
                // this point also updates the list.
                newValue.BackgroundTypeChanged += OnActiveClipBackgroundChanged;
                this.RecheckBackground(newValue);
            }

            if (args.OldValue != null)
            {
                var oldValue = args.OldValue;
                // Detach from the old clip so its later background changes no longer move the
                // checkmarks.
                oldValue.BackgroundTypeChanged -= OnActiveClipBackgroundChanged;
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

            // Reads ClipManager.ActiveClip rather than the sender, so the list follows whichever
            // clip is active now.
            var clip = _ClipManager.ActiveClip;
            this.RecheckBackground(clip);
        }

        /// <summary>
        /// 背景选中更新
        /// </summary>
        /// <param name="clip"></param>
        private void RecheckBackground(Clip clip)
        {
            // A null clip leaves every checked state as it was; Backgrounds must be set before
            // this runs.
            if (clip != null)
            {
                BackgroundType type = clip.BackgroundType;
                // Exactly the entries whose Type equals the clip's type end up checked; with
                // duplicate types, all of them are checked.
                foreach (var model in this.Backgrounds)
                {
                    if (model.Type == type)
                    {
                        // Writes only on a change, because each IsChecked set raises
                        // PropertyChanged.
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
            this._ClipManager.ActiveClipChanged += new EventHandler<ValueChangedEventArgs<Clip>>(OnActiveClipChanged);
            // Needs ActiveClip to be non-null when this runs.
            this._ClipManager.ActiveClip.BackgroundTypeChanged += OnActiveClipBackgroundChanged;
        }
        #endregion

        #region UI event processor
        private void ProcessUIEvent(UIEventArgs e)
        {
            if (e.actionType == eActionType.BackgroundSelected)
            {
                Clip clip = _ClipManager.ActiveClip;
                if (clip != null)
                {
                    // baseData is cast straight to BackgroundType, so a BackgroundSelected event
                    // must carry that type.
                    clip.BackgroundType = (CalviVel.Data.BackgroundType)e.baseData;
                }
            }
        }
        #endregion
    }
}
