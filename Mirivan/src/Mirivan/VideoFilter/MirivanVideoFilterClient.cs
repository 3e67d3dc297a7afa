/*
 * The int returned by DequeueInputBuffer is the bufferIndex the other two methods take; queueing
 * passes size, stride and a timestamp again.
 */
using System;

namespace Mirivan.VideoFilter
{
    // buffer pool define
    public interface IMirivanVideoBufferPool
    {
        // extend
        int DequeueInputBuffer(int width, int height, int stride);
        IntPtr GetInputBuffer(int bufferIndex);
        void QueueInputBuffer(int bufferIndex, int width, int height, int stride, UInt64 timeStamp);
    }
    // video filter define 
    public interface IMirivanVideoFilterClient : IMirivanVideoBufferPool
    {
        void Destroy();
    }
}
