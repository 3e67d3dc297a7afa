using System;
using System.Runtime.InteropServices;
namespace Mirivan.VideoCapture
{
    /// <summary>
    /// Selects whether a capture source supplies raw frames in memory or already-encoded frames.
    /// </summary>
    public enum MirivanVideoCaptureDeviceOutputBufferType
    {
        MIRIVAN_CAPTURE_BUFFER_TYPE_MEM = 0,
        /// <summary>
        /// Use this for frames handed over through OnEncodedFrame rather than
        /// OnIncomingCaptureData.
        /// </summary>
        MIRIVAN_CAPTURE_BUFFER_TYPE_ENCODED_FRAME = 1      /**> 编码后的数据<*/
    }

    /// <summary>
    /// Describes how encoded AVC data is laid out, so the receiver knows how to read the frame
    /// bytes.
    /// </summary>
    public enum MirivanVideoCodecType
    {
        MIRIVAN_CODEC_TYPE_AVC_AVCC = 0,   /**> 视频格式 AVCC<*/
        MIRIVAN_CODEC_TYPE_AVC_ANNEXB = 1  /**> 视频格式 ANNEXB<*/
    }

    /// <summary>
    /// Applies to both the local view and what the remote side sees, per SetFillMode.
    /// </summary>
    public enum MirivanVideoFillMode
    {
        MirivanVideoFillModeBlackBar = 0,
        MirivanVideoFillModeCrop = 1,
        MirivanVideoFillModeStretch = 2
    }

    /// <summary>
    /// Values 0 to 8 match Mirivan.VideoRender.MirivanVideoPixelFormat; keep the two enums in
    /// step when changing either.
    /// </summary>
    public enum MirivanVideoPixelFormat
    {
        MIRIVAN_PIXEL_FORMAT_UNKNOWN = 0,
        MIRIVAN_PIXEL_FORMAT_I420 = 1,
        MIRIVAN_PIXEL_FORMAT_NV12 = 2,
        MIRIVAN_PIXEL_FORMAT_NV21 = 3,
        MIRIVAN_PIXEL_FORMAT_BGRA32 = 4,
        MIRIVAN_PIXEL_FORMAT_RGBA32 = 5,
        MIRIVAN_PIXEL_FORMAT_ARGB32 = 6,
        MIRIVAN_PIXEL_FORMAT_ABGR32 = 7,
        MIRIVAN_PIXEL_FORMAT_I422 = 8
    }
    

    /** 视频捕获客户端回调接口 **/
    public interface IMirivanVideoCaptureClientCallback
    {
        /** 私有方法 建议不要实现

            Note: private function should not be implemented

        **/
        void Destroy();

        /*  SDK 5.2的回调接口 */
        /*  SDK 5.2 callback interface */

        /**
            错误

            \brief Error
        **/
        void OnError(string reason);

        /**
            调整系统渲染区域的显示模式，请注意：所设的视频渲染模式既适用于本地视频效果， 也将影响对端收到的视频效果

            \brief Sets the display mode of the system rendering region.
            
            This setting applies to both the local video and the remote video 
        **/
        void SetFillMode(MirivanVideoFillMode mode);

        /**
            采集视频数据改变回调方法

            Video data capture callback function
        **/
        void OnIncomingCaptureData(IntPtr videoDataBuffer, int videoDataLength, MirivanVideoDataFormat format, UInt64 referenceTime, uint referenceTimeScale);
                       

        /**
            视频编码帧数据发生变化的回调方法

            Get gotten encoded video fram data
        **/
        void OnEncodedFrame(IntPtr videoDataBuffer, int videoDataLength, MirivanVideoCodecConfig config, [MarshalAs(UnmanagedType.U1)] bool bKeyFrame, double referenceTimeInMS
           );

    }
}
