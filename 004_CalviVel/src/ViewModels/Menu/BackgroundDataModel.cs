/*
 * Holds one selectable background entry: its type, the brush it shows, a checked flag, and a
 * command that announces the type as selected through the global UI event processor.
 * BackgroundViewModel builds these entries, applies the announced type to the active clip and sets
 * the flags.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Data;
using System.Windows.Input;
using CalviVel.Library;
using CalviVel.Utility;
using System.Windows.Media;

namespace CalviVel.ViewModels.Menu
{
    public class BackgroundDataModel : NotificationObject
    {
        #region Model
        private BackgroundType _Type;
        public BackgroundType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }
        private Brush _Background;
        public Brush Background {
            get { return this._Background; }
            set { this._Background = value; }
        }
        private ICommand _Command;
        public ICommand Command {
            get { return this._Command; }
            set { this._Command = value; }
        }
        public bool _IsChecked;
        public bool IsChecked 
        {
            get { return _IsChecked; }
            set
            {
                // Only this property notifies, since the check state is the one value that changes
                // after the entry is built.
                this._IsChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }
        #endregion

        public BackgroundDataModel()
        {
            this.Command = new DelegateCommand(this.OnActionRequest);
        }

        #region Command
        /// <summary>
        /// 背景选中
        /// </summary>
        private void OnActionRequest()
        {
            // The type travels as the event's payload, and the BackgroundSelected handler reads it
            // back with a cast.
            UIEventArgs e = new UIEventArgs(eActionType.BackgroundSelected, this.Type);
            UIEventProcessor processor = UIEventProcessor.GetInstance();
            processor.FireUIEvent(e);
        }
        #endregion
    }
}
