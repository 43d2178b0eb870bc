using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests.Ecm
{
    /// <summary>The ECM server stand-in over a new repository in a folder, on a free loopback port.</summary>
    internal static class EcmTestServer
    {
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static EcmServer.EcmServer Start(string dir)
        {
            var server = new EcmServer.EcmServer(Path.Combine(dir, "repository"), FreePort());
            server.Start();
            return server;
        }
    }
}
