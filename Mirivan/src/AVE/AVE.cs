using System.Runtime.InteropServices;

// Native audio/video engine types: pointer targets only.
namespace AVE
{
    /// <summary> ints at 0-16, double timeStamp at 24, configLength 32, bufferLength 36, buffer pointer 40. </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)] internal struct AudioFrame { }
    internal struct IAudioDataInOutput { }
    internal struct VideoCaptureFactory { }
    internal struct VideoFilterFactory { }
}
