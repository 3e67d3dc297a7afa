/*
 * Plays the shared screen of the meeting's sharing member into the view's player handle. Whenever
 * a handle is set or the stream is refreshed, it plays the stream in full-screen mode and stops it
 * otherwise.
 */
namespace CalviVel.Views.Video
{
    using System.Linq;
    using CalviVel.ViewModels.Video;
    using System;
    using VBoard.LiveService;
    using Unity;
    using System.Collections.Generic;
    using CalviVel.Data;
    using CalviVel.Utility;

    public class ScreenShareLayoutViewModel : BaseLayoutViewModel
    {
        private IntPtr _Handle;
        public IntPtr Handle
        {
            get { return _Handle; }
            // Each new handle triggers UpdateStream, which plays the shared screen into it.
            set { _Handle = value; UpdateStream(); }
        }
        bool refresh = false;

        /// <summary>
        /// The session assigned to this layout is the one that shares its screen.
        /// </summary>
        public override List<MeetingSession> AssignedSessions
        {
            // Only the member whose session id equals the meeting's screen-share stream id, so the
            // list is empty when nobody shares.
            get { return this.Meeting.SessionsSnap.Where(s => s.SessionId == this.Meeting.GetScreenShareStreamId()).ToList(); }
        }

        public override void UpdateStream()
        {
            PlayScreenShareStream();
        }

        void PlayScreenShareStream()
        {
            // Members with media off are dropped, and with none left nothing is played or stopped.
            var assignedSessions = View.ViewModel.AssignedSessions.Where(s => s.IsMediaOn).ToList();

            if (assignedSessions.Count <= 0)
                return;

            // Always uses the first cell, whose window id names the stream slot.
            VideoCellViewModel screenShareModel = View.ViewModel.VideoCellViewModels[0];
            if (View.is_full)
            {
                // Plays into the native player handle, narrowed to a 32-bit unsigned value.
                screenShareModel.StreamID = assignedSessions[0].SessionId;

                Global.UnityContainer.Resolve<ILiveService>()
                    .MirivanLiveWrapper
                    .mirivanPlayStream(screenShareModel.VideoWndId, (uint)Handle.ToInt32(), screenShareModel.StreamID);

            }
            else
            {
                Global.UnityContainer.Resolve<ILiveService>()
                    .MirivanLiveWrapper
                    .mirivanStopPlayStream(screenShareModel.VideoWndId);
            }

        }
    }
}
