/*
 * Keeps the meeting tips text in step with screen sharing. The constructor subscribes to UIEvent
 * on GlobalDispatcher, and a StartScreenShare or StopScreenShare event rebuilds MeetingTipsInfo
 * from Global's current sharing state. TileCommand flips ShowMeetingTips and sets TileThickness.
 * Until the first sharing event, MeetingTipsInfo stays null.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;
using CalviVel.Events;
using CalviVel.Properties;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Video
{
    public class MeetingTipsViewModel : NotificationObject
    {
        private string _MeetingTipsInfo;

        private bool _ShowMeetingTips;

        private Visibility _lockMeeting;

        public string MeetingTipsInfo
        {
            get { return _MeetingTipsInfo; }
            set { _MeetingTipsInfo = value; RaisePropertyChanged("MeetingTipsInfo"); }
        }

        public bool ShowMeetingTips
        {
            get { return _ShowMeetingTips; }
            set { _ShowMeetingTips = value; RaisePropertyChanged("ShowMeetingTips"); }
        }

        public Visibility LockMeeting
        {
            get { return _lockMeeting; }
            set { _lockMeeting = value; RaisePropertyChanged("LockMeeting"); }
        }

        private Thickness _TileThickness;

        public Thickness TileThickness
        {
            get { return _TileThickness; }
            set { _TileThickness = value; RaisePropertyChanged("TileThickness"); }
        }

        public MeetingTipsViewModel()
        {
            RegisterEvent();
            TileCommand = new RelayCommand2((o) =>
            {
                // Each click sets the same -20 margin on every side. Toggling back does not
                // restore the earlier thickness.
                TileThickness = new Thickness(-20, -20, -20, -20);
                ShowMeetingTips = !ShowMeetingTips;
            });
        }

        private void RegisterEvent()
        {
            // Every published UIEvent reaches ProcessUIEvent, which ignores all types except the
            // two sharing ones.
            var c = GlobalDispatcher.GetEvent<UIEvent>().Subscribe((e) =>
            {
                ProcessUIEvent(e);
            }
);
        }

        /// <summary>
        /// Assigned once, in the constructor.
        /// </summary>
        public System.Windows.Input.ICommand TileCommand;

        private void ProcessUIEvent(UIEventArgs e)
        {
            // The text follows the screen sharing of the meeting.
            switch (e.Type)
            {
                case UIEventType.StartScreenShare:
                case UIEventType.StopScreenShare:
                    ProcessEvent();
                    break;
            }
        }

        private void ProcessEvent()
        {
            // Reads Global at event time rather than the event arguments, so start and stop both
            // just re-query. While sharing, the text is the sharing resource followed directly by
            // ConfID, with no separator added here.
            if (Global.instance().IsSharing())
            {
                MeetingTipsInfo = Resources.DataContext_MeetingTipsViewModel_Sharing + Global.instance().ConfID;
            }
            else
            {
                MeetingTipsInfo = Resources.DataContext_MeetingTipsViewModel_Idle;
            }
        }
    }
}
