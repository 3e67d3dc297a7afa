/*
 * Declares the enums for channels, devices, roles, messages, video, audio and update kinds used by
 * the live room requests and callbacks. Several start at 1 or above, so their default value 0 has
 * no named member.
 */
namespace Mirivan.LiveRoom
{
    // Each enum here is cast 1:1 to its native counterpart, so the values are the native ones.

    public enum PublishChannelIndex
    {
        /// <summary>
        /// Also used as the int key of the preview snapshot map, so MAIN and AUX requests are
        /// tracked apart.
        /// </summary>
        PUBLISH_CHN_MAIN = 0,
        PUBLISH_CHN_AUX = 1
    }

    public enum AudioDeviceType
    {
        AudioDevice_Input = 0,
        AudioDevice_Output = 1
    }

    public enum DeviceState
    {
        Device_Added = 0,
        Device_Deleted = 1
    }

    public enum VolumeType
    {
        Volume_EndPoint = 0,
        Volume_Simple = 1
    }

    public enum MirivanRoomRole
    {
        /// <summary>
        /// No member is 0, so an unset MirivanRoomRole field holds an unnamed value.
        /// </summary>
        Anchor = 1,
        Audience = 2
    }

    public enum MirivanPublishFlag
    {
        JoinPublish = 0,
        MixStream = 2,
        SingleAnchor = 4
    }

    public enum MirivanMessageType
    {
        MIRIVAN_MESSAGE_TYPE_TEXT = 1,
        MIRIVAN_MESSAGE_TYPE_PICTURE = 2,
        MIRIVAN_MESSAGE_TYPE_FILE = 3,
        MIRIVAN_MESSAGE_TYPE_OTHER = 100
    }

    public enum MirivanMessageCategory
    {
        MIRIVAN_MESSAGE_CATEGORY_CHAT = 1,
        MIRIVAN_MESSAGE_CATEGORY_SYSTEM = 2,
        MIRIVAN_MESSAGE_CATEGORY_OTHER = 100
    }

    public enum MirivanMessagePriority
    {
        /// <summary>
        /// Starts at 2; 0 and 1 are not named.
        /// </summary>
        MIRIVAN_MESSAGE_PRIORITY_DEFAULT = 2,
        MIRIVAN_MESSAGE_PRIORITY_HIGH = 3
    }

    public enum MirivanRelayType
    {
        /// <summary>
        /// The only member is 1; ForwardRelay casts the native relay type straight into this enum.
        /// </summary>
        MIRIVAN_RELAY_TYPE_NONE = 1
    }

    public enum MirivanVideoViewMode
    {
        MIRIVAN_VIDEO_VIEW_MODE_SCALE_ASPECT_FIT = 0,
        MIRIVAN_VIDEO_VIEW_MODE_SCALE_ASPECT_FILL = 1,
        MIRIVAN_VIDEO_VIEW_MODE_SCALE_TO_FILL = 2
    }

    public enum MirivanVideoMirrorMode
    {
        MIRIVAN_VIDEO_MIRROR_MODE_PREVIEW_MIRROR_PUBLISH_NO_MIRROR = 0,
        MIRIVAN_VIDEO_MIRROR_MODE_PREVIEW_CAPTURE_BOTH_MIRROR = 1,
        MIRIVAN_VIDEO_MIRROR_MODE_PREVIEW_CAPTURE_BOTH_NO_MIRROR = 2
    }

    public enum MirivanVideoEncoderRateControlStrategy
    {
        MIRIVAN_VIDEO_ENCODER_RATE_CONTROL_CBR = 0,
        MIRIVAN_VIDEO_ENCODER_RATE_CONTROL_CRF = 1
    }

    public enum MirivanTrafficControlMinVideoBitrateMode
    {
        MIRIVAN_TRAFFIC_CONTROL_MIN_VIDEO_BITRATE_NO_VIDEO = 0,
        MIRIVAN_TRAFFIC_CONTROL_MIN_VIDEO_BITRATE_ULTRA_LOW_FPS = 1
    }

    public enum MirivanCapturePipelineScaleMode
    {
        MIRIVAN_CAPTURE_PIPELINE_SCALE_MODE_PRE = 0,
        MIRIVAN_CAPTURE_PIPELINE_SCALE_MODE_POST = 1
    }

    public enum MirivanLatencyMode
    {
        MIRIVAN_LATENCY_MODE_NORMAL = 0,
        MIRIVAN_LATENCY_MODE_LOW = 1
    }

    public enum MirivanAudioDeviceMode
    {
        MIRIVAN_AUDIO_DEVICE_MODE_COMMUNICATION = 1,
        MIRIVAN_AUDIO_DEVICE_MODE_GENERAL = 2,
        MIRIVAN_AUDIO_DEVICE_MODE_AUTO = 3
    }

    public enum MirivanVideoStreamLayer
    {
        /// <summary>
        /// AUTO is -1, so it sorts below BASE and EXTEND.
        /// </summary>
        MIRIVAN_VIDEO_STREAM_LAYER_AUTO = -1,
        MIRIVAN_VIDEO_STREAM_LAYER_BASE = 0,
        MIRIVAN_VIDEO_STREAM_LAYER_EXTEND = 1
    }

    public enum MirivanUserUpdateFlag
    {
        MIRIVAN_USER_ADDED = 1,
        MIRIVAN_USER_DELETED = 2
    }

    public enum MirivanUserUpdateType
    {
        /// <summary>
        /// Arrives as the type argument of IMirivanIMCallback.OnUserUpdate.
        /// </summary>
        MIRIVAN_UPDATE_TOTAL = 1,
        MIRIVAN_UPDATE_INCREASE = 2
    }

    public enum MirivanStreamUpdateType
    {
        /// <summary>
        /// These two values arrive as the type argument of IMirivanRoomCallback.OnStreamUpdated.
        /// </summary>
        MIRIVAN_STREAM_ADDED = 2001,
        MIRIVAN_STREAM_DELETED = 2002
    }

    public enum MirivanAudioRecordMask
    {
        /// <summary>
        /// The values are the distinct bits 1, 2 and 4, with NONE as 0. The enum has no Flags
        /// attribute, so a combination such as 3 prints as a number.
        /// </summary>
        MIRIVAN_AUDIO_RECORD_NONE = 0,
        MIRIVAN_AUDIO_RECORD_CAP = 1,
        MIRIVAN_AUDIO_RECORD_RENDER = 2,
        MIRIVAN_AUDIO_RECORD_MIX = 4
    }
}
