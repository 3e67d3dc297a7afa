/*
 * Holds toolbar state for binding: three commands and two properties, ShowAllFunction and
 * CreateMeetingPermissionCode, whose setters raise change notifications. The constructor assigns
 * nothing, so the commands stay null until outside code sets them.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using log4net;
using System.Windows;
using System.Windows.Input;
using CalviVel.Controls.Commands;

namespace CalviVel.ViewModels.Toolbar
{
    public class FunctionViewModel : NotificationObject
    {
        /// <summary>
        /// Create Meeting 
        /// </summary>
        public ICommand CreateMeeting { get; set; }

        /// <summary>
        /// Join Meeting
        /// </summary>
        public ICommand JoinMeeting { get; set; }

        /// <summary>
        /// Sreen Snap
        /// </summary>
        public ICommand ScreenSnap { get; set; }

        private bool _ShowAllFunction;

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ShowAllFunction
        {
            get { return _ShowAllFunction; }
            set
            {
                _ShowAllFunction = value;
                this.RaisePropertyChanged("ShowAllFunction");
            }
        }

        private string _CreateMeetingPermissionCode;

        /// <summary>
        /// Stored and announced only; nothing in this class reads it.
        /// </summary>
        public string CreateMeetingPermissionCode
        {
            get { return _CreateMeetingPermissionCode; }
            set 
            { 
                _CreateMeetingPermissionCode = value;
                this.RaisePropertyChanged("CreateMeetingPermissionCode");
            }
        }

        public FunctionViewModel()
        {
        }
    }
}
