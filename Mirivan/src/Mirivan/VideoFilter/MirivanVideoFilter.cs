/*
 * Provides the public entry point for installing an external video filter factory, plus an
 * internal asynchronous client wrapper that holds a native filter client pointer and a buffer pool
 * pointer. The one-argument SetVideoFilterFactory targets the main publish channel.
 */
using System;
using System.Runtime.InteropServices;
using AVE;
using MIRIVAN.AV;
using MIRIVAN.LIVEROOM;

namespace Mirivan.VideoFilter
{
    public partial class MirivanExternalVideoFilter : IDisposable
    {
        /// <summary>
        /// Holds no state, so construction, Release and Dispose(bool) are empty.
        /// </summary>
        public MirivanExternalVideoFilter()
        {
        }

        private void Release()
        {
        }

        public static void SetVideoFilterFactory(MirivanVideoFilterFactory factory)
        {
            SetVideoFilterFactory(factory, Mirivan.LiveRoom.PublishChannelIndex.PUBLISH_CHN_MAIN);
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

    internal partial class ClientAsyncImpletion : IMirivanVideoFilterClient, IDisposable
    {
        private unsafe AVE.VideoFilter.Client* m_pClient;

        private unsafe AVE.VideoBufferPool* m_pClientBufferPool;

        private void Release()
        {
            Destroy();
        }

        /// <summary>
        /// Release and Dispose(true) both go through Destroy; Dispose(false) does nothing.
        /// </summary>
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
