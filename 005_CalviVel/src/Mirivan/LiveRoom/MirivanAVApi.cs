namespace Mirivan.LiveRoom
{
    using System;
    using System.Linq;
    using CalviVel.Audio;

    /// <summary>The result of an engine call.</summary>
    public enum MirivanReturn
    {
        MIRIVAN_OK = 0,
        MIRIVAN_FAILED = 1,
    }

    /// <summary>
    /// The engine: the SDK's room with its user, the meeting's room it joined, preview, volumes,
    /// and the device and play events the SDK reports (the SDK calls back on its own threads).
    /// </summary>
    public class MirivanAVApi : IMirivanLivePlayerCallback, IMirivanLivePublisherCallback
    {
        // The application's ID and sign given to InitSDK.
        private const uint AppID = 1;
        private static readonly byte[] AppSign = { 0x43, 0x56 };

        private bool initialized;

        public static MirivanAVApi Instance { get; } = new MirivanAVApi();

        private MirivanAVApi()
        {
            this.Room = new MirivanLiveRoom();
            this.Room.SetDeviceEventCallback(new DeviceStateCallback());
            this.Room.SetLivePlayerCallback(this);
            this.Room.SetLivePublisherCallback(this);
        }

        /// <summary>The SDK's room.</summary>
        public MirivanLiveRoom Room { get; private set; }

        /// <summary>A microphone or speaker was plugged in or removed.</summary>
        public event Action<AudioDeviceType, DeviceInfo, DeviceState> AudioDeviceStateChanged;

        /// <summary>A camera was plugged in or removed.</summary>
        public event Action<DeviceInfo, DeviceState> VideoDeviceStateChanged;

        /// <summary>A played stream's state: 0 when it plays, else the SDK's error.</summary>
        public event Action<int, string> PlayStateUpdated;

        /// <summary>A published stream's state: 0 when it is published, else the SDK's error.</summary>
        public event Action<int, string> PublishStateUpdated;

        /// <summary>The meeting's room joined last; null outside a room.</summary>
        public string GetLoggedInSessionID()
        {
            return this.LoggedInRoomID;
        }

        private string LoggedInRoomID { get; set; }

        /// <summary>
        /// Joins a room as the given user, starting the SDK first; the result comes to done.
        /// </summary>
        public bool LoginRoom(string roomID, string userID, string userName, OnLoginRoomDelegate done)
        {
            if (!MirivanLiveRoom.SetUser(userID, userName))
            {
                return false;
            }
            if (!this.initialized)
            {
                this.initialized = this.Room.InitSDK(AppID, AppSign);
            }
            this.LoggedInRoomID = roomID;
            return this.Room.LoginRoom(roomID, MirivanRoomRole.Anchor, done);
        }

        /// <summary>Leaves the room: publishing and playing stop.</summary>
        public bool LogoutRoom()
        {
            this.LoggedInRoomID = null;
            return this.Room.LogoutRoom();
        }

        /// <summary>The volume of a played stream; of every played stream for ZEGOAV_PLAYSTREAMID (null).</summary>
        public MirivanReturn SetPlayVolume(string streamID, int volume)
        {
            return Result(streamID == null ? this.Room.SetPlayVolume(volume) : this.Room.SetPlayVolume(volume, streamID));
        }

        /// <summary>The capture volume of the published stream: the chosen microphone's volume.</summary>
        public MirivanReturn SetCaptureVolume(string streamID, int volume)
        {
            string mic = AVEngineDevice.Instance.InputDeviceID;
            if (mic == null)
            {
                return MirivanReturn.MIRIVAN_FAILED;
            }
            this.Room.SetMicDeviceVolume(mic, volume);
            return Result(this.Room.GetMicDeviceVolume(mic) == volume);
        }

        /// <summary>The beauty features chosen for the camera.</summary>
        public int BeautifyFeature { get; private set; }

        /// <summary>Whether a custom capture source (the shared screen) replaces the camera.</summary>
        public bool CustomVideoCapture { get; private set; }

        /// <summary>The beauty features to apply to the camera (the SDK here has no filter: they are kept).</summary>
        public MirivanReturn EnableBeautifying(int feature)
        {
            this.BeautifyFeature = feature;
            return MirivanReturn.MIRIVAN_OK;
        }

        /// <summary>Whether the camera is replaced by a custom capture source (the shared screen).</summary>
        public MirivanReturn EnableCustomVideoCapture(bool enable)
        {
            this.CustomVideoCapture = enable;
            return MirivanReturn.MIRIVAN_OK;
        }

        /// <summary>The window the local preview is drawn in.</summary>
        public void SetLocalView(IntPtr handle)
        {
            this.Room.SetPreviewView(handle);
        }

        public MirivanReturn StartPreview()
        {
            return Result(this.Room.StartPreview());
        }

        public MirivanReturn EnableCamera(bool enable)
        {
            return Result(this.Room.EnableCamera(enable));
        }

        internal static MirivanReturn Result(bool ok)
        {
            return ok ? MirivanReturn.MIRIVAN_OK : MirivanReturn.MIRIVAN_FAILED;
        }

        internal void RaiseAudioDeviceStateChanged(AudioDeviceType deviceType, DeviceInfo deviceInfo, DeviceState state)
        {
            this.AudioDeviceStateChanged?.Invoke(deviceType, deviceInfo, state);
        }

        internal void RaiseVideoDeviceStateChanged(DeviceInfo deviceInfo, DeviceState state)
        {
            this.VideoDeviceStateChanged?.Invoke(deviceInfo, state);
        }

        #region IMirivanLivePlayerCallback, IMirivanLivePublisherCallback

        void IMirivanLivePlayerCallback.OnPlayStateUpdate(int stateCode, string streamID)
        {
            this.PlayStateUpdated?.Invoke(stateCode, streamID);
        }

        void IMirivanLivePlayerCallback.OnPlayQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS) { }

        void IMirivanLivePlayerCallback.OnRecvEndJoinLiveCommand(string fromUserID, string fromUserName, string roomID) { }

        void IMirivanLivePlayerCallback.OnInviteJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID) { }

        void IMirivanLivePlayerCallback.OnVideoSizeChanged(string streamID, int width, int height) { }

        void IMirivanLivePublisherCallback.OnPublishStateUpdate(int stateCode, string streamID, MirivanPublishingStreamInfo streamInfo)
        {
            this.PublishStateUpdated?.Invoke(stateCode, streamID);
        }

        void IMirivanLivePublisherCallback.OnJoinLiveRequest(int seq, string fromUserID, string fromUserName, string roomID) { }

        void IMirivanLivePublisherCallback.OnPublishQualityUpdate(string streamID, int quality, double videoFPS, double videoKBS) { }

        void IMirivanLivePublisherCallback.OnCaptureVideoSizeChanged(PublishChannelIndex index, int width, int height) { }

        void IMirivanLivePublisherCallback.OnCaptureVideoFirstFrame(PublishChannelIndex index) { }

        #endregion
    }

    /// <summary>The room's audio switches.</summary>
    public class MirivanAVRoomApi
    {
        public static MirivanAVRoomApi Instance { get; } = new MirivanAVRoomApi();

        public MirivanReturn EnableMicrophone(string streamID, bool enable)
        {
            return MirivanAVApi.Result(MirivanAVApi.Instance.Room.EnableMic(enable));
        }

        public MirivanReturn EnableSpeaker(string streamID, bool enable)
        {
            return MirivanAVApi.Result(MirivanAVApi.Instance.Room.EnableSpeaker(enable));
        }
    }

    /// <summary>The devices: microphones (input), speakers (output) and cameras, and the ones chosen.</summary>
    public class AVEngineDevice
    {
        private string inputDeviceID;

        public static AVEngineDevice Instance { get; } = new AVEngineDevice();

        private static MirivanLiveRoom Room
        {
            get { return MirivanAVApi.Instance.Room; }
        }

        /// <summary>The chosen microphone; the first one until one is chosen, null with none.</summary>
        public string InputDeviceID
        {
            get { return this.inputDeviceID ?? this.GetInputEndpointDevices().Select(d => d.deviceID).FirstOrDefault(); }
        }

        public DeviceInfo[] GetOutputEndpointDevices()
        {
            return Room.GetAudioDeviceList(AudioDeviceType.AudioDevice_Output);
        }

        public DeviceInfo[] GetInputEndpointDevices()
        {
            return Room.GetAudioDeviceList(AudioDeviceType.AudioDevice_Input);
        }

        public DeviceInfo[] GetVideoCaptureDevices()
        {
            return Room.GetVideoDeviceList();
        }

        public MirivanReturn SetOutputDeviceByID(string deviceID)
        {
            return MirivanAVApi.Result(Room.SetAudioDevice(AudioDeviceType.AudioDevice_Output, deviceID));
        }

        public MirivanReturn SetInputDeviceByID(string deviceID)
        {
            bool ok = Room.SetAudioDevice(AudioDeviceType.AudioDevice_Input, deviceID);
            if (ok)
            {
                this.inputDeviceID = deviceID;
            }
            return MirivanAVApi.Result(ok);
        }

        public MirivanReturn SetVideoCaptureDeviceByID(string deviceID)
        {
            return MirivanAVApi.Result(Room.SetVideoDevice(deviceID));
        }

        /// <summary>Full screen fills the preview (cropping); otherwise the picture fits in it.</summary>
        public MirivanReturn SetVideoCaptureFullScreen(bool fullScreen)
        {
            return MirivanAVApi.Result(Room.SetPreviewViewMode(fullScreen
                ? MirivanVideoViewMode.MIRIVAN_VIDEO_VIEW_MODE_SCALE_ASPECT_FILL
                : MirivanVideoViewMode.MIRIVAN_VIDEO_VIEW_MODE_SCALE_ASPECT_FIT));
        }
    }

    /// <summary>Isolation of the teacher's (this board's) sound: echo cancellation of what the speakers play.</summary>
    public class IsolationManager
    {
        public static IsolationManager Instance { get; } = new IsolationManager();

        public MirivanReturn EnableIsolationForTeacher(bool enable)
        {
            return MirivanAVApi.Result(MirivanAVApi.Instance.Room.EnableAEC(enable));
        }
    }
}
