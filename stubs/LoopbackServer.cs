// Shared by the stand-ins under stubs/: a TCP server on 127.0.0.1 that serves each client on a
// thread of its own. Port 0 takes a free port.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
    public abstract class LoopbackServer
    {
        private readonly TcpListener listener;

        protected LoopbackServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public virtual void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public virtual void Stop()
        {
            listener.Stop();
        }

        /// <summary>
        /// Starts the server and keeps the program running, after printing what it is.
        /// </summary>
        protected void Run(string name)
        {
            Start();
            Console.WriteLine(name + " listening on 127.0.0.1:" + Port);
            Thread.Sleep(Timeout.Infinite);
        }

        protected abstract void Serve(TcpClient client);

        /// <summary>
        /// A client that breaks off, or sends what the stand-in can't read, ends its own
        /// connection only.
        /// </summary>
        private void ServeSafely(TcpClient client)
        {
            try
            {
                Serve(client);
            }
            catch (Exception)
            {
                client.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => ServeSafely(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (InvalidOperationException) { }
        }
    }
}
