using System.Runtime.InteropServices;
using System.Text;

namespace Mirivan.MixStream
{
    public partial class MirivanMixStream
    {
        /// <summary>
        /// Asks the SDK to mix the input streams into config.outputStream. The result arrives at
        /// IMirivanMixStreamCallback.OnMixStreamConfigUpdated with seq as its requestSeq.
        /// The native config (576 bytes, see NativeMethods.MixStreamConfigInit) keeps its lists in four-byte pointers,
        /// as the SDK's 32-bit layout has them; the SDK's allocator (@new) gives addresses that fit.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool MixStream(MirivanCompleteMixStreamConfig config, int seq)
        {
            MIRIVAN.AV.MirivanCompleteMixStreamConfig native;
            byte* p = (byte*)NativeMethods.MixStreamConfigInit(&native);
            CopyText(p, config.outputStream, 512);
            p[512] = (byte)(config.outputIsUrl ? 1 : 0);
            *(int*)(p + 516) = config.outputFps;
            *(int*)(p + 520) = config.outputBitrate;
            *(int*)(p + 524) = config.outputAudioBitrate;
            *(int*)(p + 528) = config.outputWidth;
            *(int*)(p + 532) = config.outputHeight;
            *(int*)(p + 536) = config.outputAudioConfig;
            // Each input: streamID char[512], soundLevelID, then top, left, bottom, right.
            int inputCount = config.inputStreamList == null ? 0 : config.inputStreamList.Length;
            byte* inputs = inputCount == 0 ? null : (byte*)NativeMethods.@new((uint)(inputCount * 532));
            for (int i = 0; i < inputCount; i++)
            {
                MirivanMixStreamConfig input = config.inputStreamList[i];
                byte* entry = inputs + i * 532;
                CopyText(entry, input.streamID, 512);
                *(uint*)(entry + 512) = input.soundLevelID;
                *(int*)(entry + 516) = input.layout.top;
                *(int*)(entry + 520) = input.layout.left;
                *(int*)(entry + 524) = input.layout.bottom;
                *(int*)(entry + 528) = input.layout.right;
            }
            *(int*)(p + 540) = (int)inputs;
            *(int*)(p + 544) = inputCount;
            int userDataLength = config.userData == null ? 0 : config.userData.Length;
            byte* userData = userDataLength == 0 ? null : (byte*)NativeMethods.@new((uint)userDataLength);
            if (userData != null)
            {
                Marshal.Copy(config.userData, 0, (System.IntPtr)userData, userDataLength);
            }
            *(int*)(p + 548) = (int)userData;
            *(int*)(p + 552) = userDataLength;
            *(int*)(p + 556) = config.channels;
            *(int*)(p + 560) = config.outputBackgroundColor;
            byte* image = config.outputBackgroundImage == null ? null : (byte*)NativeMethods.@new((uint)Encoding.UTF8.GetByteCount(config.outputBackgroundImage) + 1U);
            if (image != null)
            {
                CopyText(image, config.outputBackgroundImage, Encoding.UTF8.GetByteCount(config.outputBackgroundImage) + 1);
            }
            *(int*)(p + 564) = (int)image;
            p[568] = (byte)(config.withSoundLevelInfo ? 1 : 0);
            bool result = NativeMethods.axi(&native, seq);
            // The SDK copies the config during the call.
            if (inputs != null) NativeMethods.delete(inputs);
            if (userData != null) NativeMethods.delete(userData);
            if (image != null) NativeMethods.delete(image);
            return result;
        }

        /// <summary>
        /// Writes text as zero-terminated UTF-8 into a field of the given size, cut to fit.
        /// </summary>
        private static unsafe void CopyText(byte* field, string text, int size)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            int length = bytes.Length < size ? bytes.Length : size - 1;
            Marshal.Copy(bytes, 0, (System.IntPtr)field, length);
            field[length] = 0;
        }

        private unsafe void ReleaseCallback()
        {
            if (m_pCallback != null)
            {
                NativeMethods.axj(null);
                NativeMethods.SlotFree((byte*)m_pCallback + 8);
                NativeMethods.FreeSoundLevelCallback((SoundLevelCallbackRoot*)((byte*)m_pCallback + 12));
                NativeMethods.delete(m_pCallback);
                m_pCallback = null;
            }
        }
    }
}
