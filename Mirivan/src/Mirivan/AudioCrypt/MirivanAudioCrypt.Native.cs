namespace Mirivan.AudioCrypt
{
    public partial class MirivanAudioCrypt
    {
        /// <summary>
        /// Unregisters the block from the SDK and frees it with its handle.
        /// </summary>
        private unsafe void dispose_f3_allocated()
        {
            if (m_pCallback != null)
            {
                NativeMethods.asn(null);
                NativeMethods.CryptCallbackRootFree((CryptCallbackRoot*)((byte*)m_pCallback + 4));
                NativeMethods.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
