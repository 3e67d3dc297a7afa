// Stands in for the meeting's whiteboard server: mono WhiteboardRelay.exe [--port 9300] [--max <bytes>].
using System;
using System.Threading;

namespace WhiteboardRelay
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 9300, max = InkPad.Common.Net.StaticValue.MaxLength;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--max") max = int.Parse(args[i + 1]);
                else throw new ArgumentException("unknown option " + args[i]);
            }
            var relay = new Relay(port) { MaxBufferSize = max };
            relay.Start();
            Console.WriteLine("listening 127.0.0.1:" + relay.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
