namespace CalviVel.Utility
{
    using System;
    using System.Text;

    /// <summary>
    /// A JSON message framed for a byte stream: a 4-byte length (BitConverter order), then the UTF-8 text.
    /// </summary>
    internal class MsgHeader
    {
        public MsgHeader(string json)
        {
            this.Json = json;
            var body = Encoding.UTF8.GetBytes(json);
            this.ByteArray = new byte[4 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(this.ByteArray, 0);
            body.CopyTo(this.ByteArray, 4);
        }

        public MsgHeader(byte[] frame)
        {
            int length = BitConverter.ToInt32(frame, 0);
            this.ByteArray = frame;
            this.Json = Encoding.UTF8.GetString(frame, 4, length);
        }

        public string Json { get; private set; }

        public byte[] ByteArray { get; private set; }
    }
}
