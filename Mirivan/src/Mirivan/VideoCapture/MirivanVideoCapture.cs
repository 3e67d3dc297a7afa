/*
 * Provides the public entry point for installing an external video capture factory, plus an
 * internal client wrapper that holds native capture pointers. The one-argument
 * SetVideoCaptureFactory targets the main publish channel. ClientImpletion routes both Release and
 * Dispose(true) through Destroy.
 */
using System;
using System.Runtime.InteropServices;
using AVE;
using MIRIVAN.AV;
using MIRIVAN.LIVEROOM;
namespace Mirivan.VideoCapture
{
    public partial class MirivanExternalVideoCapture : IDisposable
    {
        /// <summary>
        /// The public class holds no state, so construction, Release and Dispose(bool) are empty.
        /// </summary>
        public MirivanExternalVideoCapture()
        {
        }

        private void Release()
        {
        }

        public static void SetVideoCaptureFactory(MirivanVideoCaptureFactory factory)
        {
            SetVideoCaptureFactory(factory, Mirivan.LiveRoom.PublishChannelIndex.PUBLISH_CHN_MAIN);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal partial class ClientImpletion : IMirivanVideoCaptureClientCallback, IDisposable
    {
        private unsafe AVE.VideoCaptureDeviceBase.Client* m_pClient;

        private unsafe AVE.VideoCaptureCallback* m_pMemCalblack;

        private unsafe AVE.VideoCaptureEncodedFrameCallback* m_pEncodedCallback;

        private AVE.VideoPixelBufferType m_type;

        private void Release()
        {
            Destroy();
        }

        /// <summary>
        /// Does nothing here; because the method is virtual, a derived type can override it to
        /// apply the fill mode.
        /// </summary>
        public virtual void SetFillMode(MirivanVideoFillMode mode)
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
