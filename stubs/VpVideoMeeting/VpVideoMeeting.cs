// Stands in for the video-meeting engine (not part of this repository) as the program's App
// sees it: one engine per process whose PublishStreamStarted event reports that this client
// started publishing a stream (a shared screen). The engine is not here, so the event is raised
// only through RaisePublishStreamStarted, where the engine would report it.
namespace VPCommonTool
{
    using System;

    public class VpVideoMeeting
    {
        private static readonly VpVideoMeeting instance = new VpVideoMeeting();

        public static VpVideoMeeting Instance
        {
            get { return instance; }
        }

        public event EventHandler PublishStreamStarted;

        public void RaisePublishStreamStarted()
        {
            this.PublishStreamStarted?.Invoke(this, EventArgs.Empty);
        }
    }
}
