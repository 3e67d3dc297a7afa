/*
 * Declares pixel formats and a render callback whose dequeue writes strides and buffer lengths
 * through caller-supplied pointers, whose GetInputBuffer yields an array of pointers, and whose
 * queue tags the index with a stream ID and format.
 */
using System;

namespace Mirivan.VideoRender
{
    // Video Pixel define in MirivanVideoDefine.h
    public enum MirivanVideoPixelFormat
    {
	    MIRIVAN_PIXEL_FORMAT_UNKNOWN = 0,
	    MIRIVAN_PIXEL_FORMAT_I420,
	    MIRIVAN_PIXEL_FORMAT_NV12,
	    MIRIVAN_PIXEL_FORMAT_NV21,
	    MIRIVAN_PIXEL_FORMAT_BGRA32,
	    MIRIVAN_PIXEL_FORMAT_RGBA32,
	    MIRIVAN_PIXEL_FORMAT_ARGB32,
	    MIRIVAN_PIXEL_FORMAT_ABGR32,
	    MIRIVAN_PIXEL_FORMAT_I422,
	    /// <summary>
	    /// Implicit numbering puts I422 at 8, AVCC at 9 and ANNEXB at 10; these two name encoded
	    /// AVC layouts.
	    /// </summary>
	    MIRIVAN_PIXEL_FORMAT_AVC_AVCC,
	    MIRIVAN_PIXEL_FORMAT_AVC_ANNEXB       
    }

    // video render callback define
    public interface IMirivanRenderCallback
    {
        // extend
        unsafe int DequeueInputBuffer(int width, int height, int* strides, int* byteBufferLens);
        IntPtr[] GetInputBuffer(int bufferIndex);
        void QueueInputBuffer(int bufferIndex, string streamID, MirivanVideoPixelFormat format);
    }
}
