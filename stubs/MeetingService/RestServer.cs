// Stands in for the meeting service's REST side (feedBack/SubmitFeedBack), on 127.0.0.1.
namespace MeetingService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class RestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Port 0 takes a free port.</summary>
        public RestServer(int port)
        {
            this.Port = port == 0 ? FreePort() : port;
            this.listener.Prefixes.Add("http://127.0.0.1:" + this.Port + "/");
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
                int status = 404;
                string body = "{\"StatusCode\":404,\"Code\":404}";
                try
                {
                    if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.TrimEnd('/') == "/feedBack/SubmitFeedBack")
                    {
                        MeetingServer.Instance.AddScore(ReadScore(context.Request));
                        status = 200;
                        body = "{\"StatusCode\":200,\"Code\":0}";
                    }
                }
                catch (Exception e)
                {
                    status = 400;
                    body = "{\"StatusCode\":400,\"Code\":400,\"Data\":\"" + e.Message.Replace("\"", "'") + "\"}";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static MeetingScore ReadScore(HttpListenerRequest request)
        {
            var parts = ReadForm(request);
            Func<string, int> number = name => int.Parse(parts[name]);
            return new MeetingScore
            {
                SysMeetingID = parts["sysMeetingId"],
                UserID = parts["userID"],
                Audio = number("audioScore"),
                Video = number("videoScore"),
                Whiteboard = number("whiteboardScore"),
                EditBoard = number("editBoardScore"),
                FeedBack = parts.ContainsKey("file") ? parts["file"] : "",
            };
        }

        /// <summary>The parts of a multipart/form-data body (or the fields of a urlencoded one) by name.</summary>
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var parts = new Dictionary<string, string>();
            var boundary = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!boundary.Success)
            {
                foreach (var pair in body.Split('&'))
                {
                    var kv = pair.Split(new[] { '=' }, 2);
                    parts[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
                return parts;
            }
            foreach (var part in body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                var name = Regex.Match(part, "name=\"([^\"]*)\"");
                if (split < 0 || !name.Success)
                {
                    continue;
                }
                var value = part.Substring(split + 4);
                parts[name.Groups[1].Value] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return parts;
        }

        private static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
