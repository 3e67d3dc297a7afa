/*
 * Drives a toolbar's document popup, its canvas-lock toggle, and two meeting panels for creating
 * and joining. The constructor subscribes to the shared UIEvent through the service locator and
 * wires the two commands, RaiseDocumentPopup and LockCanvasCommand, to private toggles. The canvas
 * lock lives in two fields: IsLockCanvas holds the value without notifying, and LockCanvas copies
 * it into IsLockCanvasData, which does raise PropertyChanged. The create and join panels exclude
 * each other, so opening one closes the other, and each toggles its panel's CenterViewOpendCount
 * between 2 and 0.
 */
using CommonServiceLocator;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using CalviVel.Events;
using CalviVel.Utility;
using CalviVel.ViewModels.Toolbar;
using System;
using InkPad.Common;

namespace CalviVel.ViewModels.Document
{
    public class FileAccessToolViewModel : NotificationObject
    {

        /// <summary>
        /// After LockCanvas runs, this field and _IsLockCanvasdata hold the same value, but code
        /// that sets IsLockCanvas directly leaves them apart.
        /// </summary>
        private bool _IsLockCanvas = false;
        private bool _IsDocumentPopupOpened = false;
        private System.Windows.Input.ICommand _RaiseDocumentPopup;
        private System.Windows.Input.ICommand _LockCanvasCommand;
        private bool _IsCreateMeetingViewOpend;
        private bool _IsJoinMeetingViewOpend;
        /// <summary>
        /// Made once in the constructor and reused, so each opening of the create panel resets
        /// fields on the same instance.
        /// </summary>
        private CreateMeetingExViewModel _CreateMeetingViewModel;
        /// <summary>
        /// Null until RaiseJoinMeetingView runs, which puts a new instance here on every call.
        /// </summary>
        private JoinMeetingViewExViewModel _JoinMeetingViewModel;
        /// <summary>
        /// Kept in _IsLockCanvas; raises no notification (IsLockCanvasData does).
        /// </summary>
        public bool IsLockCanvas
        {
            get
            {
                return _IsLockCanvas;
            }
            set
            {
                _IsLockCanvas = value;
            }
        }

        
        public bool IsDocumentPopupOpened
        {
            get
            {
                return _IsDocumentPopupOpened;
            }
            set
            {
                _IsDocumentPopupOpened = value;
                RaisePropertyChanged("IsDocumentPopupOpened");
            }
        }

        public System.Windows.Input.ICommand RaiseDocumentPopup
        {
            get
            {
                return _RaiseDocumentPopup;
            }
            set
            {
                _RaiseDocumentPopup = value;
            }
        }

        public System.Windows.Input.ICommand LockCanvasCommand
        {
            get
            {
                return _LockCanvasCommand;
            }
            set
            {
                _LockCanvasCommand = value;
            }
        }
        public bool IsCreateMeetingViewOpend
        {
            get
            {
                return _IsCreateMeetingViewOpend;
            }
            set
            {
                _IsCreateMeetingViewOpend = value;
                RaisePropertyChanged("IsCreateMeetingViewOpend");
            }
        }
        public bool IsJoinMeetingViewOpend
        {
            get
            {
                return _IsJoinMeetingViewOpend;
            }
            set
            {
                _IsJoinMeetingViewOpend = value;
                RaisePropertyChanged("IsJoinMeetingViewOpend");
            }
        }
        public CreateMeetingExViewModel CreateMeetingViewModel
        {
            get
            {
                return _CreateMeetingViewModel;
            }
            set
            {
                _CreateMeetingViewModel = value;
                RaisePropertyChanged("CreateMeetingViewModel");
            }
        }
        public JoinMeetingViewExViewModel JoinMeetingViewModel
        {
            get
            {
                return _JoinMeetingViewModel;
            }
            set
            {
                _JoinMeetingViewModel = value;
                RaisePropertyChanged("JoinMeetingViewModel");
            }
        }

        bool _IsLockCanvasdata = false;
        public bool IsLockCanvasData
        {
            get
            {
                return _IsLockCanvasdata;
            }
            set
            {
                // The logger scope covers only the assignment, so PropertyChanged is raised after
                // the logger has been disposed.
                using (ActionLog.CreateLogger())
                    _IsLockCanvasdata = value;
                RaisePropertyChanged("IsLockCanvasData");
            }
        }

        private System.Windows.Visibility _IsHost;

        /// <summary>
        /// Raises no PropertyChanged, so a binding picks up a new value only when it reads the
        /// property again. The only write shown is the IsHost UI event, which sets Visible and
        /// never clears it.
        /// </summary>
        public System.Windows.Visibility IsHost
        {
            get { return _IsHost; }
            set { using (var logger = ActionLog.CreateLogger())
                _IsHost = value; }
        }


        public FileAccessToolViewModel()
        {
            // The lambda routes every published UIEvent to OnUIEvent, so each instance of this
            // class reacts to every publish from the moment it is built.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<UIEvent>().Subscribe((x => this.OnUIEvent(x)));
            this.RaiseDocumentPopup = new DelegateCommand(RaiseDocumentPopuo);
            this.LockCanvasCommand = new DelegateCommand(LockCanvas);
            this.CreateMeetingViewModel = new CreateMeetingExViewModel();
        }

        private void OnUIEvent(UIEventArgs e)
        {
            switch (e.Type)
            {
                // Only the IsHost type is handled, and every other UIEventType falls through with
                // no effect.
                case UIEventType.IsHost:
                    IsHost = System.Windows.Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// Flips the lock and copies it to IsLockCanvasData.
        /// </summary>
        private void LockCanvas()
        {
            // For example, when the lock is false a call makes IsLockCanvas true and
            // IsLockCanvasData true, and only IsLockCanvasData notifies the view.
            this.IsLockCanvas = !this.IsLockCanvas;        
            this.IsLockCanvasData = this.IsLockCanvas;
        }

        private void RaiseCreateMeetingView()
        {
            // Closing the join panel first keeps the two meeting panels from both being open.
            if (this.IsJoinMeetingViewOpend)
                this.IsJoinMeetingViewOpend = false;

            // On opening, the count is set to 2 and the conference number is copied from the
            // global meeting number. CreateMeetingViewModel is made in the constructor.
            if (!this.IsCreateMeetingViewOpend)
            {
                this.CreateMeetingViewModel.CenterViewOpendCount = 2;
                this.IsCreateMeetingViewOpend = true;
                this.CreateMeetingViewModel.IsInitaled = false;
                this.CreateMeetingViewModel.ConferenceNo = GlobalParams.Instance.MeetingNumber;
            }
            else
            {
                this.CreateMeetingViewModel.CenterViewOpendCount=0;
                this.IsCreateMeetingViewOpend = false;
            }
        }
        private void RaiseJoinMeetingView()
        {
            // The create panel closes before the join panel is toggled, which mirrors
            // RaiseCreateMeetingView.
            if (this.IsCreateMeetingViewOpend)
                this.IsCreateMeetingViewOpend = false;

            // The view model is replaced before the open check, so even a closing call swaps in a
            // fresh instance and then sets its count to 0.
            this.JoinMeetingViewModel = new JoinMeetingViewExViewModel(1);
            if (!this.IsJoinMeetingViewOpend)
            {
                this.JoinMeetingViewModel.CenterViewOpendCount = 2;
                this.IsJoinMeetingViewOpend = true;
            }
            else
            {
                this.JoinMeetingViewModel.CenterViewOpendCount=0;
                this.IsJoinMeetingViewOpend = false;
            }
        }
        private void RaiseDocumentPopuo()
        {
            // Each run of RaiseDocumentPopup flips the flag, so two runs in a row open and then
            // close the popup.
            this.IsDocumentPopupOpened = !this.IsDocumentPopupOpened;
        }
    }
}
