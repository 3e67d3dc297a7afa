/*
 * Sends media side information on a publish channel, and detaches the media side callback block
 * from the SDK before freeing it.
 */
using System.Runtime.InteropServices;

namespace Mirivan.MediaSide
{
    public partial class MirivanMediaSide
    {
        public unsafe void SendMediaSideInfo(byte[] data, [MarshalAs(UnmanagedType.U1)] bool packet, Mirivan.LiveRoom.PublishChannelIndex index)
        {
            // A null array fixes to a null pointer and is sent with length 0.
            fixed (byte* bytes = data)
            {
                NativeMethods.axg(bytes, data == null ? 0 : data.Length, packet, (MIRIVAN.AV.PublishChannelIndex)index);
            }
        }

        private unsafe void ReleaseCallback()
        {
            if (m_pCallback != null)
            {
                NativeMethods.axe(null);
                NativeMethods.FreeMediaSideCallback((MediaSideCallbackRoot*)((byte*)m_pCallback + 4));
                NativeMethods.delete(m_pCallback, 8);
                m_pCallback = null;
            }
        }
    }
}
