using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmRcotiBD;
using KNmRcotiWCF;
using Xunit;

namespace KNmRcotiBD.Tests
{
    /// <summary>Runs the stand-in app server in the test process on a free loopback port.</summary>
    public class AppServerFixture : IDisposable
    {
        public const string User = "admin";
        public const string Password = "secreto";
        public readonly int Port;
        /// <summary>
        /// Not readonly, because a test may abort the host and put a new one started on the same
        /// Port in its place.
        /// </summary>
        public ServiceHost Host;

        public AppServerFixture()
        {
            // Binding to port 0 lets the system pick a free loopback port; the listener is stopped
            // right away so that AppServer.Start can bind that number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = AppServer.Start(Port, User, Password);
        }

        /// <summary>A KNmRcoti on this server, logged in unless login is false.</summary>
        public KNmRcoti Connect(bool login = true)
        {
            KNmRcoti server = new KNmRcoti();
            server.Set_Appserver("localhost", Port.ToString());
            object dataOut;
            string error;
            if (login)
            {
                Assert.Equal(0, server.ProgramLogin(new object[] { User, Password }, out dataOut, out error));
            }
            return server;
        }

        public void Dispose()
        {
            // Abort tears the host down at once, without waiting for open sessions to close.
            Host.Abort();
        }
    }
}
