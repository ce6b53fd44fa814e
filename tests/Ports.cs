using System.Net;
using System.Net.Sockets;

namespace RiskLib.Tests
{
    internal static class Ports
    {
        /// <summary>
        /// A loopback port that was free a moment ago, where nothing listens.
        /// </summary>
        public static int Closed()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
