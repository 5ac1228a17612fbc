// Stand-in of the HOB game server: `dotnet run --project stubs/HobServer -- 127.0.0.1:5055` listens on loopback only.
using System;
using System.Threading;

namespace HobServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "127.0.0.1:5055";
            var server = Server.Start(int.Parse(address.Substring(address.LastIndexOf(':') + 1)));
            Console.WriteLine("HOB server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
