/*
 * Holds the whiteboard client's process-wide shared state in one SharedInfo instance: the user's
 * role, board permission settings, meeting members, current clip ids, screen size, pen size and
 * meeting id. It also holds the whiteboard server endpoint, read from the application
 * configuration when the instance is made. The nested data objects are get-only and made once, so
 * callers change their fields rather than replacing them. Constant supplies the enums whose
 * numbers the permission strings hold.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Windows;

namespace VBoard.VPCommon
{
    public class SharedInfo
    {
        public static SharedInfo Instance { get; } = new SharedInfo();

        public UserLogData UserLogDataShell { get; } = new UserLogData();

        public GlobalSettingData GlobalSetting { get; } = new GlobalSettingData();

        /// <summary>
        /// Members are added to and removed from this one list; the list itself is never replaced.
        /// </summary>
        public List<MeetingMemberData> MeetingMemberDataShell { get; } = new List<MeetingMemberData>();

        /// <summary>
        /// The meeting's whiteboard server (stubs/whiteboard-relay stands in for it); no address:
        /// there is none, and the board stays a local one.
        /// </summary>
        public string distDispatchedServerIP { get; set; } = ConfigurationManager.AppSettings["WhiteboardServerIP"];

        /// <summary>
        /// A missing or non-numeric setting gives 0. For example, "8080" gives 8080 and "abc" gives
        /// 0.
        /// </summary>
        public int distDispatchedPort { get; set; } = int.TryParse(ConfigurationManager.AppSettings["WhiteboardServerPort"], out int port) ? port : 0;

        /// <summary>"-1": no clip group or clip is current.</summary>
        public string crrentClipGroupID { get; set; } = "-1";

        public string currentClipID { get; set; } = "-1";

        public bool IsInVideoMeeting { get; set; }

        /// <summary>
        /// Read once when the instance is made, in device-independent units. Later display changes
        /// are not picked up unless the property is set again.
        /// </summary>
        public double ScreenWidth { get; set; } = SystemParameters.PrimaryScreenWidth;

        public double ScreenHeight { get; set; } = SystemParameters.PrimaryScreenHeight;

        public PenAttribute MeetingPenAttribute { get; } = new PenAttribute();

        public MeetingInfoData MeetingInfoShell { get; } = new MeetingInfoData();

        public class UserLogData
        {
            /// <summary>1: this user holds the board.</summary>
            public int IsHost { get; set; } = 1;

            public string UserIdentity { get; set; }
        }

        public class GlobalSettingData
        {
            public ClipGroupSettingData ClipGroupSetting { get; } = new ClipGroupSettingData();
        }

        /// <summary>
        /// Numbers as text (Constant.PermissionAction for the two permissions).
        /// </summary>
        public class ClipGroupSettingData
        {
            public string InkMode { get; set; } = "0";

            public string ImageMode { get; set; } = "0";

            /// <summary>
            /// Allow is the second enum member, so its number is 1 and the default text is "1".
            /// </summary>
            public string IsAllowSwitch { get; set; } = ((int)Constant.PermissionAction.Allow).ToString();

            public string IsAllowMove { get; set; } = ((int)Constant.PermissionAction.Allow).ToString();
        }

        public class MeetingMemberData
        {
            public string MemberIdentity { get; set; }

            public int MicMute { get; set; }

            public int ClipLock { get; set; }
        }

        public class PenAttribute
        {
            /// <summary>
            /// The meeting pen starts as an 8 by 8 tip.
            /// </summary>
            public double Width { get; set; } = 8;

            public double Height { get; set; } = 8;
        }

        public class MeetingInfoData
        {
            public string MeetingId { get; set; }
        }
    }

    public static class Constant
    {
        public enum MuteState
        {
            UnMute,
            Mute
        }

        /// <summary>
        /// The member order fixes the numbers kept as text in ClipGroupSettingData; reordering
        /// would change what the stored values mean.
        /// </summary>
        public enum PermissionAction
        {
            NotAllow,
            Allow
        }
    }

    /// <summary>
    /// Strings of the application's resources (App.xaml), else the key itself.
    /// </summary>
    public static class LocalizationHelper
    {
        public static string GetResourceString(string key)
        {
            return CalviVel.Utility.Global.FindResource(key) ?? key;
        }
    }

    public static class CursorUtils
    {
        public static System.Windows.Input.Cursor PenNormal
        {
            get { return System.Windows.Input.Cursors.Pen; }
        }
    }
}
