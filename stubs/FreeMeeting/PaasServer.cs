// Stands in for the free (trial) meeting's PaaS REST service and the MCU's api, on 127.0.0.1.
namespace FreeMeetingService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    // The PaaS service and the MCU api, on 127.0.0.1 only.
    // It keeps the meetings (id, password MD5, the owner the creating request names by initiatorEid,
    // SnCode or Account, the members in it) and each device's trial (SN: first use, meetings started)
    // in memory, and answers in the service's envelope
    // {"Result":"200","GetResult":{…},"Source":"…"} (202: wrong password, 203: no such meeting):
    //  POST paas/meetings/id         allocate a meeting id          POST paas/meeting          create it
    //  POST paas/meetings/by         who may enter (Source 1: the request names the owner)
    //  POST paas/meetings/join       enter with the password's MD5   POST paas/free/firstCreated  record a first meeting
    //  GET  freeMeeting/experience?sn=      the trial: {members: minutes-per-meeting, total, expired(days left)}
    //  GET  freeMeeting/remainingSeconds?sn= {"result":200,"remainingSeconds":N}; 0 once the trial ran out
    //  GET  api/create_meeting, api/auth_account  (the MCU)
    //  GET  api/enter_meeting?mtid=&pwd_md5=&EID=  (the MCU, for the SDK) {"result":N}: 200 entered,
    //       202 wrong password, 203 no such meeting, 204 full (the owner and 4 others are in)
    // The trial is unpaid: 5 members, 40 minutes a meeting, 600 minutes in all, 30 days from first use.
    public class PaasServer : IDisposable
    {
        public const int Members = 5;
        public const int MeetingSeconds = 40 * 60;
        public const int TotalSeconds = 600 * 60;
        public const int TrialDays = 30;

        private readonly HttpListener listener = new HttpListener();
        private readonly object locker = new object();
        private readonly Random random = new Random();
        private readonly Dictionary<string, Meeting> meetings = new Dictionary<string, Meeting>();
        private readonly Dictionary<string, Trial> trials = new Dictionary<string, Trial>();

        /// <summary>Port 0 takes a free port.</summary>
        public PaasServer(int port)
        {
            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            this.Port = port;
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; private set; }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                try
                {
                    lock (this.locker)
                    {
                        body = this.Answer(context.Request);
                    }
                }
                catch (Exception e)
                {
                    body = Envelope("400", new { error = e.Message });
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.Trim('/');
            JObject form = request.HttpMethod == "POST" ? JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()) : new JObject();
            Func<string, string> field = name => (string)form.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;
            string owner = new[] { "initiatorEid", "SnCode", "Account" }.Select(field).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            Meeting meeting;
            switch (path)
            {
                case "paas/meetings/id":
                    string id;
                    do
                    {
                        id = this.random.Next(100000000, 999999999).ToString();
                    }
                    while (this.meetings.ContainsKey(id));
                    this.meetings[id] = new Meeting(owner, Md5(""));
                    return Envelope("200", new { id });
                case "paas/meeting":
                    id = field("meetingID");
                    this.meetings[id] = new Meeting(owner, Md5(field("Password") ?? ""));
                    return Envelope("200", new { id });
                case "paas/meetings/by":
                    if (!this.meetings.TryGetValue(field("id") ?? "", out meeting))
                    {
                        return Envelope("203", new { error = "会议不存在" });
                    }
                    return Envelope("200", new { id = field("id") }, owner != null && meeting.Owner == owner ? "1" : "0");
                case "paas/meetings/join":
                    if (!this.meetings.TryGetValue(field("MeetingId") ?? "", out meeting))
                    {
                        return Envelope("203", new { error = "会议不存在" });
                    }
                    return meeting.PasswordMd5 == field("Password") ? Envelope("200", new { id = field("MeetingId") }) : Envelope("202", new { error = "密码错误" });
                case "paas/free/firstCreated":
                    this.meetings[field("ConfID")] = new Meeting(owner, Md5(""));
                    return Envelope("200", new { id = field("ConfID") });
                case "freeMeeting/experience":
                    var trial = this.TrialOf(request.QueryString["sn"]);
                    var result = new Dictionary<string, string>
                    {
                        { Members.ToString(), MeetingSeconds.ToString() },
                        { "total", TotalSeconds.ToString() },
                        { "expired", trial.DaysLeft.ToString() },
                    };
                    return JsonConvert.SerializeObject(new { Result = "200", GetResult = result });
                case "freeMeeting/remainingSeconds":
                    trial = this.TrialOf(request.QueryString["sn"]);
                    int seconds = trial.DaysLeft < 0 ? 0 : Math.Max(0, Math.Min(MeetingSeconds, TotalSeconds - trial.UsedSeconds));
                    trial.UsedSeconds += seconds;
                    return JsonConvert.SerializeObject(new { result = 200, remainingSeconds = seconds });
                case "api/create_meeting":
                    return JsonConvert.SerializeObject(new { Mcuid = request.QueryString["mtid"], Ip = "127.0.0.1", Port = this.Port.ToString(), State = "1", Allowstart = "1" });
                case "api/enter_meeting":
                    string eid = request.QueryString["EID"];
                    int entered = !this.meetings.TryGetValue(request.QueryString["mtid"] ?? "", out meeting) ? 203
                        : meeting.PasswordMd5 != request.QueryString["pwd_md5"] ? 202
                        : meeting.Members.Contains(eid) || meeting.Members.Count < Members ? 200 : 204;
                    if (entered == 200)
                    {
                        meeting.Members.Add(eid);
                    }
                    return JsonConvert.SerializeObject(new { result = entered });
                case "api/auth_account":
                    return JsonConvert.SerializeObject(new { result = this.meetings.ContainsKey(request.QueryString["mtid"] ?? "") ? 200 : 203 });
                default:
                    return Envelope("404", new { error = "no such api: " + path });
            }
        }

        private Trial TrialOf(string sn)
        {
            Trial trial;
            if (!this.trials.TryGetValue(sn ?? "", out trial))
            {
                trial = new Trial { FirstUse = DateTime.Today };
                this.trials[sn ?? ""] = trial;
            }
            return trial;
        }

        private static string Envelope(string result, object values, string source = null)
        {
            return JsonConvert.SerializeObject(new { Result = result, GetResult = values, Source = source });
        }

        /// <summary>The text's MD5 as 32 lower-case hex digits (as the program sends passwords).</summary>
        internal static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>A meeting; its owner is its first member.</summary>
        private class Meeting
        {
            public string Owner;
            public string PasswordMd5;
            public readonly HashSet<string> Members = new HashSet<string>();

            public Meeting(string owner, string passwordMd5)
            {
                this.Owner = owner;
                this.PasswordMd5 = passwordMd5;
                this.Members.Add(owner);
            }
        }

        private class Trial
        {
            public DateTime FirstUse;
            public int UsedSeconds;

            public int DaysLeft
            {
                get { return TrialDays - (int)(DateTime.Today - this.FirstUse).TotalDays; }
            }
        }
    }
}
