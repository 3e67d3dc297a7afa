using System;
using System.Runtime.InteropServices;

// The public callback types of the smaller wrappers and their native callback blocks.
// Each block starts with the native interface's vptr and holds GCHandle slots after it.

namespace Mirivan.AudioAux
{
    public interface IMirivanAuxCallback
    {
        void OnAuxCallback(ref AuxDataEx data);
    }

    /// <summary> slot AuxCallbackRoot at 4. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MirivanAudioAuxCallback { }
}

namespace Mirivan.AudioCrypt
{
    public interface IMirivanAudioCryptCallback { }

    /// <summary> slot CryptCallbackRoot at 4. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MirivanAudioCryptCallback { }
}

namespace Mirivan.AudioDevice
{
    public interface IMirivanAudioDataInOutput { }
    public enum MirivanAudioFrameType { MIRIVAN_AUDIO_FRAME_TYPE_PCM = 0x1001, MIRIVAN_AUDIO_FRAME_TYPE_AAC_STREAM = 0x1003 }
}

namespace Mirivan.AudioPrep
{
    public interface IMirivanAudioPrepCallback { }
    public enum MirivanAudioFrameType { MIRIVAN_AUDIO_FRAME_TYPE_PCM = 0x1001, MIRIVAN_AUDIO_FRAME_TYPE_AAC_STREAM = 0x1003 }
}

namespace Mirivan.AudioProcessing
{
    public enum MirivanAudioReverbMode { SOFT_ROOM = 0, WARM_CLUB = 1, CONCERT_HALL = 2, LARGE_AUDITORIUM = 3 }
}

namespace Mirivan.MediaSide
{
    public interface IMirivanMediaSideCallback { }

    /// <summary> slot MediaSideCallbackRoot at 4. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MirivanMediaSideCallback { }
}

namespace Mirivan.MixStream
{
    public interface IMirivanMixStreamCallback
    {
        void OnMixStreamConfigUpdated(int errorCode, string mixStreamID, MirivanMixStreamInfo info);
    }

    public interface IMirivanSoundLevelInMixedStream
    {
        void OnSoundLevelInMixedPlayStream(MirivanMixSoundLevelInfo[] soundLevelList);
    }

    /// <summary> two vptrs (mix stream at 0, sound level at 4), slot MixStreamCallbackRoot at 8, slot SoundLevelCallbackRoot at 12. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MirivanMixStreamCallback { }
}

namespace Mirivan.VideoRender
{
    /// <summary> slot RenderCallbackRoot at 4. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MirivanVideoRenderCallback { }
}

namespace Mirivan.License
{
    public delegate void OnRequestLicenseDelegate(int errorCode, int requestID);

    /// <summary> result map at 4, lock slot LockRoot at 12. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct MirivanLicenseCallback { }
}

namespace Mirivan.VideoCapture
{
    public class MirivanVideoDataFormat { }
    public class MirivanVideoCodecConfig { }

    /// <summary> Makes the capture devices the SDK captures from. </summary>
    public abstract class MirivanVideoCaptureFactory
    {
        public abstract MirivanVideoCaptureDevice Create(string deviceId);
        public abstract void Destroy(MirivanVideoCaptureDevice device);
    }

    /// <summary> A capture source; frames go to the client given to AllocateAndStart. </summary>
    public abstract class MirivanVideoCaptureDevice
    {
        public abstract void AllocateAndStart(IMirivanVideoCaptureClientCallback client);
        public abstract void StopAndDeallocate();
        public abstract int StartCapture();
        public abstract int StopCapture();
        public abstract MirivanVideoCaptureDeviceOutputBufferType SupportBufferType();
    }
}
