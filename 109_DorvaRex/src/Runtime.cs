/*
 * Drives one device link over TCP, UDP or a serial port and exchanges fixed-size typed values on
 * it, reporting each value and log line through events. Connect picks the transport from the
 * configuration and stores it in the shared Client field, which Read then hands to Comm for every
 * exchange, so Connect must succeed before Read. Read sorts the items by Order and, under one
 * lock, sends or receives each according to its data type and direction, decoding received bytes
 * or encoding outgoing text as hex. Disconnect releases whichever transports exist, and the hex
 * and ASCII helpers convert between text and dash-separated hex pairs.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;



namespace DorvaRex
{
    public class Runtime
    {

        private TcpClient TcpClient;
        private UdpClient UdpClient;
        /// <summary>
        /// Holds whichever transport Connect opened last (TcpClient, UdpClient or SerialPort) and
        /// is the object every Read exchange goes through.
        /// </summary>
        private Object Client;
        private Configuration Configuration;
        private SerialPort? SerialPort;

        public delegate void ReadFinishHandler(DriverItem item);
        /// <summary>
        /// Raised once per item after its exchange in the normal path, with the item's Status
        /// already set; the outer catches in Read raise it again for every item.
        /// </summary>
        public event ReadFinishHandler? ReadFinishEvent;

        public delegate void WriteFinishHandler(DriverItem item);
        public event WriteFinishHandler? WriteFinishEvent;

        public delegate void SendLogHandler(int severity, string message);
        public event SendLogHandler? SendLogEvent;

        #region Connect
        /// <summary>
        /// Returns Errors.OK on success, or 1 when the type is unknown or anything throws; the
        /// failure is also reported through SendLogEvent rather than rethrown.
        /// </summary>
        public int Connect(Configuration config)
        {
            int ret = Errors.OK;

            try
            {
                Configuration = config;

                SendLogEvent?.Invoke(Severity.Notification, "Connecting TxRx Driver v1.2");

                if (Configuration.Type == "TCP/IP")
                {
                    // IsConnected sets TcpClient to null when the socket is no longer connected,
                    // so after it runs the null check catches both the never-opened and the
                    // dropped case.
                    if (!IsConnected() || TcpClient == null)
                    {
                        // This constructor connects synchronously, so an unreachable host throws
                        // here and the catch below turns it into return value 1.
                        TcpClient = new TcpClient(Configuration.Ip, Configuration.Port);
                    }
                    else
                    {
                        // An already connected TCP link is kept as it is: nothing is reopened and
                        // Client is not reassigned.
                        return ret;
                    }

                    // A Timeout of zero or less falls back to 10000 ms, so Timeout 0 gives 10000
                    // while Timeout 2500 stays 2500; the same rule is used for the serial port.
                    TcpClient.ReceiveTimeout = Configuration.Timeout <= 0 ? 10000 : Configuration.Timeout; ;
                    TcpClient.SendTimeout = Configuration.Timeout <= 0 ? 10000 : Configuration.Timeout; ;
                    Client = TcpClient;

                }
                else if (Configuration.Type == "UDP")
                {
                    UdpClient = new UdpClient();
                    // IPAddress.Parse needs a literal address, so a host name here throws and
                    // Connect returns 1.
                    IPEndPoint ip = new IPEndPoint(IPAddress.Parse(Configuration.Ip), Configuration.Port);
                    UdpClient.Connect(ip);
                    Client = UdpClient;
                }
                else if (Configuration.Type == "Serial")
                {
                    // Any previous port is closed and disposed first, so the same port name can be
                    // opened again by the new SerialPort.
                    if (SerialPort != null)
                    {
                        SerialPort.Close();
                        SerialPort.Dispose();
                        SerialPort = null;
                    }

                    SerialPort = new SerialPort(Configuration.SerialPort);
                    SerialPort.BaudRate = Configuration.BaudRate;
                    SerialPort.DataBits = Configuration.DataBits;
                    // The text settings for parity, stop bits and RTS are turned into SerialPort
                    // values by Converters before the port is opened.
                    SerialPort.Parity = Converters.ConvertStringToParity(Configuration.Parity);
                    SerialPort.StopBits = Converters.ConvertStringToStopBits(Configuration.StopBits);
                    SerialPort.RtsEnable = Converters.ConvertStringToRtsEnable(Configuration.RtsControl);
                    SerialPort.WriteTimeout = Configuration.Timeout <= 0 ? 10000 : Configuration.Timeout;
                    SerialPort.ReadTimeout = Configuration.Timeout <= 0 ? 10000 : Configuration.Timeout;
                    SerialPort.Open();
                    Client = SerialPort;
                }
                else
                {
                    // An unrecognised transport type leaves Client unchanged and only logs the
                    // failure.
                    SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Could not connect");
                    ret = 1;
                }
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Unexpected exception on connect: " + ex.Message);
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Checks TCP first, then UDP, then serial, so when more than one transport object exists
        /// only the first found decides the answer.
        /// </summary>
        public bool IsConnected()
        {
            bool ret = false;

            if (TcpClient != null)
            {
                try
                {
                    // A dropped TCP connection is forgotten here by nulling the field, which lets
                    // the next Connect build a new client.
                    if (!TcpClient.Connected)
                    {
                        ret = false;
                        TcpClient = null;
                    }
                    else
                    {
                        ret = true;
                    }

                    return ret;
                }
                catch (SocketException)
                {
                    ret = false;
                    return ret;
                }
                catch (ObjectDisposedException)
                {
                    ret = false;
                    return ret;
                }
            }
            else if (UdpClient != null && UdpClient.Client != null)
            {
                return UdpClient.Client.Connected;
            }
            else if (SerialPort != null)
            {
                return SerialPort.IsOpen;
            }

            return false;
        }
        #endregion

        #region Disconnect
        /// <summary>
        /// Returns 0 on success and 4 if releasing a transport throws; the exception is logged, not
        /// rethrown.
        /// </summary>
        public int Disconnect()
        {
            int ret = 0;

            try
            {
                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Disconnecting...");
                DisconnectCleanly();
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Unexpected exception on disconnect: " + ex.Message);
                ret = 4;
            }

            return ret;
        }

        /// <summary>
        /// Releases every transport that exists, whatever the configured type, and also clears the
        /// stored configuration so a later Connect starts fresh.
        /// </summary>
        private void DisconnectCleanly()
        {
            if (TcpClient != null)
            {
                TcpClient.Close();
                TcpClient.Dispose();
                TcpClient = null;
            }

            if (UdpClient != null)
            {
                UdpClient.Close();
                UdpClient.Dispose();
                UdpClient = null;
            }

            if (SerialPort != null)
            {
                SerialPort.Close();
                SerialPort.Dispose();
                SerialPort = null;
            }

            if (Configuration != null)
            {
                Configuration = null;
            }
        }
        #endregion

        /// <summary>
        /// Looks the code up in Errors.TableOfErrors and returns null for a code that has no entry.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }

            return null;
        }

        #region Read
        /// <summary>
        /// Returns Errors.OK once all items were processed, even if single items failed; those
        /// failures show up only in each item's Status and in the log.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            // An empty list returns at once, without logging and without raising any events.
            if (items.Count == 0)
            {
                return Errors.OK;
            }

            byte[] Tx;
            byte[] Rx;
            int item_number = 1;
            List<DriverItem> Items;
            try
            {
                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Execution Init");

                // Items run in ascending Order; the sorted copy is a new list, but it holds the
                // same DriverItem objects, so Status and Values set here are visible to the
                // caller.
                Items = items.OrderBy(x => x.Order).ToList();

                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Number of lines: " + Items.Count.ToString());

                // A string literal is interned, so this lock is shared by every Runtime instance
                // and serialises all Read calls in the process.
                lock ("TxRx")
                {
                    foreach (DriverItem item in Items)
                    {
                        try
                        {
                            // A fresh list per item, so a receive replaces item.Values instead of
                            // adding to values left from an earlier call.
                            List<Object> Values = new List<Object>();

                            SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Execution: " + item_number.ToString() + " - " + item.Tx_Rx);

                            // The counter is advanced before the exchange, so the timeout and
                            // error messages below report the next item's number.
                            item_number++;

                            // A Type that matches none of the cases performs no exchange, yet the
                            // item still gets Status OK and its finish event.
                            switch (item.Type)
                            {
                                case "Byte(8 bits)":
                                    Tx = new byte[1];
                                    Rx = new byte[1];
                                    // For fixed-size types item.Length is overwritten with the
                                    // type's size, so whatever length the caller set is ignored.
                                    item.Length = 1;
                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            // Receives pass 0 and item.Length as the third and
                                            // fourth arguments; sends pass them the other way
                                            // round.
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);
                                            Values.Add(Rx[0]);
                                            item.Values = Values;
                                            break;
                                        case "Tx(Send)":
                                            // The send buffer for numeric types is a fresh zeroed
                                            // array, so these sends carry only zero bytes, never a
                                            // value from the item.
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, item.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int16(16 bits)":
                                    Tx = new byte[2];
                                    Rx = new byte[2];
                                    item.Length = 2;
                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);
                                            // BitConverter reads the bytes in the machine's byte
                                            // order, which on little-endian hardware turns bytes
                                            // 0x34 0x12 into 0x1234.
                                            Values.Add(BitConverter.ToInt16(Rx, 0));
                                            item.Values = Values;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, item.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int32(32 bits)":
                                    Tx = new byte[4];
                                    Rx = new byte[4];
                                    item.Length = 4;
                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);
                                            Values.Add(BitConverter.ToInt32(Rx, 0));
                                            item.Values = Values;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, item.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int64(64 bits)":
                                    Tx = new byte[8];
                                    Rx = new byte[8];
                                    item.Length = 8;
                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);
                                            Values.Add(BitConverter.ToInt64(Rx, 0));
                                            item.Values = Values;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, item.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "String(x Bytes)":
                                    // For strings the caller's item.Length sets the buffer size,
                                    // so it must be set before Read.
                                    Tx = new byte[item.Length];
                                    Rx = new byte[item.Length];

                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);
                                            // Stored as dash-separated hex pairs, so received
                                            // bytes 0x0A 0xFF become the value "0A-FF".
                                            string rx = BitConverter.ToString(Rx);
                                            Values.Add(rx);
                                            item.Values = Values;

                                            SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Rx:" + rx);
                                            break;

                                        case "Tx(Send)":
                                            // A null Values list or a null first entry skips the
                                            // send and only logs, yet the item is still marked OK.
                                            if (item.Values != null && item.Values[0] != null)
                                            {
                                                string tx = item.Values[0].ToString();
                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value: " + tx);
                                                // Accepts the same form the receive branch produces:
                                                // "0A-FF" becomes "0AFF" and then bytes 0x0A and
                                                // 0xFF.
                                                tx = item.Values[0].ToString().Replace("-", "");
                                                tx = tx.ToUpper();

                                                // Each pair of hex digits fills one byte; an odd
                                                // digit count makes Substring throw, and more bytes
                                                // than item.Length overrun Tx, and either way the
                                                // item gets status 2.
                                                for (int i = 0; i < tx.Length; i += 2)
                                                    Tx[i / 2] = Convert.ToByte(tx.ToString().Substring(i, 2), 16);

                                                // The full item.Length is sent, so a shorter hex
                                                // text leaves the remaining bytes zero.
                                                Comm.Send_Receive_Message(Client, Tx, ref Rx, item.Length, 0, 0, 0);


                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx:" + tx);
                                            }
                                            else
                                            {
                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value: Null");
                                            }

                                            break;
                                    }
                                    break;
                                case "String(ASCII)":
                                    Tx = new byte[item.Length];
                                    Rx = new byte[item.Length];

                                    switch (item.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(Client, Tx, ref Rx, 0, item.Length, 0, 0);

                                            String hex = BitConverter.ToString(Rx);
                                            SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Rx: " + hex);
                                            // The dash-separated hex is turned back into
                                            // characters, so bytes 0x48 0x69 give "48-69" and then
                                            // "Hi".
                                            hex = Hex2ASCII(hex);
                                            Values.Add(hex);
                                            item.Values = Values;

                                            SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Rx Hex2ASCII:" + hex);

                                            break;
                                        case "Tx(Send)":
                                            if (item.Values != null && item.Values[0] != null)
                                            {
                                                string value = item.Values[0].ToString();

                                                int value_length;
                                                // Only a real string value is clipped to
                                                // item.Length; with Length 4, "Hello" sends "Hell"
                                                // and "Hi" sends two bytes.
                                                string string_value = item.Values[0] as string;
                                                if (string_value != null)
                                                {
                                                    value_length = string_value.Length > item.Length ? item.Length : string_value.Length;
                                                    SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value is a string");
                                                }
                                                else
                                                {
                                                    // A non-string value always takes item.Length
                                                    // characters of its text, so text shorter than that
                                                    // makes Substring throw and the item gets status 2.
                                                    value_length = item.Length;
                                                    SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value is not a string");
                                                }

                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value: " + value.Substring(0, value_length));

                                                string hex_value = ASCII2Hex(value.Substring(0, value_length));

                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx ASCII2Hex: " + hex_value);

                                                hex_value = hex_value.Replace("-", "");
                                                hex_value = hex_value.ToUpper();

                                                for (int i = 0; i < hex_value.Length; i += 2)
                                                    Tx[i / 2] = Convert.ToByte(hex_value.ToString().Substring(i, 2), 16);

                                                // Only value_length bytes are sent, not the whole
                                                // buffer, so a short string does not carry trailing
                                                // zeros.
                                                Comm.Send_Receive_Message(Client, Tx, ref Rx, value_length, 0, 0, 0);

                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx: " + hex_value);
                                            }
                                            else
                                            {
                                                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Tx tag value: Null");
                                            }
                                            break;
                                    }
                                    break;
                            }

                            item.Status = Errors.OK;
                            ReadFinishEvent?.Invoke(item);
                        }
                        catch (TimeoutException ex)
                        {
                            // A timeout on one item sets status 5 and the loop moves on to the
                            // next item.
                            item.Status = 5;
                            ReadFinishEvent?.Invoke(item);
                            SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Timeout at execution: " + item_number.ToString() + " - " + item.Tx_Rx);
                        }
                        catch (Exception ex)
                        {
                            // Any other failure on one item sets status 2 and does not stop the
                            // remaining items.
                            item.Status = 2;
                            ReadFinishEvent?.Invoke(item);
                            SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Unexpected exception on executing " + item_number.ToString() + " - " + item.Tx_Rx + ": " + ex.Message);
                        }
                    }
                }

                SendLogEvent?.Invoke(Severity.Notification, "TxRx Driver - Execution Finish");

                return Errors.OK;

            }
            catch (TimeoutException ex)
            {
                // Reaching here means something outside the per-item handling threw; every item in
                // the caller's unsorted list is marked 5, including ones already reported, so
                // handlers can see a second event per item.
                foreach (DriverItem item in items)
                {
                    item.Status = 5;
                    ReadFinishEvent?.Invoke(item);
                }

                SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Timeout");

                return 5;
            }
            catch (Exception ex)
            {
                // Same as the timeout case but with status 2 and return value 2.
                foreach (DriverItem item in items)
                {
                    item.Status = 2;
                    ReadFinishEvent?.Invoke(item);
                }
                SendLogEvent?.Invoke(Severity.Error, "TxRx Driver - Unexpected exception on executing: " + ex.Message);

                return 2;
            }
        }
        #endregion

        #region Write
        /// <summary>
        /// Sends nothing on the link: each item is marked OK and WriteFinishEvent is raised for it,
        /// in the caller's order.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
            {
                return Errors.OK;
            }

            foreach (DriverItem item in items)
            {
                item.Status = Errors.OK;
                WriteFinishEvent?.Invoke(item);
            }      

            return Errors.OK;
        }
        #endregion

        #region Auxiliar functions
        /// <summary>
        /// Each character becomes its code point in at least two uppercase hex digits, joined by
        /// dashes, so "Hi" becomes "48-69"; a character above 0xFF yields more than two digits.
        /// </summary>
        public string ASCII2Hex(string ascii)
        {

            char[] values;
            string hex = "";

            values = ascii.ToCharArray();

            int j = 0;

            foreach (char value in values)
            {
                int value_ascii = Convert.ToInt32(value);

                hex += (string.Format("{0:X2}", value_ascii));

                // The dash goes between pairs only, never after the last, matching
                // BitConverter.ToString output.
                if (j < values.Length - 1)
                {
                    hex += "-";
                }

                j++;
            }

            return hex;
        }

        /// <summary>
        /// Takes hex pairs with or without dashes and maps each pair to one character, so "48-69"
        /// and "4869" both give "Hi"; an odd digit count makes Substring throw.
        /// </summary>
        public string Hex2ASCII(String hex)
        {
            StringBuilder ascii;
            string value;
            hex = hex.Replace("-", "");

            int i = 0;

            ascii = new StringBuilder();

            while (i < hex.Length)
            {
                value = hex.Substring(i, 2);

                ascii.Append(Convert.ToChar(Convert.ToUInt32(value, 16)));
                i += 2;

            }

            return ascii.ToString();
        }
        #endregion

    }
}
