using System;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace DorvaRex
{
	public class Comm
	{
		
		/// <summary>
		/// Dispatches on the exact runtime type of obj, so a subclass of UdpClient, SerialPort or
		/// TcpClient returns -10. Other codes: -2 TCP not connected, -3 UDP send failed, -1 TCP
		/// send failed.
		/// </summary>
		public static int Send_Receive_Message(Object obj, byte[] msgSend, ref byte[] msgReceive, int nSendSize, int nReceiveSize, int nSendOffset, int nReceiveOffset)
		{
			int nRetVal = 0;

			// A negative receive size means: receive into the rest of the buffer after the offset
			if (nReceiveSize < 0)
				nReceiveSize = msgReceive.Length - nReceiveOffset;

			// These variables hold the typed connection selected below.
			UdpClient UDPSocket = null;
			SerialPort serialPort = null;
			TcpClient TCPSocket = null;

			// get the function type
			// 1. UDP Communication
			if (obj.GetType() == typeof(UdpClient))
			 {
				UDPSocket = (UdpClient)obj;
				serialPort = null;
				TCPSocket = null;
			 }
			// 2. Serial Communication
			else if (obj.GetType() == typeof(SerialPort))
			 {
				UDPSocket = null;
				serialPort = (SerialPort)obj;
				TCPSocket = null;
			 }
			// 3. TCP Communication
			else if (obj.GetType() == typeof(TcpClient))
			 {
				UDPSocket = null;
				serialPort = null;
				TCPSocket = (TcpClient)obj;
			 }
			else
				return -10;

			// Connection check
			// If the connection is a UDP Connection
			if (UDPSocket != null)
			{
				// A disconnected UDP socket returns 0, which is the same value as a receive of
				// zero bytes.
				if (UDPSocket.Client.Connected == false)
					return nRetVal;
			 }
			// If the connection is a TCP Connection
			else if (TCPSocket != null)
			 {
				if (TCPSocket.Connected == false)
					return -2;
			 }
			else if (serialPort == null)
				return -4;

			// Data transmission

			// SEND
			// If the connection is a UDP Connection
			if (UDPSocket != null)
			 {
				int nSendLen = 1;

				// With nSendSize 0 the send is skipped, and nSendLen stays 1 so no error is
				// reported.
				if (nSendSize > 0)
					nSendLen = UDPSocket.Client.Send(msgSend, nSendOffset, nSendSize, SocketFlags.None);

				if (nSendLen <= 0)
					return -3;
			 }
			// If the connection is a Serial Connection
			else if (serialPort != null)
			 {
				if (nSendSize > 0)
					serialPort.Write(msgSend, nSendOffset, nSendSize);
			 }
			// If the connection is a TCP Connection
			else if (TCPSocket != null)
			 {
				int nSendLen = 1;

				if (nSendSize > 0)
					nSendLen = TCPSocket.Client.Send(msgSend, nSendOffset, nSendSize, SocketFlags.None);

				if (nSendLen <= 0)
					return -1;
			 }

			// RECEIVE
			if (nReceiveSize > 0)
			 {
				// If the connection is a UDP Connection
				if (UDPSocket != null)
				 {
					nRetVal = UDPSocket.Client.Receive(msgReceive, nReceiveOffset, nReceiveSize, SocketFlags.None);
				 }
				// If the connection is a Serial Connection
				else if (serialPort != null)
				 {
					int nWait;

					// The wait is at least 30 ms, otherwise 3 ms per expected byte; for example,
					// 100 bytes gives 300 ms.
					if (nReceiveSize <= 15)
						nWait = 30;
					else
						nWait = nReceiveSize * 3;

					System.Threading.Thread.Sleep(nWait);

					// Read returns only what is buffered, which may be fewer than nReceiveSize
					// bytes.
					nRetVal = serialPort.Read(msgReceive, nReceiveOffset, nReceiveSize);
				 }
				// If the connection is a TCP Connection
				else if (TCPSocket != null)
				 {
					nRetVal = TCPSocket.Client.Receive(msgReceive, nReceiveOffset, nReceiveSize, SocketFlags.None);
				 }
			 }

			return nRetVal;
		}
	}
}
