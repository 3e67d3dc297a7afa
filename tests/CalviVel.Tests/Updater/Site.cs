/*
 * Test helpers for the updater: Scratch gives throwaway folders, and Site serves a folder over
 * HTTP on a loopback port and writes release manifests. A test makes folders with Scratch, fills
 * them with Site.Release, then starts a Site on one of them. Disposing the Site closes its
 * listener, which ends the serving thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CalviVel.Tests.Updater
{
    /// <summary>A scratch folder under the temp path, deleted with its content at Dispose.</summary>
    internal sealed class Scratch : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder name of 32 hex digits, so parallel tests do not
        /// collide.
        /// </summary>
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "updater-test-" + Guid.NewGuid().ToString("N"));

        public string Folder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(this._Root, name)).FullName;
        }

        public void Dispose()
        {
            // Deletes recursively, including every folder made by Folder.
            if (Directory.Exists(this._Root)) Directory.Delete(this._Root, true);
        }
    }

    /// <summary>An update site for the tests: files under a folder, served over 127.0.0.1 on a free port.</summary>
    internal sealed class Site : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();
        private readonly string _Root;

        public List<string> Requests { get; } = new List<string>();
        public bool Chunked { get; set; }
        public string Url { get; }

        public Site(string root)
        {
            this._Root = root;
            // Binding port 0 makes the system pick a free port; the probe is stopped so
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            this._Listener.Prefixes.Add(this.Url);
            this._Listener.Start();
            // A background thread does not keep the process alive if Dispose is never called.
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends the loop.
                try { context = this._Listener.GetContext(); }
                catch (Exception) { return; }
                // The path is unescaped and its leading slash removed, so "/sub/b.dat" maps to
                // sub/b.dat under the root.
                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                lock (this.Requests) this.Requests.Add(name);
                using (HttpListenerResponse response = context.Response)
                {
                    string path = Path.Combine(this._Root, name);
                    // Continuing still disposes the response, which sends the 404.
                    if (!File.Exists(path)) { response.StatusCode = 404; continue; }
                    byte[] data = File.ReadAllBytes(path);
                    // Chunked mode sends no Content-Length, so a client sees an unknown length.
                    if (this.Chunked) response.SendChunked = true;
                    else response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
            }
        }

        public void Dispose()
        {
            this._Listener.Close();
        }

        /// <summary>Writes the files and an Update.manifest listing them (the format the updater reads).</summary>
        public static void Release(string folder, string version, string minVersion, params string[] nameAndContent)
        {
            StringBuilder files = new StringBuilder();
            // Arguments come in pairs: a file name, then its content.
            for (int i = 0; i < nameAndContent.Length; i += 2)
            {
                byte[] data = Encoding.UTF8.GetBytes(nameAndContent[i + 1]);
                string path = Path.Combine(folder, nameAndContent[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, data);
                // MD5 of the written bytes as lowercase hex.
                string md5 = string.Concat(MD5.Create().ComputeHash(data).Select(b => b.ToString("x2")));
                files.AppendFormat("<ReleaseFile><FileName>{0}</FileName><FileSize>{1}</FileSize><MD5>{2}</MD5></ReleaseFile>",
                    nameAndContent[i], data.Length, md5);
            }
            File.WriteAllText(Path.Combine(folder, "Update.manifest"), string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><Manifest><ProductName>{0}</ProductName><Company>Co</Company>" +
                "<EntryPoint>App.exe</EntryPoint><ReleaseVersion>{1}</ReleaseVersion><MinVersion>{2}</MinVersion>" +
                "<Logs>notes</Logs><Files>{3}</Files></Manifest>",
                "UpdaterTest", version, minVersion, files));
        }
    }
}
