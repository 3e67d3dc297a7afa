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
                Module1.ask(null);
                Module1.AuxCallbackRootFree((AuxCallbackRoot*)((byte*)m_pCallback + 4));
                Module1.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
