/*
 * Backs the post-meeting scoring form. The RefreashMeetingScoreUI event supplies the meeting id
 * and clears the video, writing and collaboration scores. SaveCommand runs Save, which validates
 * the scores, writes the feedback text to a temp file and posts both to feedBack/SubmitFeedBack
 * through the async ops call. The completion lambda closes the loading mask and reports the
 * outcome to MessengerClient.WebFeedBack. On success it deletes the file and dispatches
 * OnSubmitted to hide the view.
 */
#region

using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using VBoard.Model;
using CalviVel.Properties;
using CalviVel.Utility;
using VBoard.View.Meeting;
using RestSharp;

#endregion

namespace CalviVel.ViewModels.Meeting
{
    public class MeetingScoreViewModel : NotifyBase
    {
        private UIElement _view;

        private ICommand _saveCommand;

        private string _feedBack;
        private string _sysMeetingId;

        private int _audioScore;

        private int _videoScore;

        private int _writeScore;

        private int _collaborativeScore;

        /// <summary>
        ///  构造审视
        /// </summary>
        public MeetingScoreViewModel()
        {
            SaveCommand = new RelayCommand(Save);
            // Each raise points the form at a new meeting and zeroes these three scores, so the
            // previous rating does not pass the checks in Save.
            VBoard.View.Meeting.EventManager.RefreashMeetingScoreUI += s =>
            {
                sysMeetingId = s;
                videoScore = 0;
                collaborativeScore = 0;
                writeScore = 0;
            };
        }

        /// <summary>
        ///     UI元素
        /// </summary>
        public UIElement View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        ///     保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get { return _saveCommand; }
            set { _saveCommand = value; }
        }

        /// <summary>
        ///     提建议
        /// </summary>
        public string feedBack
        {
            get { return _feedBack; }
            set { _feedBack = value; }
        }

        /// <summary>
        ///     会议号
        /// </summary>
        public string sysMeetingId
        {
            get { return _sysMeetingId; }
            set { _sysMeetingId = value; }
        }

        /// <summary>
        ///     音频质量
        /// </summary>
        public int audioScore
        {
            get { return _audioScore; }
            set { _audioScore = value; }
        }

        /// <summary>
        ///     视频质量
        /// </summary>
        public int videoScore
        {
            get { return _videoScore; }
            set { _videoScore = value; }
        }

        /// <summary>
        ///     画笔
        /// </summary>
        public int writeScore
        {
            get { return _writeScore; }
            set { _writeScore = value; }
        }

        /// <summary>
        ///     协同操作
        /// </summary>
        public int collaborativeScore
        {
            get { return _collaborativeScore; }
            set { _collaborativeScore = value; }
        }

        /// <summary>
        ///     评分
        /// </summary>
        private void Save()
        {
            // Checks run in this order and stop at the first score that is zero or negative, so
            // one warning shows per click. The audio score and the feedback text are not checked.
            if (collaborativeScore <= 0)
            {
                VBoardMessageBox.Show("请为协同操作打分！", "请完善会议审视", MessageButton.OK,
                    MessageImage.Warning);
                return;
            }
            if (writeScore <= 0)
            {
                VBoardMessageBox.Show("请为画笔打分！", "请完善会议审视", MessageButton.OK, MessageImage.Warning);
                return;
            }

            if (videoScore <= 0)
            {
                VBoardMessageBox.Show("请为视频质量打分！", "请完善会议审视", MessageButton.OK, MessageImage.Warning);
                return;
            }

            // The mask opened here is closed again in both branches of the completion lambda.
            VBoardService.loadingMeeting(RuntimeContext.User.ID, "提交中...");
            // GetTempFileName creates a file and returns its path. Appending .txt gives a new
            // path, such as tmpA1.tmp.txt, which StreamWriter creates and which is later uploaded
            // and deleted.
            var fileName = Path.GetTempFileName() + ".txt";
            // Closed before the request is built, so the text is flushed to disk before the upload
            // reads the file.
            var writer = new StreamWriter(fileName);
            writer.Write(feedBack);
            writer.Close();

            var request = RequestFactory.Create("feedBack/SubmitFeedBack", Method.POST);
            request.AddHeader("token", RuntimeContext.User.ActionInvoker.AccessToken);
            request.AddParameter("sysMeetingId", sysMeetingId);
            request.AddParameter("userID", RuntimeContext.User.ID);
            request.AddParameter("audioScore", audioScore);
            request.AddParameter("videoScore", videoScore);
            // writeScore is sent as whiteboardScore and collaborativeScore as editBoardScore.
            request.AddParameter("whiteboardScore", writeScore);
            request.AddParameter("editBoardScore", collaborativeScore);
            request.AddParameter("type", "0");
            // Client local time at the moment of submission.
            request.AddParameter("createTime", DateTime.Now);
            request.AddFile("file", fileName);
            RuntimeContext.VBoardClient.OPSInvokeAsync(request,
                (r, h) =>
                {
                    // Any status other than 200 counts as failure; the view stays open, so the
                    // user can press save again.
                    int code = r.StatusCode;
                    if (code != 200)
                    {
                        VBoardService.closeLoadingMeeting();
                        VBoardMessageBox.Show(Resources.LIVE_NET_ERROR, Resources.TITLE, MessageButton.OK,
                            MessageImage.Error);
                        Messenger.MessengerClient.WebFeedBack(false);
                        return;
                    }
                    File.Delete(fileName);
                    Messenger.MessengerClient.WebFeedBack(true);
                    VBoardService.closeLoadingMeeting();
                    // Marshalled through the dispatcher so the visibility change and the dialog in
                    // OnSubmitted run on the UI thread; null is passed as the event args.
                    base.Dispatcher.BeginInvoke(new Action<AsyncCompletedEventArgs>(OnSubmitted), new object[]
                    {
                        null
                    });
                });
        }

        /// <summary>
        ///     评分完毕
        /// </summary>
        /// <param name="e">异步处理信息</param>
        private void OnSubmitted(AsyncCompletedEventArgs e)
        {
            // The scoring view closes once the score was taken.
            if (View != null)
            {
                View.Visibility = Visibility.Collapsed;
            }
            VBoardMessageBox.Show("   提交成功，感谢您的反馈!   ", Resources.TITLE, MessageButton.OK, MessageImage.Information);
        }
    }
}
