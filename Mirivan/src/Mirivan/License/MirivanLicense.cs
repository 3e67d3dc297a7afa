/*
 * Wraps a native license callback block and defines Lock, a helper that holds a Monitor lock for
 * the span of a using block. The MirivanLicense constructor allocates 16 bytes, builds the
 * callback in them and passes m_pLicenseMutex to SetLock at byte offset 12. RequestLicense
 * registers each accepted request's delegate on that same block. Dispose destroys and frees the
 * block, then clears the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
namespace Mirivan.License
{
    /// <summary>
    /// Enters the monitor in the constructor and exits it in Dispose(true), so a using block
    /// releases it on every exit path. Monitor requires the exit to run on the thread that entered.
    /// </summary>
    internal class Lock : IDisposable
    {
        private object m_pObject;

        public Lock(object pObject)
        {
            m_pObject = pObject;
            Monitor.Enter(m_pObject);
        }

        private void Release()
        {
            Monitor.Exit(m_pObject);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Monitor.Exit(m_pObject);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace Mirivan.License
{
    public class MirivanLicense : IDisposable
    {
        private unsafe MirivanLicenseCallback* m_pCallback;

        private object m_pLicenseMutex;

        public unsafe MirivanLicense()
        {
            m_pCallback = null;
            m_pLicenseMutex = new object();
            MirivanLicenseCallback* callback;
            MirivanLicenseCallback* memory = (MirivanLicenseCallback*)NativeMethods.@new(16u);
            bool constructed = false;
            // If ConstructLicenseCallback throws, constructed stays false and the finally frees
            // the 16 bytes before the exception propagates. A null allocation skips construction
            // and leaves callback null.
            try
            {
                callback = memory != null ? NativeMethods.ConstructLicenseCallback(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 16u);
                }
            }
            m_pCallback = callback;
            NativeMethods.SetLock((LockRoot*)((byte*)callback + 12), m_pLicenseMutex);
        }

        private unsafe void ReleaseCallback()
        {
            MirivanLicenseCallback* callback = m_pCallback;
            if (callback != null)
            {
                NativeMethods.DestructLicenseCallback(callback);
                NativeMethods.delete(callback, 16u);
            }
            // Clearing the pointer makes any later call skip the destroy and free, so disposing
            // twice does not free the block twice.
            m_pCallback = null;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RequestLicense(string roomID, string userID, string tempToken, OnRequestLicenseDelegate @delegate)
        {
            sbyte* optr = NativeMethods.cstr_from_csstr(roomID);
            int num = NativeMethods.RequestLicense(optr, NativeMethods.cstr_from_csstr(userID), NativeMethods.cstr_from_csstr(tempToken));
            // A result of 0 or below, such as -1, returns false without registering the delegate.
            // A result such as 5 is passed with the delegate to AddLicenseRequest, and the call
            // returns true.
            if (num <= 0)
            {
                return false;
            }
            NativeMethods.AddLicenseRequest(m_pCallback, num, @delegate);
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
