using System;
using System.Net;
using System.Net.Sockets;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// TcpClient that connects in its constructor with a short timeout, for the network printer
    /// search. It throws when it cannot connect.
    /// </summary>
    public class TcpClient2 : TcpClient
    {
        // 接続タイムアウト[mSec]
        public const int CONNECT_TIMEOUT = 500;

        public TcpClient2(IPAddress address, int port) : base(address.AddressFamily)
        {
            IAsyncResult ar = BeginConnect(address, port, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
            {
                Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            EndConnect(ar);
        }
    }
}
