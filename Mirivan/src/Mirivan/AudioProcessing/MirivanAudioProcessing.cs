/*
 * Forwards virtual stereo and reverb settings to native calls through static methods, which return
 * the native success flag. Instances hold no state, and disposing them does nothing.
 */
using System;
using System.Runtime.InteropServices;
using MIRIVAN.AUDIOPROCESSING;

namespace Mirivan.AudioProcessing
{
    public class MirivanAudioProcessing : IDisposable
    {
        public MirivanAudioProcessing()
        {
        }

        private void enable_exception_unsafe()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool EnableVirtualStereo([MarshalAs(UnmanagedType.U1)] bool enable,int angle)
        {
            // The angle is passed through unchanged, with no range check here.
            return NativeMethods.asr(enable, angle);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool EnableReverb([MarshalAs(UnmanagedType.U1)] bool enable, MirivanAudioReverbMode mode)
        {
            // The public reverb enum is cast directly to the native enum, so both must keep the
            // same numeric values.
            return NativeMethods.ass(enable, (MirivanAVAPIAudioReverbMode)mode);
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
