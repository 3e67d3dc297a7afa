// Stands in for the free meeting's PaaS service: mono FreeMeetingService.exe [--port 18089].
namespace FreeMeetingService
{
    using System;
    using System.Threading;

    static class Program
    {
        static void Main(string[] args)
        {
            int port = 18089;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else throw new ArgumentException("unknown option " + args[i]);
            }
            var server = new PaasServer(port);
            server.Start();
            Console.WriteLine("listening http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
