namespace CalviVel.Views.Video
{
    using System.Linq;
    using CalviVel.ViewModels.Video;
    using System;
    using VBoard.LiveService;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// View model for the screen-share layout; it renders through the window handle given by its
    /// view.
    /// </summary>
    public class ScreenShareLayoutViewModel : BaseLayoutViewModel
    {
        private IntPtr _Handle;
        public IntPtr Handle
        {
            get { return _Handle; }
            // Each new handle triggers UpdateStream, which this class overrides to return at once.
            set { _Handle = value; UpdateStream(); }
        }
        bool refresh = false;

        public override void UpdateStream()
        {
            return;
        }

        void PlayScreenShareStream()
        {
            var assignedSessions = View.ViewModel.AssignedSessions.Where(s => s.IsMediaOn).ToList();

            if (assignedSessions.Count <= 0)
                return;

            VideoCellViewModel screenShareModel = View.ViewModel.VideoCellViewModels[0];
            if (View.is_full)
            {
                screenShareModel.StreamID = assignedSessions[0].SessionId;

                Center.Container.Resolve<ILiveService>()
                    .MirivanLiveWrapper
                    .mirivanPlayStream(screenShareModel.VideoWndId, (uint)Handle.ToInt32(), screenShareModel.StreamID);

            }
            else
            {
                Center.Container.Resolve<ILiveService>()
                    .MirivanLiveWrapper
                    .mirivanStopPlayStream(screenShareModel.VideoWndId);
            }

        }
    }
}
