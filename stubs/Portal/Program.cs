// Starts the stand-in portal and storage server: Portal.exe [PORT], default 8080.
using System;
using System.IO;
using System.Threading;

namespace Portal
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            PortalServer server = new PortalServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            server.Start(port);
            Console.WriteLine("Stand-in portal listening on port " + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
