using Microsoft.Practices.Prism.Commands;
using VBoard.Enum;
using VBoard.Model;
using VBoard.Delegate.UI.Video;
using VBoard.DataBase.Sqlite;
using VBoard.Utils;
using System.Xml.Serialization;
using System.Windows.Forms;
using Newtonsoft.Json;
using VBoard.Messenger;
using ZenveDex.VideoCore.HttpCore;
using ZenveDex.VideoCore.MirivanCore;
using ZenveDex.VideoCore;

namespace CalviVel.ViewModels.Video {
    /// <summary>
    /// Public fields carry the meeting summary fields returned by the server, and every value,
    /// including the times and the absence list, is kept as a string.
    /// </summary>
    public class MeetingSumary {
        public string sysId;
        public string theme;
        public string meetingSysId;
        public string startTime;
        public string endTime;
        public string absenceList;
        public string room;
        public string summary;
        public string note;
    }

    /// <summary>
    /// Wraps the summary together with the member count and the sign-in and sign-out lists, all
    /// held as strings.
    /// </summary>
    public class MeetingInfoResult {
        public MeetingSumary meetingSummary;
        public string memberCount;
        public string signInList;
        public string signOutList;
    }
}
