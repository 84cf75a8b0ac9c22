using System;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;

namespace Flame.Socket
{
    public class AutoItSocket
    {
        private volatile string _result;
        private int id = 0;
        private AutoIt _autoit;
        private TcpServer _socket;
        public const int Waiting = 100;
        /// <summary>
        /// Starts the listener before the interpreter so the generated script's TCPConnect has
        /// something to reach.
        /// </summary>
        public AutoItSocket(string exePath, string hostName = "127.0.0.1", int port = 8000)
        {
            _autoit = new AutoIt(exePath);
            _socket = new TcpServer(hostName, port);
            // The generated script uses {0} for the host, {1} for the port and {2} for the sleep
            // time in milliseconds.
            string sc = String.Format(@"
TCPStartup()
$ConnectedSocket = TCPConnect(""{0}"", {1}) 
Func l($s)
	TCPSend($ConnectedSocket, StringToBinary(""11"" & $s, 4))
	sleep({2});
EndFunc  
Func x()
	TCPSend($ConnectedSocket, ""00"")
	TCPSend($ConnectedSocket, Binary(""0x00""))
	Exit
EndFunc 
Func get($name)
	TCPSend($ConnectedSocket, ""20"" & $name)
	sleep({2});
EndFunc 
Func set()
	TCPSend($ConnectedSocket, ""21"")
	sleep({2});
EndFunc 
While 1
	$recv = TCPRecv($ConnectedSocket, 4, 1)
	if not $recv = 0 Then
		$s = BinaryToString(TCPRecv($ConnectedSocket, $recv, 1))
		TCPSend($ConnectedSocket, Execute($s))
		TCPSend($ConnectedSocket, Binary(""0x00""))
	EndIf
WEnd", hostName, port, Waiting);
            _socket.Start();
            // Busy-waits until the listener thread is ready to accept a client, or has failed to
            // start, for example on a port already in use.
            while (_socket.StatusServer != StatusServer.WaitingForClient && _socket.StatusServer != StatusServer.ConnectionClientClosing) { }
            if (_socket.StatusServer == StatusServer.ConnectionClientClosing)
                throw new FlameException("Cannot listen on " + hostName + ":" + port);
            _autoit.Start(sc);
            // Busy-waits until the interpreter connects; this hangs if it never does.
            while (_socket.StatusServer == StatusServer.WaitingForClient) { }
        }

        public void Close()
        {
            // Sends x(), which answers "00" and a zero byte, so the interpreter exits before the
            // server side closes.
            Execute("x()");
            _socket.Close();
        }

        public string Execute(string script)
        {
            _result = null;
            id ++;
            // The handler is added for this call and removed once it has its answer.
            _socket.OnMessage += _socket_OnMessage;
            _socket.Send(new TcpServer.Message() { Id = id, Script = script }); 
            // Spins until a reply with a matching id arrives, or the connection has ended.
            while (_result == null && _socket.StatusServer != StatusServer.ConnectionClientClosing) { }
            _socket.OnMessage -= _socket_OnMessage;
            if (_result == null)
                throw new FlameException("The connection to AutoIt has ended");
            return _result;
        }

        void _socket_OnMessage(object sender, TcpServer.MessageEventArgs e)
        {
            // Ignores replies to earlier requests.
            if (e.Message.Id == id)
            {
                _result = e.Result.Data;
            }
        }
    }

}
