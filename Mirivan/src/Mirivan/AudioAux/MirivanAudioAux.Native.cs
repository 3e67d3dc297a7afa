namespace Mirivan.AudioAux
{
    public partial class MirivanAudioAux
    {
        /// <summary>
        /// Unregisters the block from the SDK and frees it with its handle.
        /// </summary>
        private unsafe void dispose_f3_allocated()
        {
            if (m_pCallback != null)
            {
                NativeMethods.ask(null);
                NativeMethods.AuxCallbackRootFree((AuxCallbackRoot*)((byte*)m_pCallback + 4));
                NativeMethods.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
