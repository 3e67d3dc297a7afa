using System.Runtime.InteropServices;

// The native SDK's types as the wrapper sees them: pointer targets and enums cast 1:1 to the
// managed ones. Sizes are the 32-bit layouts the wrapper's offsets use; the stand-in in
// stubs/mirivan-native lays them out the same way.

namespace MIRIVAN.AV
{
    internal enum PublishChannelIndex { Main = 0, PUBLISH_CHN_MAIN = Main }
    internal enum VideoStreamLayer { Auto = -1 }
    internal enum AudioDeviceType { }
    internal enum DeviceState { }
    internal enum VolumeType { }
    internal enum MirivanAVAPIAudioDeviceMode { }
    internal enum MirivanAVAPILatencyMode { }
    internal enum MirivanCapturePipelineScaleMode { }
    internal enum MirivanTrafficControlMinVideoBitrateMode { }
    internal enum MirivanVideoCodecAvc { }
    internal enum MirivanVideoEncoderRateControlStrategy { }
    internal enum MirivanVideoMirrorMode { }
    internal enum VideoExternalRenderType { }

    /// <summary> id char[512] at 0, name char[512] at 512. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1024)] internal struct DeviceInfo { }
    /// <summary> count at 0, up to 10 key pointers at 4 and value pointers at 44. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 84)] internal struct EventInfo { }
    /// <summary> error at 0; noExist count 4, pointers 8; rtmp 1080/1120, flv 1124/1164, hls 1168/1208. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1212)] internal struct MirivanMixStreamResult { }
    /// <summary> uint id at 0, byte level at 4. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SoundLevelInfo { }
    /// <summary> Laid out by NativeMethods.MixStreamConfigInit and MirivanMixStream.MixStream. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 576)] internal struct MirivanCompleteMixStreamConfig { }
    internal struct MirivanStreamRelayCDNInfo { }
    internal struct IMirivanAudioRecordCallback { }
    internal struct IMirivanDeviceStateCallback { }
    internal struct IMirivanLiveEventCallback { }
}

namespace MIRIVAN.LIVEROOM
{
    internal struct IRoomCallback { }
    internal struct ILivePlayerCallback { }
    internal struct ILivePublisherCallback { }
    internal struct IIMCallback { }
    internal struct IAVEngineCallback { }
    internal struct IRelayCallback { }
    internal struct IReliableMessageCallback { }
    internal struct MirivanPlayQuality { }
    internal struct MirivanPublishQuality { }
    internal enum MirivanVideoViewMode { }
}

namespace MIRIVAN.ROOM
{
    internal enum MirivanMessageType { }
    internal enum MirivanMessageCategory { }
    internal enum MirivanMessagePriority { }
    internal enum MirivanRelayType { }

    /// <summary> userID char[64] at 0, userName char[256] at 64. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 320)] internal struct MirivanUser { }
    /// <summary> id 0, name 64, content 324, messageID u64 840, type 848, priority 852, category 856. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 872)] internal struct MirivanRoomMessage { }
    /// <summary> id 0, name 64, content 324, messageID char[64] 836, type 900, category 904. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 920)] internal struct MirivanBigRoomMessage { }
    /// <summary> 4-byte pointers: type 0, content 8, from 12, name 16; seq 4; time u64 24. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct MirivanReliableMessage { }
    internal struct MirivanConverInfo { }
    internal struct MirivanConversationMessage { }
    internal struct MirivanReliableMessageInfo { }
}

namespace MIRIVAN.COMMON
{
    internal enum MirivanStreamUpdateType { }
    internal enum MirivanUserUpdateType { }

    /// <summary> userID 0, userName 64, streamID 320, extraInfo 832. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1856)] internal struct MirivanStreamInfo { }
    /// <summary> userID 0, userName 64, updateFlag 320, role 324. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 328)] internal struct MirivanUserInfo { }
    /// <summary> rtmp, flv, hls: 10 four-byte pointers and a count each. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 132)] internal struct MirivanPublishingStreamInfo { }
}

namespace MIRIVAN.AUDIOAUX { internal struct IMirivanAuxCallback { } }
namespace MIRIVAN.AUDIO_ENCRYPT_DECRYPT { internal struct IMirivanAudioEncryptDecryptCallback { } }
namespace MIRIVAN.AUDIOPROCESSING { internal enum MirivanAVAPIAudioReverbMode { } }
namespace MIRIVAN.EXTERNAL_RENDER { internal struct IMirivanExternalRenderCallback2 { } }
namespace MIRIVAN.LICENSE { internal struct IMirivanLicenseCallback { } }
namespace MIRIVAN.MEDIASIDEINFO { internal struct IMirivanMediaSideCallback { } }
namespace MIRIVAN.MIXSTREAM { internal struct IMirivanMixStreamCallback { } }
