using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Bend.Util
{
    /// <summary>
    /// A small HTTP server: listens on an address and port, serves each connection on its own
    /// thread and hands GET and POST requests to the handlers a subclass overrides.
    /// </summary>
    public class HttpServer
    {
        private IPAddress _address;
        private int _port;
        private TcpListener _listener;

        public HttpServer(IPAddress localAddress, int port)
        {
            _address = localAddress;
            _port = port;
        }

        /// <summary>
        /// The port listened on; with port 0 the one the system chose, once started.
        /// </summary>
        public int Port
        {
            get { return _listener == null ? _port : ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener = new TcpListener(_address, _port);
            _listener.Start();
            var listener = _listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var processor = new HttpProcessor(listener.AcceptTcpClient(), this);
                        new Thread(processor.Process) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stop closed the listener.
                }
                catch (ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        public virtual void handleGETRequest(HttpProcessor p)
        {
        }

        public virtual void handlePOSTRequest(HttpProcessor p, StreamReader inputData)
        {
        }
    }
}
