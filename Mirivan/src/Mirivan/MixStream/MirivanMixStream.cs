/*
 * Holds a 16-byte native callback block that receives two managed callbacks: the mix-stream
 * callback at byte offset 8 and the mixed-stream sound-level callback at offset 12. The
 * constructor frees the block if construction throws, and Dispose(true) passes cleanup to
 * ReleaseCallback.
 */
using System;
using System.Runtime.InteropServices;
using MIRIVAN.AV;
using MIRIVAN.LIVEROOM;
namespace Mirivan.MixStream
{
    public partial class MirivanMixStream : IDisposable
    {
        private unsafe MirivanMixStreamCallback* m_pCallback;

        public unsafe MirivanMixStream()
        {
            m_pCallback = null;
            MirivanMixStreamCallback* memory = (MirivanMixStreamCallback*)NativeMethods.@new(16u);
            bool constructed = false;
            MirivanMixStreamCallback* callback;
            // If ConstructMixStreamCallback throws, the finally block deletes the allocation. A
            // null allocation leaves callback null.
            try
            {
                callback = memory != null ? NativeMethods.ConstructMixStreamCallback(memory) : null;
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
        /// Returns true whatever the native assignment does; the sound-level setter below behaves
        /// the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetMixStreamCallback(IMirivanMixStreamCallback callback)
        {
            NativeMethods.AssignMixStreamCallback((MixStreamCallbackRoot*)((byte*)m_pCallback + 8), callback);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetSoundLevelInMixedStreamCallback(IMirivanSoundLevelInMixedStream callback)
        {
            NativeMethods.SetSoundLevelCallback((SoundLevelCallbackRoot*)((byte*)m_pCallback + 12), callback);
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
