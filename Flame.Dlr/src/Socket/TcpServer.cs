/*
 * Runs a TCP server for a single client on its own thread and trades scripts for replies. Send
 * only queues a Message. The listener thread dequeues it, writes its length as a 4-byte integer
 * followed by its ASCII text, then reads until a zero byte and raises OnMessage with the text
 * gathered. StatusServer is the only progress signal other threads get, and
 * ConnectionClientClosing ends the loop. Failures and Close both go through exit, which closes the
 * socket and listener, raises OnEnd and interrupts the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Flame.Socket
{
    public class TcpServer
    {
        /// <summary>
        /// Written from the listener thread and read from other threads; volatile, so each read
        /// sees the last write.
        /// </summary>
        public StatusServer StatusServer { get { return _statusServer; } private set { _statusServer = value; } }
        private volatile StatusServer _statusServer;
        private const int _BufferSize = 100;
        private Thread _thread;
        private System.Net.Sockets.Socket _socket;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<MessageEventArgs> OnEnd;
        public class Message
        {
            public int Id { get; set; }
            public string Script { get; set; }
        }

        public class Result
        {
            public string Data { get; set; }
        }

        public class MessageEventArgs : System.EventArgs
        {
            public Message Message { get; set; }
            public Result Result { get; set; }
        }
        /// <summary>
        /// Only builds the thread; nothing listens until Start is called.
        /// </summary>
        public TcpServer(string hostName, int port, int bufferSize = _BufferSize)
        {
            StatusServer = Socket.StatusServer.None;
            _thread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        StatusServer = Socket.StatusServer.Started;
                        _myListener = new TcpListener(IPAddress.Parse(hostName), port);
                        _myListener.Start();
                        // Set only after the listener is bound, so a client told to connect once
                        // this state appears finds the port open.
                        StatusServer = Socket.StatusServer.WaitingForClient;
                        _socket = _myListener.AcceptSocket();
                        StatusServer = Socket.StatusServer.ConnectedClient;
                        while (StatusServer != Socket.StatusServer.ConnectionClientClosing)
                        {
                            // The queue is read here and filled by Send from other threads, both
                            // under its lock.
                            if (_tobesend.Count > 0)
                            {
                                StatusServer = Socket.StatusServer.Sending;
                                Message message;
                                lock (_tobesend) message = _tobesend.Dequeue();
                                try
                                {
                                    // The prefix is BitConverter's 4-byte int in machine byte
                                    // order (little-endian on x86) and counts characters, which
                                    // matches the bytes sent because ASCII encoding writes one
                                    // byte per character, turning non-ASCII ones into question
                                    // marks. Example: "x()" goes out as 3, 0, 0, 0 followed by
                                    // three bytes.
                                    _socket.Send(BitConverter.GetBytes(message.Script.Length));
                                    _socket.Send(System.Text.Encoding.ASCII.GetBytes(message.Script));
                                    Byte[] bytes = new Byte[bufferSize];
                                    StringBuilder returned = new StringBuilder();
                                    while (StatusServer != Socket.StatusServer.ConnectionClientClosing &&
                                           StatusServer != Socket.StatusServer.ReceivingEnd)
                                    {

                                        // Rechecked because Close on another thread may have set
                                        // ConnectionClientClosing since the loop test; overwriting
                                        // it with Receiving would lose the shutdown.
                                        if (StatusServer != Socket.StatusServer.ConnectionClientClosing)
                                            StatusServer = Socket.StatusServer.Receiving;
                                        int k = _socket.Receive(bytes);
                                        // Zero bytes means the client has closed the connection
                                        // before the zero byte.
                                        if (k == 0)
                                            throw new SocketException((int)SocketError.ConnectionReset);
                                        for (int i = 0; i < k; i++)
                                        {
                                            if (bytes[i] == 0)
                                            {
                                                if (OnMessage != null)
                                                {
                                                    OnMessage(this, new MessageEventArgs()
                                                    {
                                                        Message = message,
                                                        Result = new Result() { Data = returned.ToString() }
                                                    });
                                                }
                                                returned.Clear();
                                                if (StatusServer == Socket.StatusServer.ConnectionClientClosing)
                                                    break;
                                                StatusServer = Socket.StatusServer.ReceivingEnd;
                                                break;
                                            }
                                            // Each byte becomes the char with the same code, which
                                            // reads ASCII correctly; bytes above 127 become
                                            // Latin-1 characters.
                                            returned.Append(Convert.ToChar(bytes[i]));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The socket and listener close here, and the outer loop ends.
                                    StatusServer = Socket.StatusServer.ConnectionClientClosing;
                                    // OnMessage is not raised for this message, so a caller
                                    // waiting for its reply has to watch the status instead.
                                    exit(message, new Result() { Data = ex.Message });
                                }
                            }
                        }
                        // Reached whenever the loop ends, whether Close or the inner catch set the
                        // status, so exit and OnEnd run a second time here with no message or
                        // result.
                        exit(null, null);
                    }
                    catch (Exception ex)
                    {
                        // Also when the listener could not start, so callers waiting on the status
                        // stop.
                        StatusServer = Socket.StatusServer.ConnectionClientClosing;
                        exit(null, new Result() { Data = ex.Message });
                    }

                }));            
        }

        /// <summary>
        /// Starting is set before the thread runs, so a poller never sees None after this call; a
        /// second call throws, since a thread starts only once.
        /// </summary>
        public void Start()
        {
            StatusServer = Socket.StatusServer.Starting;
            _thread.Start();
        }

        

        /// <summary>
        /// Drained one message at a time, so requests go out in order and each waits for its reply
        /// before the next is sent.
        /// </summary>
        private Queue<Message> _tobesend = new Queue<Message>();

        private TcpListener _myListener;
        /// <summary>
        /// Returns at once; the reply comes later through OnMessage on the listener thread.
        /// Messages queued before a client connects wait until it does.
        /// </summary>
        public void Send(Message message)
        {
            lock (_tobesend) _tobesend.Enqueue(message);
        }

        /// <summary>
        /// Setting the status first stops the listener loop; closing the socket makes a blocked
        /// Receive fail into the inner catch.
        /// </summary>
        public void Close()
        {
            StatusServer = Socket.StatusServer.ConnectionClientClosing;
            exit(null, null);
        }

        private void exit(Message m, Result result)
        {

            if (_socket != null)
                _socket.Close();
            if (_myListener != null)
                _myListener.Stop();
            if (OnEnd != null)
            {
                OnEnd(this, new MessageEventArgs
                    {
                        Message = m,
                        Result = result
                    });
            }
            // Interrupt only takes effect when the thread is, or next becomes, blocked in a wait,
            // sleep or join.
            _thread.Interrupt();
        }
    }
}
