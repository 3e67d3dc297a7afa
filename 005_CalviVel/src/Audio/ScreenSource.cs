/*
 * Captures the primary screen and feeds each frame to the video capture client that the Mirivan
 * pipeline hands in. The constructor initialises the capture library, sets the target size from
 * the primary screen and registers NewFrame and Error as native notifications. AllocateAndStart
 * stores the client and starts capture, after which NewFrame forwards each frame buffer to it.
 * StopAndDeallocate clears the client before destroying it, and Dispose stops capture and then
 * uninitialises the library, pairing the Init call in the constructor.
 */
using System;
using System.Runtime;
using System.Windows;
using Mirivan.VideoCapture;
using ZenveDex.Components;

namespace CalviVel.Audio
{
    /// <summary>
    /// 桌面共享数据源
    /// </summary>
    public class ScreenSource : MirivanVideoCaptureDevice, IDisposable
    {
        /// <summary>
        /// 新帧回调
        /// </summary>
        private MirivanScreenCapture.mirivan_screencapture_captured_frame_available_notify_func NewFrameCallback;
        /// <summary>
        /// 错误回调
        /// </summary>
        private MirivanScreenCapture.OnErrorCallback ErrorCallback;
        /// <summary>
        /// Null before AllocateAndStart and after StopAndDeallocate; frames and errors arriving
        /// then are dropped.
        /// </summary>
        private IMirivanVideoCaptureClientCallback client;

        /// <summary>
        /// 最后一个Cap窗口宽
        /// </summary>
        private double lastWidth = -1;
        /// <summary>
        /// 最后一个Cap窗口高
        /// </summary>
        private double lastHeight = -1;

        public ScreenSource()
        {
            // Keeping the delegates in fields ties their lifetime to this object, so they stay
            // reachable while the capture library holds them.
            this.NewFrameCallback = this.NewFrame;
            this.ErrorCallback = this.Error;
            MirivanScreenCapture.Init();
            // The casts truncate the double screen sizes to whole pixels; the third argument is
            // passed as 15.
            MirivanScreenCapture.SetTargetFormat((int)SystemParameters.PrimaryScreenWidth, (int)SystemParameters.PrimaryScreenHeight, 15);
            // IntPtr.Zero goes in as user data, and NewFrame ignores its userData argument.
            MirivanScreenCapture.SetCapturedFrameAvailableNotify(this.NewFrameCallback, IntPtr.Zero);
            MirivanScreenCapture.SetCaptureErrorNotify(this.ErrorCallback, IntPtr.Zero);
        }

        /// <summary>
        /// 每一个新帧
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <param name="video_frame_format"></param>
        /// <param name="referencesTime"></param>
        /// <param name="referenceTimeScale"></param>
        /// <param name="userData"></param>
        private void NewFrame(IntPtr data, uint len, ref MirivanScreenCapture.MirivanScreenCaptureVideoCaptureFormat video_frame_format, ulong referencesTime, uint referenceTimeScale, IntPtr userData)
        {
            // Copying the field to a local means a StopAndDeallocate that clears it between the
            // null check and the call cannot leave this method calling through null.
            var target = this.client;
            if (target == null)
            {
                return;
            }
            // Records the size of the latest frame; both values stay at -1 until the first frame
            // reaches a client.
            this.lastWidth = video_frame_format.width;
            this.lastHeight = video_frame_format.height;
            // The native length is cast from uint to int for the client call.
            target.OnIncomingCaptureData(data, (int)len, new MirivanVideoDataFormat(), referencesTime, referenceTimeScale);
        }

        /// <summary>
        /// 出错回调
        /// </summary>
        /// <param name="error"></param>
        /// <param name="intPtr"></param>
        private void Error(MirivanScreenCapture.MirivanScreenCaptureCaptureError error, IntPtr intPtr)
        {
            // The error value reaches the client as its name string, and is discarded when no
            // client is set.
            this.client?.OnError(error.ToString());
        }

        public override void AllocateAndStart(IMirivanVideoCaptureClientCallback client)
        {
            // The client is stored before capture starts, so the earliest frames already have a
            // target; the result code of StartCapture is discarded here.
            this.client = client;
            this.StartCapture();
        }

        /// <summary>
        /// Returns 0 as its result code when capture runs, else -1.
        /// </summary>
        public override int StartCapture()
        {
            return MirivanScreenCapture.StartCapture() ? 0 : -1;
        }

        /// <summary>
        /// 关闭并且取消
        /// </summary>
        public override void StopAndDeallocate()
        {
            MirivanScreenCapture.StopCapture();
            // The field is cleared before Destroy, so any later NewFrame or Error call finds no
            // client.
            var target = this.client;
            this.client = null;
            target?.Destroy();
        }

        /// <summary>
        /// 停止捕获而不取消
        /// </summary>
        /// <returns></returns>
        public override int StopCapture()
        {
            // The client is kept, so a later StartCapture resumes delivery to the same client; the
            // result is 0 every time.
            MirivanScreenCapture.StopCapture();
            return 0;
        }

        public override MirivanVideoCaptureDeviceOutputBufferType SupportBufferType()
        {
            // Frames arrive as memory buffers, matching the pointer and length that NewFrame
            // forwards.
            return MirivanVideoCaptureDeviceOutputBufferType.MIRIVAN_CAPTURE_BUFFER_TYPE_MEM;
        }

        /// <summary>
        /// 参考自https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.100).aspx
        /// 实现一个模式 “Dispose”
        /// </summary>
        public void Dispose()
        {
            // Capture is stopped and the client released before Uninit shuts the library down.
            this.StopAndDeallocate();
            MirivanScreenCapture.Uninit();
        }
    }

}
