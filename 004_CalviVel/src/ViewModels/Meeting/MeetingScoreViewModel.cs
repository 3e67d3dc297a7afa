/*
 * Holds four meeting scores and free-text feedback and exposes SaveCommand. The command hides the
 * feedback view, sends the scores when their sum is positive, and then leaves the current meeting
 * if it is the VIP meeting recorded on VBoardClient.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using VBoard.Command;
using VBoard.Commands;
using VBoard.Control;
using CalviVel.Utility;

namespace CalviVel.ViewModels.Meeting
{
    public class MeetingScoreViewModel : NotifyBase
    {
        public UIElement View { get; set; }

        public MeetingScoreViewModel()
        {
            InitMeetingScore();
        }

        //获取音频会议打分
        //获取视频会议打分
        //获取文档书写打分
        //获取任务协作打分

        private int _audioScore = 100;
        /// <summary>
        /// Starts at 100 while the other three scores start at 0, so by default the sum checked
        /// before sending is positive.
        /// </summary>
        public int audioScore
        {
            get { return _audioScore; }
            set { _audioScore = value; }
        }
        public int videoScore { get; set; }
        public int writeScore { get; set; }
        public int collaborativeScore { get; set; }
        #region 保存反馈
        public ICommand SaveCommand { get; set; }
        public string feedBack { get; set; }
        public string sysMeetingId { get; set; }
        private void InitMeetingScore()
        {
            Action action = () =>
            {
                Console.WriteLine("提交会议反馈" + audioScore + "" + videoScore + "" + writeScore + "" + collaborativeScore);
                Console.WriteLine("提交反馈信息" + feedBack);
                Window mainWindow = UI.GetMouseCapture();
                // The feedback flag is cleared on MainWindow when that is the captured window; any
                // other window is treated as a VIPMainWindow.
                if (mainWindow is MainWindow)
                {
                    MainWindow win = mainWindow as MainWindow;
                    View.Visibility = Visibility.Collapsed;
                    win.IsShowFeedBack = false;
                }
                else
                {
                    View.Visibility = Visibility.Collapsed;
                    VIPMainWindow win = mainWindow as VIPMainWindow;
                    win.IsShowFeedBack = false;
                }
                // Feedback text alone does not count: with all four scores at 0, nothing is sent.
                if (isScoreOrFeedBack())
                {
                    VBoardClient.sendMeetingScore(sysMeetingId, audioScore, videoScore, writeScore, collaborativeScore, feedBack);
                }
                // Leaves only when the current meeting's system ID matches VipMeetingSysId. In
                // that case it exits and clears the meeting, calls leaveMeeting, resets the stored
                // ID to an empty string and then disconnects from the meeting server.
                if (VBoardContext.Instance.CurrentMeeting != null && VBoardClient.VipMeetingSysId == VBoardContext.Instance.CurrentMeeting.sysMeetingId)
                {
                    VBoardContext.Instance.CurrentMeeting.exit();
                    VBoardContext.Instance.CurrentMeeting = null;
                    VBoardClient.leaveMeeting(null);
                    VBoardClient.VipMeetingSysId = "";
                    VBoardClient.disconnectMeetingServer();
                }
            };
            SaveCommand = new RelayCommand(action);
        }
        #endregion
        #region 判断是打分| 反馈
        /// <summary>
        /// Example: scores of 100, 0, 0 and 0 sum to 100, which is above 0, so this returns true.
        /// </summary>
        private bool isScoreOrFeedBack()
        {
            int score = 0;
            score = audioScore + writeScore + collaborativeScore + videoScore;
            if (score > 0)
            {
                return true;
            }
            Debug.WriteLine("没有进行打分反馈");
            return false;
        }
        #endregion
    }
}
