/*
 * Carries one message as the slice of Data that starts at Offset and is Length bytes long.
 */
using System;

namespace InkPad.Common.Net
{
    /// <summary>
    /// 一条消息的数据
    /// </summary>
    public class DataEventArgs : EventArgs
    {
        public byte[] Data { get; set; }
        public int Offset { get; set; }
        public int Length { get; set; }
    }
}
