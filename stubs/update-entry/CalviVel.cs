// Stand-in for CalviVel.exe, the entry point of the release on the stand-in update site
// (stubs/update-site). The real program is WPF and does not run here; this one only shows that
// the updater started it: it appends a line to CalviVel.log beside itself and prints it.
// Built with: mcs -out:../update-site/CalviVel.exe CalviVel.cs  (then update the MD5/size in
// ../update-site/Update.manifest).
using System;
using System.IO;

static class CalviVel
{
    static void Main(string[] args)
    {
        string line = string.Format("{0:s} CalviVel 1.1.0.0 started {1}", DateTime.Now, string.Join(" ", args));
        Console.WriteLine(line);
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalviVel.log"), line + Environment.NewLine);
    }
}
