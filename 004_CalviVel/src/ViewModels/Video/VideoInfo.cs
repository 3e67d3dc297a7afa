/*
 * Plain holder of one session's audio and video on/off state, keyed by SessionId. Its properties
 * raise no change notifications.
 */
namespace CalviVel.ViewModels.Video
{
    public class VideoInfo
    {
        private string _SessionId;

        public string SessionId { get { return _SessionId; } set { _SessionId = value; } }

        private bool _IsAudioOn;

        public bool IsAudioOn { get { return _IsAudioOn; } set { _IsAudioOn = value; } }

        private bool _IsVideoOn;

        public bool IsVideoOn { get { return _IsVideoOn; } set { _IsVideoOn = value; } }
    }
}
