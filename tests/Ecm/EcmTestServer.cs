using System;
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

    /// <summary>A test with its own folder and the ECM server stand-in over a new repository in it.</summary>
    public abstract class EcmServerTestBase : IDisposable
    {
        protected readonly string _dir = Path.Combine(Path.GetTempPath(), "ecm-" + Guid.NewGuid().ToString("N"));
        protected readonly EcmServer.EcmServer _server;

        protected EcmServerTestBase()
        {
            _server = EcmTestServer.Start(_dir);
        }

        public virtual void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_dir, true);
        }

        protected string LocalFile(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
