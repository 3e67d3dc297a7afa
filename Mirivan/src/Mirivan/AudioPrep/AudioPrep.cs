/*
 * Declares the data types for audio preprocessing. A frame type has the same fields as the
 * audio-device frame. A settings class holds an encode flag, sample rate, channel count and sample
 * count. MirivanAudioPrep is a disposable class with no state and no behaviour.
 */
using System;
using System.Runtime.InteropServices;

namespace Mirivan.AudioPrep
{
    /// <summary>
    /// This is separate from Mirivan.AudioDevice.MirivanAudioFrame, which names the field
    /// configLength, so the two types are not interchangeable.
    /// </summary>
    public class MirivanAudioFrame
    {
        public MirivanAudioFrameType frameType;
        public int samples;
        public int bytesPerSample;
        public int channels;
        public int sampleRate;
        public double timeStamp;
        public int configLen;
        public IntPtr buffer;
        public int bufferLength;
    }

    /// <summary>
    /// Fields start at false and zero, and nothing here checks their ranges.
    /// </summary>
    public class MirivanExtPrepSet
    {
        public bool encode;
        public int sampleRate;
        public int channel;
        public int sample;
    }

    public class MirivanAudioPrep : IDisposable
    {
        public MirivanAudioPrep()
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
}
