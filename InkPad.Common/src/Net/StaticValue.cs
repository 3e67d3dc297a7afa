using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace InkPad.Common.Net
{
    public static class StaticValue
    {
        /// <summary>
        /// 消息体的最大长度，100MB
        /// </summary>
        public const int MaxLength = 100 * 1024 * 1024;

        /// <summary>
        /// 消息结束标记：发送方在每条消息后追加，接收方用 TerminatorFilter 按它切分。
        /// GZip 数据可能含任意字节，所以取 16 个字节。
        /// </summary>
        public static readonly byte[] Terminator =
        {
            0x00, 0xFF, 0x49, 0x6E, 0x6B, 0x50, 0x61, 0x64, 0x2E, 0x57, 0x50, 0xFF, 0x00, 0x0D, 0x0A, 0xFE
        };
    }
}
