/*
 * Binds the device toggles to the live-room APIs: each setter stores the flag, passes it to the
 * API for the play stream, the publish stream or the camera, then raises PropertyChanged.
 */
namespace CalviVel.ViewModels.Video
{
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.ViewModel;
    using Mirivan.LiveRoom;
    using VBoard.Properties;

    public class DeviceSettingViewModel : NotificationObject
    {
        /// <summary>
        /// Held here and on at start; unlike the microphone and camera it is not kept in Global.
        /// </summary>
        private bool speakerEnabled = true;

        public bool SpeakerEnabled
        {
            get { return this.speakerEnabled; }
            set
            {
                this.speakerEnabled = value;
                MirivanAVRoomApi.Instance.EnableSpeaker(Constants.ZEGOAV_PLAYSTREAMID, value);
                this.RaisePropertyChanged("SpeakerEnabled");
            }
        }

        /// <summary>The board's microphone (Global.EnableMic: on at start).</summary>
        public bool MicrophoneEnabled
        {
            get { return Global.EnableMic; }
            set
            {
                // Global is written before the API call, so the getter reports the new value from
                // then on.
                Global.EnableMic = value;
                MirivanAVRoomApi.Instance.EnableMicrophone(Constants.ZEGOAV_PUBLISHSTREAMID, value);
                this.RaisePropertyChanged("MicrophoneEnabled");
            }
        }

        /// <summary>The board's camera (Global.EnableCamera: off at start).</summary>
        public bool CameraEnabled
        {
            get { return Global.EnableCamera; }
            set
            {
                Global.EnableCamera = value;
                MirivanAVApi.Instance.EnableCamera(value);
                this.RaisePropertyChanged("CameraEnabled");
            }
        }
    }
}
