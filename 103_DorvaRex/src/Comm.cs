/*
 * Runs one request/response exchange over a serial port or a connected TCP client, chosen by the
 * runtime type of the object passed in. It writes a slice of the send buffer and then does a
 * single read into a slice of the receive buffer. It returns the byte count read or a negative
 * status.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace DorvaRex
{
    public class Comm
    {
        public static int Send_Receive_Message(Object obj, byte[] msgSend, ref byte[] msgReceive, 
                    int nSendSize, int nReceiveSize, int nSendOffset, int nReceiveOffset)
        {
            int nRetVal = 0;

            SerialPort sp = null;
            if (obj is SerialPort)
                sp = (SerialPort)obj;

            TcpClient tc = null;
            if (obj is TcpClient)
                tc = (TcpClient)obj;

            if (obj is SerialPort)
            {
                try
                {
                    if (sp == null)
                        return -2;

                    if (nSendSize > 0)
                        sp.Write(msgSend, nSendOffset, nSendSize);

                    if (nReceiveSize > 0)
                        nRetVal = sp.Read(msgReceive, nReceiveOffset, nReceiveSize);
                    return nRetVal;
                }
                catch (Exception Ex)
                {
                    return nRetVal;
                }
            }
            else if (obj is TcpClient)
            {
                try
                {
                    if (tc == null)
                        return -2;

                    if (!tc.Connected)
                        return -3;

                    int bytesSent=0;
                    if (nSendSize > 0)
                        bytesSent = tc.Client.Send(msgSend, nSendOffset, nSendSize, SocketFlags.None);


                    // A zero nSendSize leaves bytesSent at 0, so a TCP call with nothing to send
                    // returns -1 without reading.
                    if (bytesSent <= 0)
                        return -1;

                    // On the TCP path a receive size of -1 means read up to the full length of
                    // msgReceive.
                    if (nReceiveSize == -1) nReceiveSize = msgReceive.Length;
                    if (nReceiveSize > 0)
                        nRetVal = tc.Client.Receive(msgReceive, nReceiveOffset, nReceiveSize, SocketFlags.None);

                    return nRetVal;
                }
                catch (Exception Ex)
                {
                    return nRetVal;
                }
            }

            // Any object that is neither a SerialPort nor a TcpClient, including null, ends here
            // with -4.
            return -4;

        }
    }
}
