/*
 * Offers a static switch for mix-engine playout. Instances hold no state, so construction, Release
 * and disposal do nothing.
 */
using System;
using System.Runtime.InteropServices;
namespace Mirivan.MixEngine
{
    public class MirivanMixEngine : IDisposable
    {
        public MirivanMixEngine()
        {
        }

        private void Release()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool EnableMixEnginePlayout([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // A native status of 0 maps to true; any other value, such as -1, maps to false.
            return NativeMethods.EnableMixEnginePlayout(enable) == 0;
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
