namespace Mirivan.VideoRender
{
    public partial class MirivanExternalVideoRender
    {
        private unsafe void ReleaseCallback()
        {
            if (m_pCallback != null)
            {
                Module1.axm(null);
                Module1.SlotFree((byte*)m_pCallback + 4);
                Module1.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
