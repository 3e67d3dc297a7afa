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
    }
}
