/*
 * Unregisters the external render callback from the SDK, frees its handle at byte 4, then deletes
 * the block and clears the pointer.
 */
namespace Mirivan.VideoRender
{
    public partial class MirivanExternalVideoRender
    {
        private unsafe void ReleaseCallback()
        {
            if (m_pCallback != null)
            {
                NativeMethods.axm(null);
                NativeMethods.SlotFree((byte*)m_pCallback + 4);
                NativeMethods.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
