/*
 * Defines the managed audio frame and an empty disposable external-device class. An internal
 * wrapper holds a native IAudioDataInOutput pointer. The wrapper can copy a managed frame field by
 * field into the native AudioFrame layout. The wrapper keeps the native pointer it is given and
 * clears it on Dispose without freeing it.
 */
using AVE;
using System;
using System.Runtime.InteropServices;

namespace Mirivan.AudioDevice
{
    //----------AudioFrame----------//
    public class MirivanAudioFrame
    {
        public MirivanAudioFrameType frameType;
        public int samples;
        public int bytesPerSample;
        public int channels;
        public int sampleRate;
        public double timeStamp;
        public int configLength;
        public IntPtr buffer;
        public int bufferLength;
    }

    public class MirivanExternalAudioDevice : IDisposable
    {
        public MirivanExternalAudioDevice()
        { }

        private void enable_exception_unsafe()
        {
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

    internal partial class MirivanAudioDataImpletion : IMirivanAudioDataInOutput, IDisposable
    {
        #region Field

        private unsafe IAudioDataInOutput* m_pAudioData;
        #endregion

        #region Constructor
        /// <summary>
        /// The pointer belongs to the caller; this object only stores it and later clears it.
        /// </summary>
        public unsafe MirivanAudioDataImpletion(IAudioDataInOutput* data)
        {
            m_pAudioData = null;
            m_pAudioData = data;
        }

        private unsafe void enable_exception_unsafe()
        {
            m_pAudioData = null;
        }
        #endregion

        #region Method
        /// <summary>
        /// Writes into caller-provided memory at fixed offsets. Type, samples, bytes per sample,
        /// channels and sample rate go at 0, 4, 8, 12 and 16. The double timestamp goes at 24,
        /// configLength at 32, bufferLength at 36, and the buffer pointer at 40.
        /// </summary>
        private unsafe AudioFrame* ConvertFromMirivanAudioFrame(AudioFrame* r, MirivanAudioFrame audio)
        {
            // AudioFrameInit runs before the stores, so every explicit store below wins over
            // whatever it set.
            NativeMethods.AudioFrameInit((AudioFrame*)r);
            *(int*)r = (int)audio.frameType;
            *(int*)((byte*)r + 4) = audio.samples;
            *(int*)((byte*)r + 8) = audio.bytesPerSample;
            *(int*)((byte*)r + 12) = audio.channels;
            *(int*)((byte*)r + 16) = audio.sampleRate;
            *(double*)((byte*)r + 24) = audio.timeStamp;
            *(int*)((byte*)r + 32) = audio.configLength;
            *(int*)((byte*)r + 36) = audio.bufferLength;
            *(void**)((byte*)r + 40) = audio.buffer.ToPointer();
            // Only the pointer to audio.buffer is stored, not the audio bytes, so that memory must
            // stay valid for as long as r is used.
            return r;
        }
        #endregion

        #region IDispose
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Clearing the field does not free the native object; it only drops this wrapper's
            // reference.
            if (disposing)
                m_pAudioData = null;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
