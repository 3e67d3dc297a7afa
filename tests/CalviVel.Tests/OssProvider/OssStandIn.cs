/*
 * Starts the Python server as a child process for one test and kills it on Dispose. The
 * constructor walks up from the base folder to find the script and passes port 0, the store root
 * and the token lifetime. It reads the chosen port from the first output line, then copies every
 * later line into Lines in the background. TokensIssued counts the lines that begin with "token ".
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CalviVel.Tests.OssProvider
{
    /// <summary>Runs stubs/oss-server/oss_server.py on a free 127.0.0.1 port with its own store folder.</summary>
    sealed class OssStandIn : IDisposable
    {
        public readonly string Root;
        public readonly int Port;
        public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
        readonly Process process;

        public OssStandIn(double ttlSeconds = 3600, string root = null)
        {
            Root = root ?? Path.Combine(Path.GetTempPath(), "oss-" + Guid.NewGuid().ToString("N"));
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "oss-server", "oss_server.py")))
                dir = dir.Parent;
            process = Process.Start(new ProcessStartInfo("python3",
                $"\"{Path.Combine(dir.FullName, "stubs", "oss-server", "oss_server.py")}\" --port 0 --root \"{Root}\" --ttl {ttlSeconds}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // This blocks until the server prints its first line, and the text after the last
            // colon in it is parsed as the port.
            Port = int.Parse(process.StandardOutput.ReadLine().Split(':').Last());
            Task.Run(() => { string line; while ((line = process.StandardOutput.ReadLine()) != null) Lines.Enqueue(line); });
        }

        public string TokenUrl => $"http://127.0.0.1:{Port}/sts";

        public int TokensIssued => Lines.Count(l => l.StartsWith("token "));

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            // An IOException while deleting the store folder is swallowed so Dispose does not
            // throw.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
