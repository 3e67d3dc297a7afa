/*
 * Exposes native audio encryption and decryption through a disposable object. It is built like the
 * aux wrapper. The constructor allocates an 8-byte native block and constructs a crypt callback
 * inside it. EnableAudioEncryptDecrypt only toggles the native switch.
 * SetAudioEncryptDecryptCallback stores a managed callback inside the block, so it depends on the
 * constructor having built it. Dispose(true) releases through dispose_f3_allocated.
 */
using System;
using System.Runtime.InteropServices;

namespace Mirivan.AudioCrypt
{
    public partial class MirivanAudioCrypt : IDisposable
    {

        #region Field
        private unsafe MirivanAudioCryptCallback *m_pCallback;
        #endregion

        #region Constructor
        public unsafe MirivanAudioCrypt()
        {
            m_pCallback = null;
            // If the native constructor throws, the catch frees the 8 bytes with the matching size
            // and rethrows.
            MirivanAudioCryptCallback* typedptr = (MirivanAudioCryptCallback*)NativeMethods.@new(8);
            try
            {
                if (typedptr != null)
                    m_pCallback = NativeMethods.ConstructAudioCryptCallback((MirivanAudioCryptCallback*)typedptr);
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

        public void EnableAudioEncryptDecrypt([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            NativeMethods.aso(enable);
        }

        public unsafe void SetAudioEncryptDecryptCallback(IMirivanAudioCryptCallback callback)
        {
            // The callback root is at byte offset 4 inside the native crypt callback object, and
            // the managed callback is assigned there.
            NativeMethods.CryptCallbackRootAssign((CryptCallbackRoot*)((byte*)m_pCallback + 4), (IMirivanAudioCryptCallback)(callback));
        }


        #endregion

        #region IDispose
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the explicit Dispose path, with disposing set to true, runs the release step.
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
