using System.IO;
using InkPad.Common;
using InkPad.Protocol.WP.Meta;

namespace CalviVel.Data
{
    /// <summary>
    /// The board file that ClipManager.Save(Stream) writes and ClipManager.Load(Stream) reads: the
    /// board in its wire form (a ClipGroupData with one ClipData per page, in order), serialized and
    /// GZip-compressed as the whiteboard's messages are (BinaryFormatFactory).
    /// </summary>
    public static class BoardFile
    {
        public static void Write(Stream stream, ClipGroupData board)
        {
            byte[] bytes = new BinaryFormatFactory<ClipGroupData>().Serialize(board);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads the stream to its end. A stream that holds no board with at least one page throws
        /// InvalidDataException.
        /// </summary>
        public static ClipGroupData Read(Stream stream)
        {
            byte[] bytes;
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                bytes = copy.ToArray();
            }
            ClipGroupData board;
            try
            {
                board = new BinaryFormatFactory<ClipGroupData>().Deserialize(bytes, 0, bytes.Length);
            }
            catch (System.Exception ex) when (!(ex is InvalidDataException))
            {
                throw new InvalidDataException("不是画板文件", ex);
            }
            if (board == null || board.ClipDatas == null || board.ClipDatas.Count == 0)
                throw new InvalidDataException("画板文件中没有页面");
            return board;
        }
    }
}
