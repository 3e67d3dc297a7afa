// Stands in for CalviVel.exe on the update site: appends a line to CalviVel.log (mcs -out:../update-site/CalviVel.exe CalviVel.cs).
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
