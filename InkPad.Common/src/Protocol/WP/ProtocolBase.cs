using System;

namespace InkPad.Protocol.WP
{
    /// <summary>
    /// 白板协议消息的基类。经 BinaryFormatFactory&lt;ProtocolBase&gt; 序列化并 GZip 压缩，
    /// 由 AsyncTcpClient 以 StaticValue.Terminator 分帧传输。子类须标记 [Serializable]，只含 WPF 无关的类型。
    /// </summary>
    [Serializable]
    public abstract class ProtocolBase
    {
        /// <summary>
        /// 发送方的序号，发送时填写。服务器的应答（ClientDataOnOKServerResultProtocol）沿用被应答消息的序号。
        /// </summary>
        public int Seq { get; set; }

        /// <summary>
        /// 发送方的会话 ID。服务器回复的 InitializeProtocol 中为服务器分配给接收方的会话 ID。
        /// </summary>
        public string SessionID { get; set; }

        public DateTime Time { get; set; }

        public override string ToString()
        {
            return string.Format("{0} Seq={1} SessionID={2} Time={3:HH:mm:ss.fff}", GetType().Name, Seq, SessionID, Time);
        }
    }

    public interface IProtocolProcessor
    {
        void Process(ProtocolBase parameter, object sender);
    }

    /// <summary>
    /// 服务器确认收到客户端的数据消息，客户端据此发送下一条。
    /// </summary>
    [Serializable]
    public class ClientDataOnOKServerResultProtocol : ProtocolBase
    {
        public Guid ClipID { get; set; }
        public bool Result { get; set; }
    }

    /// <summary>
    /// 撤销/重做时发送的增删消息。Type 为 DataType.TYPE（DT_MSG_Add / DT_MSG_Delete）；
    /// Content 为 Tuple&lt;List&lt;int&gt;, List&lt;object&gt;, object&gt;：数量 [笔迹, 0, 元素]、ID 列表、附加数据。
    /// </summary>
    [Serializable]
    public class DataProtocol : ProtocolBase
    {
        public int Type { get; set; }
        public string Sender { get; set; }
        public object Content { get; set; }
    }
}
