/*
 * Splits an incoming byte stream into messages that end with a terminator byte sequence. Filter
 * appends each chunk to a shared buffer under a lock. It raises DataReceived once per complete
 * message, with the terminator stripped, and keeps any trailing partial message for the next call.
 * When the buffer grows beyond MaxBufferSize or processing throws, the buffer is dropped and Error
 * is raised. The filter then ignores all input until Reset clears the error flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace InkPad.Common.Net.Facility
{
    public class TerminatorFilter : FilterBase
    {
        public byte[] Terminator { get; set; }

        /// <summary>
        /// Default cap of 100 MB (104857600 bytes).
        /// </summary>
        private int _MaxBufferSize = StaticValue.MaxLength;

        List<byte> _DataBuffer = null;
        private object _LockerReceive = new object();
        /// <summary>
        /// Set on overflow or exception; while it is true, Filter discards input, and only Reset
        /// clears it.
        /// </summary>
        private bool error = false;

        public TerminatorFilter(byte[] terminator)
        {
            Terminator = terminator;
        }

        /// <summary>
        /// 接收缓冲大小，默认为100M
        /// </summary>
        public int MaxBufferSize
        {
            get { return _MaxBufferSize; }
            set { _MaxBufferSize = value; }
        }

        public override void Filter(byte[] data, int offset, int length)
        {
            if (error) return;

            lock (_LockerReceive)
            {
                // Checked again inside the lock because another thread may have set it while this
                // call waited.
                if (error) return;
                try
                {
                    if (_DataBuffer == null) _DataBuffer = new List<byte>(_MaxBufferSize);

                    byte[] nowData = new byte[length];
                    Buffer.BlockCopy(data, offset, nowData, 0, length);
                    _DataBuffer.AddRange(nowData);

                    if (_DataBuffer.Count < Terminator.Length) return;

                    // The cap is checked before searching, so a chunk that pushes the buffer past
                    // it is rejected even if it holds complete messages.
                    if (_DataBuffer.Count > _MaxBufferSize)
                    {
                        error = true;
                        OnError(this, new ErrorEventArgs(new ArgumentOutOfRangeException("消息超过缓冲池最大长度")));
                        _DataBuffer.Clear();
                        return;
                    }

                    int? TerminatorIndex = _DataBuffer.SearchMark<byte>(Terminator);
                    // Emits every complete message in the buffer. With a 16-byte terminator and a
                    // buffer of "AB" + terminator + "C", the index is 2, so a 2-byte message is
                    // raised and 18 bytes are removed, leaving "C" for later calls.
                    while (TerminatorIndex != null)
                    {
                        byte[] nowMsgData = _DataBuffer.Take(TerminatorIndex.Value).ToArray();
                        OnDataReceived(this, new DataEventArgs() { Data = nowMsgData, Length = nowMsgData.Length, Offset = 0 });
                        _DataBuffer.RemoveRange(0, TerminatorIndex.Value + Terminator.Length);
                        TerminatorIndex = _DataBuffer.SearchMark<byte>(Terminator);
                    }
                }
                catch (Exception ex)
                {
                    _DataBuffer.Clear();
                    error = true;
                    OnError(this, new ErrorEventArgs(ex));
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            error = false;
            if (_DataBuffer != null)
                _DataBuffer.Clear();
        }

        /// <summary>
        /// Clears buffered bytes but leaves the error flag as it is, unlike Reset.
        /// </summary>
        public override void Dispose()
        {
            if (_DataBuffer != null)
                _DataBuffer.Clear();
        }

        protected virtual void OnError(object sender, ErrorEventArgs e)
        {
            if (Error == null) return;
            Delegate[] delegates = Error.GetInvocationList();
            foreach (EventHandler<ErrorEventArgs> handler in delegates)
            {
                try
                {
                    // Handlers are started through BeginInvoke so Filter does not wait for them;
                    // any exception while starting one is swallowed.
                    handler.BeginInvoke(sender, e, null, null);
                }
                catch
                {
                }
            }
        }

        protected virtual void OnDataReceived(object sender, DataEventArgs e)
        {
            if (DataReceived == null) return;
            Delegate[] delegates = DataReceived.GetInvocationList();
            foreach (EventHandler<DataEventArgs> handler in delegates)
            {
                try
                {
                    // Runs synchronously while Filter still holds the lock; an exception from one
                    // handler is swallowed so the remaining handlers still run.
                    handler(sender, e);
                }
                catch
                {
                }
            }
        }

        public override event EventHandler<DataEventArgs> DataReceived;
        public override event EventHandler<ErrorEventArgs> Error;
    }
}
