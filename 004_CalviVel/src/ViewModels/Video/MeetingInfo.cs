/*
 * Holds the fields of a meeting-information form and exposes a confirm command that signals
 * listeners through IsAddShareEvent. Each text property only stores its value and raises no change
 * notification, so a bound view sees whatever the values are when it reads them. Confirming sets
 * IsAddShare, whose setter invokes the event whenever true is assigned. MeetingSumary and
 * MeetingInfoResult are plain field holders grouping a meeting's summary with its member count and
 * sign-in and sign-out lists.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Video
{
    public class MeetingInfoViewModel : NotifyBase
    {
        ICommand m_ConfirmMeeting;
        //关闭弹出窗口
        public UIElement view = null;

        private string meetingTheme;

        public string MeetingTheme
        {
            get { return meetingTheme; }
            set { meetingTheme = value; }
        }
        private string meetingInitTheme;

        public string MeetingInitTheme
        {
            get { return meetingInitTheme; }
            set { meetingInitTheme = value; }
        }
        private string meetingTime;

        public string MeetingTime
        {
            get { return meetingTime; }
            set { meetingTime = value; }
        }
        private string meetingDueTime;

        public string MeetingDueTime
        {
            get { return meetingDueTime; }
            set { meetingDueTime = value; }
        }
        private string meetingCount;

        public string MeetingCount
        {
            get { return meetingCount; }
            set { meetingCount = value; }
        }
        private string signInPerson;

        public string SignInPerson
        {
            get { return signInPerson; }
            set { signInPerson = value; }
        }
       
        private string signOutPerson;

        public string SignOutPerson
        {
            get { return signOutPerson; }
            set { signOutPerson = value; }
        }
        private string absentee;

        public string Absentee
        {
            get { return absentee; }
            set { absentee = value; }
        }
        private string meetingPlace;

        public string MeetingPlace
        {
            get { return meetingPlace; }
            set { meetingPlace = value; }
        }
        private string meetingRecord;

        public string MeetingRecord
        {
            get { return meetingRecord; }
            set { meetingRecord = value; }
        }
        private string remarks;

        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }
        /// <summary>
        /// This is a public delegate field, not an event, so any holder can assign or invoke it
        /// directly; the setter below copies it to a local before the null check so the value
        /// cannot change between the check and the call.
        /// </summary>
        public System.EventHandler IsAddShareEvent;
        private bool isAddShare;

        public bool IsAddShare
        {
            get { return isAddShare; }
            set
            {
                isAddShare = value;
                System.EventHandler handler = IsAddShareEvent;
                // Assigning false only stores the value; assigning true raises the event every
                // time, even when the flag was already true.
                if (value && handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

       public ICommand ConfirmMeeting
        {
            // Created on first read and cached, unless the setter has already supplied a command.
            get { if (m_ConfirmMeeting == null) 
                    { m_ConfirmMeeting = new DelegateCommand(OnConfirmMeetingExecute); } return m_ConfirmMeeting; }
            set { m_ConfirmMeeting = value; }
        }
    
        public MeetingInfoViewModel()
        {
        }
        private void OnConfirmMeetingExecute()
        {
            // The false step does nothing beyond storing the value; the true assignment then
            // raises IsAddShareEvent once per confirm and leaves the flag set.
            IsAddShare = false;
            IsAddShare = true;
        }
    }

    public class MeetingSumary
    {
        public string sysId;
        public string theme;
        public string meetingSysId;
        public string startTime;
        public string endTime;
        public string absenceList;
        public string room;
        public string summary;
        public string note;
    }
     
    /// <summary>
    /// memberCount is a string rather than a number, so any arithmetic on it needs parsing first.
    /// </summary>
    public class MeetingInfoResult
    {
        public MeetingSumary meetingSummary;
        public string memberCount;
        public string signInList;
        public string signOutList;
    }
}
