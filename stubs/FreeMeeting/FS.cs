// Stands in for the free meeting's native SDK (FS.API_*), in-process.
namespace VBoard.Services
{
    using System;
    using System.Configuration;
    using System.Net;
    using FreeMeetingService;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public static class FS
    {
        private static readonly object locker = new object();
        private static readonly Random random = new Random();
        private static string instance;
        private static string eid;
        private static string meeting;

        /// <summary>Creates this client's SDK instance once: "instance" and its 9-digit number.</summary>
        public static string API_CreateInstance()
        {
            lock (locker)
            {
                if (instance == null)
                {
                    instance = "instance" + random.Next(100000000, 999999999);
                    eid = Guid.NewGuid().ToString("N");
                }
                return instance;
            }
        }

        /// <summary>Creates a room on the MCU for the instance; the room's description as JSON.</summary>
        public static string API_Create_Instance(string type, string password, string topic, string ownerEid, string ip)
        {
            lock (locker)
            {
                if (instance == null)
                {
                    return null;
                }
                return JsonConvert.SerializeObject(new
                {
                    Mcuid = instance.Substring(8),
                    Ip = string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip,
                    Port = "18089",
                    State = "1",
                    Allowstart = "1",
                });
            }
        }

        public static string API_GoFullScreen()
        {
            lock (locker)
            {
                return instance == null ? null : "fullscreen";
            }
        }

        /// <summary>Joins the meeting with the instance; null when the MCU refuses the password or the room is full.</summary>
        public static string API_JoinInstance(string meetingId, string password)
        {
            lock (locker)
            {
                if (instance == null)
                {
                    return null;
                }
                string url = string.Format("http://{0}:{1}/api/enter_meeting?mtid={2}&pwd_md5={3}&EID={4}",
                    ConfigurationManager.AppSettings["MeetingServiceIp"] ?? "127.0.0.1", ConfigurationManager.AppSettings["MeetingServicePort"] ?? "18089",
                    Uri.EscapeDataString(meetingId ?? ""), PaasServer.Md5(password ?? ""), eid);
                using (var client = new WebClient())
                {
                    if ((int)JObject.Parse(client.DownloadString(url))["result"] != 200)
                    {
                        return null;
                    }
                }
                meeting = meetingId;
                return "<eid>" + eid + "</eid><mtid>" + meetingId + "</mtid>";
            }
        }

        /// <summary>Leaves the meeting entered, if any.</summary>
        public static string API_EndInstance()
        {
            lock (locker)
            {
                var left = meeting;
                meeting = null;
                return left;
            }
        }

        /// <summary>Enters the meeting through the local web service; null without an instance or when the MCU refuses.</summary>
        public static string API_Enter_Instance(string meetingId, string displayName, string password, string ip, string port)
        {
            return API_JoinInstance(meetingId, password);
        }
    }
}
