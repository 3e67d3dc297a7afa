/*
 * A base for stream splitters. Callers push raw bytes in through Filter, and subclasses raise
 * DataReceived for each message they find and Error when the input cannot be split. Reset and
 * Dispose do nothing here.
 */
using System;
using System.IO;

namespace InkPad.Common.Net
{
    /// <summary>
    /// 消息过滤器基类：把字节流切分为消息
    /// </summary>
    public abstract class FilterBase : IDisposable
    {
        public abstract void Filter(byte[] data, int offset, int length);

        public virtual void Reset()
        {
        }

        public virtual void Dispose()
        {
        }

        public abstract event EventHandler<DataEventArgs> DataReceived;
        public abstract event EventHandler<ErrorEventArgs> Error;
    }
}
