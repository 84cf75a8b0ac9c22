/*
 * States that TcpServer moves through on its listener thread; ConnectionClientClosing also ends
 * the waits callers keep on it.
 */
using Flame.Dlr;
using Flame.Reflection;
using System.Net.Sockets;

namespace Flame.Socket
{
    public enum StatusServer
    {
        None,
        Starting,
        Started,
        WaitingForClient,
        ConnectedClient,
        Receiving,
        ReceivingEnd,
        Sending,
        SendingEnd,
        ConnectionClientClosing
    }

}
