// Stands in for the video-meeting engine's PublishStreamStarted event.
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
