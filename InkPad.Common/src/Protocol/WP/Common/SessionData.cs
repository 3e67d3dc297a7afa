/*
 * A serializable record of two strings with no checks, so either value may be null.
 */
using System;

namespace InkPad.Protocol.WP.Common
{
    /// <summary>
    /// 会议中的一位参与者（UpdateMeetingStatusProtocol.Sessions）。
    /// </summary>
    [Serializable]
    public class SessionData
    {
        public string UserID { get; set; }
        public string Name { get; set; }
    }
}
