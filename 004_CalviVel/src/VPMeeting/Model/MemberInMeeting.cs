namespace VPMeeting.Model
{
    /// <summary>
    /// A meeting member as the member service returns it.
    /// </summary>
    public class MemberInMeeting
    {
        public string SERVER_TERMINAL_ID { get; set; }

        public int ClipLock { get; set; }
    }
}
