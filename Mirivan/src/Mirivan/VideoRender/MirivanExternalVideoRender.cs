/*
 * Wraps an 8-byte native video-render callback block. The constructor creates it,
 * SetExternalVideoRenderCallback attaches a managed callback 4 bytes into it, and Dispose(true)
 * hands cleanup to ReleaseCallback. EnableExternalRender switches external rendering without
 * touching the block.
 */
using System;
using System.Runtime.InteropServices;
using MIRIVAN.AV;
using MIRIVAN.LIVEROOM;

namespace Mirivan.VideoRender
{
    public partial class MirivanExternalVideoRender : IDisposable
    {
        private unsafe MirivanVideoRenderCallback* m_pCallback;

        public unsafe MirivanExternalVideoRender()
        {
            m_pCallback = null;
            MirivanVideoRenderCallback* memory = (MirivanVideoRenderCallback*)NativeMethods.@new(8u);
            bool constructed = false;
            MirivanVideoRenderCallback* callback;
            // If ConstructVideoRenderCallback throws, the finally block frees the 8 bytes with the
            // sized delete. A null allocation leaves callback null.
            try
            {
                callback = memory != null ? NativeMethods.ConstructVideoRenderCallback(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 8u);
                }
            }
            m_pCallback = callback;
        }

        /// <summary>
        /// Always returns true; the native assignment's outcome is not checked.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetExternalVideoRenderCallback(IMirivanRenderCallback callback)
        {
            NativeMethods.AssignRenderCallback((RenderCallbackRoot*)((byte*)m_pCallback + 4), callback);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool EnableExternalRender([MarshalAs(UnmanagedType.U1)] bool enable, MirivanVideoRenderType type)
        {
            // The render type is converted to the native enum by numeric value, and the native
            // boolean result is returned unchanged.
            return NativeMethods.EnableExternalRender(enable, (MIRIVAN.AV.VideoExternalRenderType)type);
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
