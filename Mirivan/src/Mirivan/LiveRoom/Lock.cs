/*
 * Provides a scoped monitor lock. The constructor enters the monitor on the given object, and
 * Dispose exits it, so a using block holds the lock for exactly its body.
 */
using System;
using System.Runtime.InteropServices;
using Mirivan.MixStream;

namespace Mirivan.LiveRoom
{
    internal class Lock : IDisposable
    {
        #region Field
        readonly private object m_pObject;
        #endregion

        #region Constructor
        public Lock(object pObject)
        {
            m_pObject = pObject;
            // If Enter throws, for example on a null object, construction fails and no Dispose
            // will run an unmatched Exit.
            System.Threading.Monitor.Enter(m_pObject);
        }
        private void enable_exception_unsafe()
        {
            System.Threading.Monitor.Exit(m_pObject);
        }
        #endregion

        #region IDispose
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Each Lock must be disposed exactly once on the thread that created it, because
            // Monitor.Exit needs the calling thread to hold the lock.
            if (disposing)
                System.Threading.Monitor.Exit(m_pObject);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
