/*
 * Exposes media side-info settings and callback registration over an 8-byte native callback block
 * created in the constructor. The constructor frees that block if construction throws.
 * SetMediaSideCallback attaches a managed callback 4 bytes into the block, and Dispose(true) hands
 * cleanup to ReleaseCallback. Overloads without a channel index use the main publish channel.
 */
using System;
using System.Runtime.InteropServices;
using MIRIVAN.AV;
using MIRIVAN.LIVEROOM;
namespace Mirivan.MediaSide
{
    public partial class MirivanMediaSide : IDisposable
    {
        private unsafe MirivanMediaSideCallback* m_pCallback;

        public unsafe MirivanMediaSide()
        {
            m_pCallback = null;
            MirivanMediaSideCallback* memory = (MirivanMediaSideCallback*)NativeMethods.@new(8u);
            bool constructed = false;
            MirivanMediaSideCallback* callback;
            // If ConstructMediaSideCallback throws, the memory is released with the size-less
            // delete before the exception propagates. A null allocation leaves callback null.
            try
            {
                callback = memory != null ? NativeMethods.ConstructMediaSideCallback(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory);
                }
            }
            m_pCallback = callback;
        }

        /// <summary>
        /// The channel index is converted to the native enum by numeric value, so both enums must
        /// keep matching values.
        /// </summary>
        public void SetMediaSideFlags([MarshalAs(UnmanagedType.U1)] bool start, [MarshalAs(UnmanagedType.U1)] bool onlyAudioPublish, int mediaInfoType, int seiSendType, Mirivan.LiveRoom.PublishChannelIndex index)
        {
            NativeMethods.SetMediaSideFlags(start, onlyAudioPublish, mediaInfoType, seiSendType, (MIRIVAN.AV.PublishChannelIndex)index);
        }

        /// <summary>
        /// Sends 0 for both mediaInfoType and seiSendType.
        /// </summary>
        public void SetMediaSideFlags([MarshalAs(UnmanagedType.U1)] bool start, [MarshalAs(UnmanagedType.U1)] bool onlyAudioPublish)
        {
            NativeMethods.SetMediaSideFlags(start, onlyAudioPublish, 0, 0, MIRIVAN.AV.PublishChannelIndex.PUBLISH_CHN_MAIN);
        }

        public void SendMediaSideInfo(byte[] data, [MarshalAs(UnmanagedType.U1)] bool packet)
        {
            SendMediaSideInfo(data, packet, Mirivan.LiveRoom.PublishChannelIndex.PUBLISH_CHN_MAIN);
        }

        /// <summary>
        /// Always returns true; the native call's outcome is not checked.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetMediaSideCallback(IMirivanMediaSideCallback callback)
        {
            NativeMethods.SetMediaSideCallback((MediaSideCallbackRoot*)((byte*)m_pCallback + 4), callback);
            return true;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseCallback();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
