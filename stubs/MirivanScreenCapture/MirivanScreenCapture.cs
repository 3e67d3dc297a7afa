// Stands in for the native screen-capture library: black frames of the screen's size from a thread of its own.
namespace ZenveDex.Components
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    public static class MirivanScreenCapture
    {
        /// <summary>A captured frame: data holds len bytes in the given format.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void mirivan_screencapture_captured_frame_available_notify_func(IntPtr data, uint len, ref MirivanScreenCaptureVideoCaptureFormat video_frame_format, ulong referencesTime, uint referenceTimeScale, IntPtr userData);

        /// <summary>Capture stopped with an error.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void OnErrorCallback(MirivanScreenCaptureCaptureError error, IntPtr userData);

        public enum MirivanScreenCapturePixelFormat
        {
            BGRA32 = 4,
        }

        public enum MirivanScreenCaptureCaptureError
        {
            None = 0,
            NotInitialized = 1,
            Unknown = 2,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MirivanScreenCaptureVideoCaptureFormat
        {
            public int width;
            public int height;
            public int stride;
            public MirivanScreenCapturePixelFormat video_pixel_format;
        }

        private static readonly object locker = new object();
        private static bool initialized;
        private static mirivan_screencapture_captured_frame_available_notify_func frameCallback;
        private static IntPtr frameUserData;
        private static OnErrorCallback errorCallback;
        private static IntPtr errorUserData;
        private static Thread captureThread;
        private static volatile bool capturing;
        private static int width = 1920;
        private static int height = 1080;
        private static int fps = 15;

        public static bool Init()
        {
            lock (locker)
            {
                initialized = true;
                return true;
            }
        }

        /// <summary>Stops capturing and forgets the callbacks.</summary>
        public static void Uninit()
        {
            StopCapture();
            lock (locker)
            {
                initialized = false;
                frameCallback = null;
                errorCallback = null;
            }
        }

        public static void SetCapturedFrameAvailableNotify(mirivan_screencapture_captured_frame_available_notify_func callback, IntPtr userData)
        {
            lock (locker)
            {
                frameCallback = callback;
                frameUserData = userData;
            }
        }

        public static void SetCaptureErrorNotify(OnErrorCallback callback, IntPtr userData)
        {
            lock (locker)
            {
                errorCallback = callback;
                errorUserData = userData;
            }
        }

        /// <summary>The size of the captured screen and the frames per second.</summary>
        public static bool SetTargetFormat(int screenWidth, int screenHeight, int framesPerSecond)
        {
            if (screenWidth <= 0 || screenHeight <= 0 || framesPerSecond <= 0)
            {
                return false;
            }
            lock (locker)
            {
                width = screenWidth;
                height = screenHeight;
                fps = framesPerSecond;
                return true;
            }
        }

        /// <summary>Starts the capture thread; an error is reported when Init was not called.</summary>
        public static bool StartCapture()
        {
            lock (locker)
            {
                if (!initialized)
                {
                    errorCallback?.Invoke(MirivanScreenCaptureCaptureError.NotInitialized, errorUserData);
                    return false;
                }
                if (capturing)
                {
                    return true;
                }
                capturing = true;
                captureThread = new Thread(Capture) { IsBackground = true, Name = "screen capture" };
                captureThread.Start();
                return true;
            }
        }

        public static void StopCapture()
        {
            Thread thread;
            lock (locker)
            {
                capturing = false;
                thread = captureThread;
                captureThread = null;
            }
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        private static void Capture()
        {
            var format = new MirivanScreenCaptureVideoCaptureFormat();
            byte[] frame = null;
            ulong time = 0;
            while (capturing)
            {
                mirivan_screencapture_captured_frame_available_notify_func callback;
                IntPtr userData;
                int interval;
                lock (locker)
                {
                    callback = frameCallback;
                    userData = frameUserData;
                    format.width = width;
                    format.height = height;
                    interval = 1000 / fps;
                }
                format.stride = format.width * 4;
                format.video_pixel_format = MirivanScreenCapturePixelFormat.BGRA32;
                int length = format.stride * format.height;
                if (frame == null || frame.Length != length)
                {
                    frame = new byte[length];
                }
                if (callback != null)
                {
                    var pinned = GCHandle.Alloc(frame, GCHandleType.Pinned);
                    try
                    {
                        callback(pinned.AddrOfPinnedObject(), (uint)length, ref format, time, 1000, userData);
                    }
                    finally
                    {
                        pinned.Free();
                    }
                }
                time += (ulong)interval;
                Thread.Sleep(interval);
            }
        }
    }
}
