/*
 * Holds the texts shown in the meeting information dialog and the fields of one conference entry,
 * and notifies bindings through RaisePropertyChanged with literal property names. Running the
 * ConfirmMeeting command sets IsAddShare to false and then to true. The IsAddShare setter invokes
 * IsAddShareEvent whenever it receives true, so each confirmation reaches whoever subscribed to
 * that event. The conference-entry fields at the end are plain auto-properties and raise no change
 * notification.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace CalviVel.ViewModels.Video
{
    /// <summary>
    /// 会议信息话框viewmodel
    /// </summary>
    public class MeetingInfoViewModel : Utility.NotifyBase
    {
        private ICommand confirmMeeting;

        /// <summary>
        /// Built lazily on the first read, so bindings share one DelegateCommand instance unless
        /// the setter replaces it.
        /// </summary>
        public ICommand ConfirmMeeting
        {
            get { if (confirmMeeting == null)
                    { confirmMeeting = new DelegateCommand(OnConfirmMeetingExecute); } return confirmMeeting; }
            set { confirmMeeting = value;
            RaisePropertyChanged("ConfirmMeeting");
            }
        }

        /// <summary>
        /// Sets false first so that listeners see a real change to true even when IsAddShare was
        /// already true. The false step raises only PropertyChanged; IsAddShareEvent fires once, on
        /// the true step.
        /// </summary>
        private void OnConfirmMeetingExecute()
        {
            IsAddShare = false;
            IsAddShare = true;
        }

        public System.Windows.UIElement view;


        #region 公共类基础属性

        /// <summary>
        /// Every notifying property here passes its own name as a string literal, so renaming a
        /// property means changing the string too, or bindings stop updating.
        /// </summary>
        private string meetingTheme;/// <summary>
                                    /// 主题内容
                                    ///</summary>
        public string MeetingTheme
        {
            get { return meetingTheme; }
            set { meetingTheme = value;
            RaisePropertyChanged("MeetingTheme");
            }
        }

        private string meetingInitTheme;/// <summary>
                                        /// 初始主题内容
                                        ///</summary>
        public string MeetingInitTheme
        {
            get { return meetingInitTheme; }
            set { meetingInitTheme = value;
            RaisePropertyChanged("MeetingInitTheme");
            }
        }


        private string meetingTime;/// <summary>
                                   /// 开始时间
                                   ///</summary>
        public string MeetingTime
        {
            get { return meetingTime; }
            set { meetingTime = value;
            RaisePropertyChanged("MeetingTime");
            }
        }


        private string meetingDueTime;/// <summary>
                                      /// 结束时间
                                      ///</summary>
        public string MeetingDueTime
        {
            get { return meetingDueTime; }
            set { meetingDueTime = value;
            RaisePropertyChanged("MeetingDueTime");
            }
        }


        private string meetingCount;/// <summary>
                                    /// 会议人数
                                    ///</summary>
        public string MeetingCount
        {
            get { return meetingCount; }
            set { meetingCount = value;
            RaisePropertyChanged("MeetingCount");
            }
        }


        private string signInPerson;/// <summary>
                                    /// 签入人员
                                    ///</summary>
        public string SignInPerson
        {
            get { return signInPerson; }
            set { signInPerson = value;
            RaisePropertyChanged("SignInPerson");
            }
        }


        private string signOutPerson;/// <summary>
                                     /// 签出人员
                                     ///</summary>
        public string SignOutPerson
        {
            get { return signOutPerson; }
            set { signOutPerson = value;
            RaisePropertyChanged("SignOutPerson");
            }
        }


        private string absentee;/// <summary>
                                /// 未签到人数
                                ///</summary>
        public string Absentee
        {
            get { return absentee; }
            set { absentee = value;
            RaisePropertyChanged("Absentee");
            }
        }


        private string meetingPlace;/// <summary>
                                    /// 会议地点
                                    ///</summary>
        public string MeetingPlace
        {
            get { return meetingPlace; }
            set { meetingPlace = value;
            RaisePropertyChanged("MeetingPlace");
            }
        }


        private string meetingRecord;/// <summary>
                                     /// 记录人
                                     ///</summary>
        public string MeetingRecord
        {
            get { return meetingRecord; }
            set { meetingRecord = value;
            RaisePropertyChanged("MeetingRecord");
            }
        }


        private string remarks;/// <summary>
                               /// 备注
                               ///</summary>
        public string Remarks
        {
            get { return remarks; }
            set { remarks = value;
            RaisePropertyChanged("Remarks");
            }
        }
        /// <summary>
        /// Invoked with null sender and null arguments, so handlers cannot learn the source or the
        /// value from its parameters.
        /// </summary>
        public EventHandler IsAddShareEvent;
        /// <summary>
        /// Starts true, so reading IsAddShare before any confirmation already gives true.
        /// </summary>
        private bool isAddShare=true;
        public bool IsAddShare
        {
            get { return isAddShare; }
            // The setter always raises PropertyChanged, even when the value does not change. The
            // event fires only for true and only if a handler is attached; setting false never
            // invokes it.
            set {
                isAddShare = value; RaisePropertyChanged("IsAddShare");
                if (IsAddShareEvent != null)
                {
                    if (value)
                    {
                        IsAddShareEvent(null,null);
                    }
                }
            }
        }

        #endregion

        #region 会议列表 (a conference as the meeting "more" menu lists it)

        /// <summary>
        /// Like the other members of this region, a plain auto-property: changing it after binding
        /// does not refresh the UI.
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>"2": running and unlocked.</summary>
        public string ConferenceState { get; set; }

        public string Station { get; set; }

        public string ConferenceNum { get; set; }

        public string Level { get; set; }

        #endregion

    }
}
