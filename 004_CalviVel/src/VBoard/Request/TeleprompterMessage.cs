namespace VBoard.Request
{
    /// <summary>A command to the meeting process, sent as JSON over the pipe (e.g. the board type).</summary>
    public class TeleprompterMessage
    {
        /// <summary>A VPService.ECommand value.</summary>
        public int instruction { get; set; }

        public int boardType { get; set; }
    }
}
