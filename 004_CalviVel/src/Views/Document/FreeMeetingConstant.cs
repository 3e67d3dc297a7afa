/*
 * Builds the meeting service's request addresses from app settings. Each address is the server
 * base plus a path and is recomputed on every read, and any setting missing from the config falls
 * back to a built-in default.
 */
namespace CalviVel.Views.Document
{
    using System;
    using System.Configuration;

    public static class Constant
    {
        private static string Paas
        {
            // Trailing slashes are trimmed and one is added back, so a base set with or without a
            // final slash gives exactly one slash before the path.
            get { return (ConfigurationManager.AppSettings["PaasServer"] ?? "http://127.0.0.1:18089/").TrimEnd('/') + "/"; }
        }

        public static string RquestNewFreeFirstCreated => Paas + "paas/free/firstCreated";

        public static string RquestNewPaasMeeting => Paas + "paas/meeting";

        public static string RquestNewPaasMeetings => Paas + "paas/meetings/join";

        public static string RquestNewPaasMeetingsBy => Paas + "paas/meetings/by";

        public static string RquestNewPaasMeetingsId => Paas + "paas/meetings/id";

        /// <summary>
        /// The serial number is escaped, so characters such as spaces or ampersands cannot break
        /// the query.
        /// </summary>
        public static string RequestFreeRemainingTime => Paas + "freeMeeting/remainingSeconds?sn=" + Uri.EscapeDataString(Sn);

        /// <summary>The trial's limits and days left (FreeTipsViewModel.Init).</summary>
        public static string RequestFreeExperience => Paas + "freeMeeting/experience?sn=" + Uri.EscapeDataString(Sn);

        public static string MeetingServiceIp => ConfigurationManager.AppSettings["MeetingServiceIp"] ?? "127.0.0.1";

        public static string MeetingServicePort => ConfigurationManager.AppSettings["MeetingServicePort"] ?? "18089";

        /// <summary>This device's serial number (the Sn setting, else the computer's name).</summary>
        public static string Sn => ConfigurationManager.AppSettings["Sn"] ?? Environment.MachineName;
    }
}
