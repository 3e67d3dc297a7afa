// Stands in for the meeting service's REST side: mono MeetingService.exe [--port 8767].
namespace MeetingService
{
    using System;
    using System.Threading;

    static class Program
    {
        static void Main(string[] args)
        {
            int port = 8767;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else throw new ArgumentException("unknown option " + args[i]);
            }
            var server = new RestServer(port);
            server.Start();
            Console.WriteLine("listening http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
