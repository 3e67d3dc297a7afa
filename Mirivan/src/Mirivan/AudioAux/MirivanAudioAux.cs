/*
 * Wraps the native aux-audio functions behind a disposable object that owns a small native
 * callback block. The constructor allocates that block and builds the callback object inside it.
 * EnableAux, MuteAux and SetAuxVolume pass their arguments straight to native calls and hold no
 * state of their own. SetAuxCallback writes a managed callback into the native block, so it needs
 * the constructor to have built that block first. Dispose(true) releases through
 * dispose_f3_allocated.
 */
using System;
using System.Runtime.InteropServices;

namespace Mirivan.AudioAux
{
    public partial class MirivanAudioAux : IDisposable
    {
        #region Field
        private unsafe MirivanAudioAuxCallback* m_pCallback;
        #endregion

        #region Constructor
        public unsafe MirivanAudioAux()
        {
            m_pCallback = null;
            // Allocates the 8-byte block before building the callback in it; if construction
            // throws, the catch frees the block with the same size and rethrows, so a failed
            // constructor leaks nothing.
            MirivanAudioAuxCallback* typedptr = (MirivanAudioAuxCallback*)NativeMethods.@new(8);
            try
            {
                // When the allocation returns null, construction is skipped and m_pCallback stays
                // null.
                if (typedptr != null)
                    m_pCallback = NativeMethods.ConstructAudioAuxCallback((MirivanAudioAuxCallback*)typedptr);
                else
                    m_pCallback = null;
            }
            catch
            {
                NativeMethods.delete(typedptr, 8);
                throw;
            }
        }
        #endregion

        #region Method
        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableAux([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            return NativeMethods.asl(enable);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool MuteAux([MarshalAs(UnmanagedType.U1)] bool mute)
        {
            return NativeMethods.asi(mute);
        }
        public void SetAuxVolume(int volume)
        {
            NativeMethods.asj(volume);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetAuxCallback(IMirivanAuxCallback callback)
        {
            // The callback root sits 4 bytes into the native callback object, and the managed
            // callback is assigned at that address.
            NativeMethods.AuxCallbackRootAssign((AuxCallbackRoot*)((byte*)m_pCallback + 4), (IMirivanAuxCallback)(callback));
            return true;
        }
        #endregion

        #region IDispose
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Release happens only when disposing is true; a call with false does nothing here.
            if (disposing)
                this.dispose_f3_allocated();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
