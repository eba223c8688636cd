/*
 * Sends an optional block of bytes over a connected TCP or UDP socket, then reads an optional
 * reply into the caller's buffer at a given offset. It returns the number of bytes received, or a
 * negative status code when the object type, connection or send fails.
 */
using System.Net.Sockets;
namespace DorvaRex
{
    public class Comm
    {
        public static int Send_Receive_Message(object obj, byte[] msgSend, ref byte[] msgReceive, int nSendSize, int nReceiveSize, int nSendOffset, int nReceiveOffset)
        {
            System.Net.Sockets.TcpClient tcpClient = null;
            System.Net.Sockets.UdpClient udpClient = null;
            int nReceive = 0;
            int nSend = 0, nConnected = 0;
            // The exact type is compared, so a subclass of either client falls through to -10.
            if (obj.GetType() == typeof(TcpClient))
            {
                tcpClient = (TcpClient)obj;
                udpClient = null;
            }
            else if (obj.GetType() == typeof(UdpClient))
            {
                udpClient = (UdpClient)obj;
                tcpClient = null;
            }
            else
            {
                return -10;
            }
            nReceive = 0;
            // A negative receive size means read from the receive offset up to the end of the
            // buffer.
            if (nReceiveSize < 0)
            {
                // For example, a 1024-byte buffer with offset 24 gives a receive size of 1000.
                nReceiveSize = msgReceive.Length - nReceiveOffset;
            }
            if (tcpClient != null)
            {
                if (tcpClient.Connected == false)
                {
                    return -2;
                }
                // Starting at 1 lets a call with no send size skip sending and still receive.
                nConnected = 1;
                if (nSendSize > 0)
                {
                    nConnected = tcpClient.Client.Send(msgSend, nSendOffset, nSendSize, SocketFlags.None);
                }
                if (nConnected > 0)
                {
                    if (nReceiveSize > 0)
                    {
                        // The read returns as soon as any data is available, so the count can be
                        // smaller than the size requested.
                        nReceive = tcpClient.Client.Receive(msgReceive, nReceiveOffset, nReceiveSize, System.Net.Sockets.SocketFlags.None);
                    }
                }
                else
                {
                    return -1;
                }
                return nReceive;
            }
            if (udpClient != null)
            {
                if (udpClient.Client.Connected == false)
                {
                    // An unconnected UDP client returns 0, the same value as an exchange that
                    // received nothing.
                    return nReceive;
                }
                nSend = 1;
                if (nSendSize > 0)
                {
                    nSend = udpClient.Client.Send(msgSend, nSendOffset, nSendSize, SocketFlags.None);
                }
                if (nSend <= 0)
                {
                    return -3;
                }
                if (nReceiveSize > 0)
                {
                    nReceive = udpClient.Client.Receive(msgReceive, nReceiveOffset, nReceiveSize, System.Net.Sockets.SocketFlags.None);
                }
                return nReceive;
            }
            return -4;
        }
        public Comm() : base()
        {
        }
    }
}
