/*
 * Runtime opens a connection over TCP, UDP or a serial port, chosen by the configuration's Type
 * string, and keeps the client it created in the stream field. Read hands that stored object to
 * Comm.Send_Receive_Message, so Connect has to succeed before Read does any I/O. Disconnect closes
 * the clients and clears the configuration. Read walks the DriverItem tags in Order, sizes buffers
 * from each tag's Type, and either receives and decodes a value into tag.Values or sends bytes. It
 * then sets tag.Status and raises ReadFinishEvent once for each tag. Progress and failures go out
 * through SendLogEvent with a level number: 4 for progress and 1 for failures.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using static System.Net.Mime.MediaTypeNames;

namespace DorvaRex
{
    /// <summary>
    /// Connect can set each of the tcp, udp and serial fields. IsConnected checks them in that
    /// order and answers from the first one that is set.
    /// </summary>
    public class Runtime
    {
        /// <summary>
        /// ReadFinishEvent is raised for each tag once its Status is set, whether it succeeded or
        /// failed. If an exception escapes the per-tag handling, every tag in the caller's list is
        /// raised again with the outer status.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem tag);
        public event ReadFinishHandler? ReadFinishEvent;
        public delegate void WriteFinishHandler(DriverItem tag);
        public event WriteFinishHandler? WriteFinishEvent;
        /// <summary>
        /// The int argument is a level. This class passes 4 for progress messages and 1 for
        /// connection, timeout and exception reports.
        /// </summary>
        public delegate void SendLogHandler(int value, string message);
        public event SendLogHandler? SendLogEvent;

        private TcpClient? tcp = null;
        private UdpClient? udp = null;
        /// <summary>
        /// Typed as object so the TCP, UDP or serial client can be handed to
        /// Comm.Send_Receive_Message through one field. It holds whichever client Connect created
        /// most recently.
        /// </summary>
        private object? stream = null;
        private Configuration? configuration = null;
        private SerialPort? serial = null;

        /// <summary>
        /// Returns 0 on success. Returns 1 for an unknown Type or for any exception, which is
        /// logged at level 1 rather than rethrown. The configuration is stored first, so it is kept
        /// even when connecting fails.
        /// </summary>
        public int Connect(Configuration config)
        {
            int result = 0;

            try
            {
                this.configuration = config;

                SendLogEvent?.Invoke(4, "Connecting TxRx Driver v1.2");

                switch (this.configuration.Type)
                {
                    case "TCP/IP":
                        // Both checks are needed because IsConnected can be true from the udp or
                        // serial field while tcp is null. A live TCP client is reused, while a
                        // dropped one has already been set to null by IsConnected, so a new client
                        // is created.
                        if (this.IsConnected() && this.tcp != null)
                            break;

                        //Create TCP connection
                        this.tcp = new(configuration.Ip, configuration.Port);
                        // A Timeout of zero or less falls back to 10000 ms. For example, Timeout =
                        // 0 gives 10000, while Timeout = 2500 is kept as 2500. The serial timeouts
                        // below follow the same rule.
                        this.tcp.ReceiveTimeout = this.configuration.Timeout <= 0 ? 10000 : this.configuration.Timeout;
                        this.tcp.SendTimeout = this.configuration.Timeout <= 0 ? 10000 : this.configuration.Timeout;

                        this.stream = this.tcp;

                        break;
                    case "UDP":
                        //Create UDP connection
                        this.udp = new();
                        // IPAddress.Parse accepts only a literal address, unlike the TCP path,
                        // which takes a host name. A name here throws FormatException, which is
                        // caught below.
                        IPEndPoint ep = new(IPAddress.Parse(this.configuration.Ip), this.configuration.Port);

                        // For UDP, Connect only fixes the default remote endpoint and exchanges no
                        // packets, so it succeeds even when nothing is listening.
                        this.udp.Connect(ep);
                        this.stream = this.udp;
                        break;
                    case "Serial":
                        //Create Serial Port connection
                        if (this.serial != null)
                        {
                            this.serial.Close();
                            this.serial.Dispose();
                        }
                        this.serial = new SerialPort(this.configuration.SerialPort);
                        this.serial.BaudRate = this.configuration.BaudRate;
                        this.serial.DataBits = this.configuration.DataBits;
                        // Converters maps the configuration's text values for parity, stop bits
                        // and RTS onto SerialPort settings.
                        this.serial.Parity = Converters.ConvertStringToParity(this.configuration.Parity);
                        this.serial.StopBits = Converters.ConvertStringToStopBits(this.configuration.StopBits);
                        this.serial.RtsEnable = Converters.ConvertStringToRtsEnable(this.configuration.RtsControl);
                        this.serial.ReadTimeout = this.configuration.Timeout <= 0 ? 10000 : this.configuration.Timeout;
                        this.serial.WriteTimeout = this.configuration.Timeout <= 0 ? 10000 : this.configuration.Timeout;

                        // Open comes after all the settings so they are in force from the start.
                        // It throws if the port is missing or busy, which makes Connect return 1.
                        this.serial.Open();
                        this.stream = this.serial;

                        break;
                    default:
                        this.SendLogEvent?.Invoke(1, "TxRx Driver - Could not connect");

                        result = 1;
                        break;
                }
            }
            catch (Exception ex)
            {
                result = 1;

                this.SendLogEvent?.Invoke(1, "TxRx Driver - Unexpected exception on connect: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Only the first client that is set decides the answer: a TCP client hides the UDP and
        /// serial state. A TcpClient whose Connected is false is dropped by setting tcp to null, so
        /// IsConnected returns false and the next Connect builds a fresh client.
        /// </summary>
        public bool IsConnected()
        {
            bool result = false;

            if (this.tcp != null)
            {
                try
                {
                    if ((this.tcp.Connected) == true)
                        result = true;
                    else
                    {
                        this.tcp = null;
                        result = false;
                    }
                }
                catch (SocketException)
                {
                    result = false;
                }
                catch (ObjectDisposedException)
                {
                    result = false;
                }

                return result;
            }

            // For UDP, Client.Connected becomes true once Connect has set a default remote
            // endpoint. It does not show that a peer is reachable.
            if (this.udp != null && this.udp.Client != null)
                return (this.udp.Client.Connected);

            if (this.serial != null)
                return this.serial.IsOpen;

            return false;
        }

        /// <summary>
        /// Returns 0, or 4 when releasing the clients throws. The exception is logged at level 1
        /// rather than rethrown.
        /// </summary>
        public int Disconnect()
        {
            int result = 0;

            try
            {
                SendLogEvent?.Invoke(4, "TxRx Driver - Disconnecting...");

                this.Dispose();
            }
            catch (Exception ex)
            {
                result = 4;

                this.SendLogEvent?.Invoke(1, "TxRx Driver - Unexpected exception on disconnect: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Each client is closed, disposed and then set to null. Afterwards IsConnected returns
        /// false and Connect builds new clients instead of reusing old ones.
        /// </summary>
        private void Dispose()
        {
            if (this.tcp != null)
            {
                this.tcp.Close();
                this.tcp.Dispose();
                this.tcp = null;
            }
            if (this.udp != null)
            {
                this.udp.Close();
                this.udp.Dispose();
                this.udp = null;
            }
            if (this.serial != null)
            {
                this.serial.Close();
                this.serial.Dispose();
                this.serial = null;
            }
            if (this.configuration != null) 
                this.configuration = null;
        }

        /// <summary>
        /// Looks up the code in Errors.TableOfErrors. A code that is not in the table returns null.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];

            return null;
        }

        /// <summary>
        /// An empty list returns 0 at once, with no logging or events. Otherwise the result stays 0
        /// unless an exception escapes the per-tag handling, so per-tag failures show only in each
        /// tag's Status. The return value is COMM_TIMEOUT or COMM_NOT_OK only when the outer
        /// catches run.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
                return 0;

            int result = 0;

            // These are one-byte placeholders. Each handled Type builds new buffers before any
            // I/O.
            byte[] txb = new byte[1];
            byte[] rxb = new byte[1];

            // count is the 1-based number used in the logs. It is incremented before the tag's
            // I/O, so a failure log reports the next number: if the first tag times out, the log
            // says 2.
            int count = 1;

            try
            {
                this.SendLogEvent?.Invoke(4, "TxRx Driver - Execution Init");

                // OrderBy is stable, so tags with equal Order keep their list order. The sort
                // makes a new list and leaves the caller's list unchanged.
                List<DriverItem> tags = items.OrderBy(x => x.Order).ToList();

                this.SendLogEvent?.Invoke(4, "TxRx Driver - Number of lines: " + tags.Count);

                // String literals are interned, so every Runtime instance locks the same object
                // here. Executions from different instances therefore run one at a time.
                lock ("TxRx")
                {
                    foreach (DriverItem tag in tags)
                    {
                        try
                        {
                            // A new list for each tag means an Rx replaces tag.Values instead of
                            // adding to an earlier reading.
                            List<object> data = new();

                            this.SendLogEvent?.Invoke(4, "TxRx Driver - Execution: " + count + " - " + tag.Tx_Rx);

                            count++;

                            // Type and Tx_Rx must match these strings exactly. A tag that matches
                            // no case does no I/O but still reaches COMM_OK below.
                            switch (tag.Type)
                            {
                                case "Byte(8 bits)":
                                    // The fixed-size types rebuild zeroed buffers. Tx sends only
                                    // zeros; Rx stores the received value in tag.Values.
                                    txb = new byte[1];
                                    rxb = new byte[1];
                                    // The fixed-size types overwrite tag.Length with their own
                                    // size, so Int32 always sets it to 4 whatever was configured.
                                    tag.Length = 1;

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            // Rx calls pass 0 as the fourth argument and
                                            // tag.Length as the fifth, while Tx calls swap them.
                                            // rxb is passed by ref and is read after the call.
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            data.Add(rxb[0]);
                                            tag.Values = data;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, tag.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int16(16 bits)":
                                    txb = new byte[2];
                                    rxb = new byte[2];
                                    tag.Length = 2;

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            // BitConverter reads the bytes in the machine's byte
                                            // order. On a little-endian host, bytes 0x01 0x02 give
                                            // 0x0201 = 513.
                                            data.Add(BitConverter.ToInt16(rxb, 0));
                                            tag.Values = data;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, tag.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int32(32 bits)":
                                    txb = new byte[4];
                                    rxb = new byte[4];
                                    tag.Length = 4;

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            data.Add(BitConverter.ToInt32(rxb, 0));
                                            tag.Values = data;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, tag.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "Int64(64 bits)":
                                    txb = new byte[8];
                                    rxb = new byte[8];
                                    tag.Length = 8;

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            data.Add(BitConverter.ToInt64(rxb, 0));
                                            tag.Values = data;
                                            break;
                                        case "Tx(Send)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, tag.Length, 0, 0, 0);
                                            break;
                                    }
                                    break;
                                case "String(x Bytes)":
                                    // The string types use tag.Length as configured, so it must be
                                    // set before Read. A negative length throws here and the tag
                                    // gets COMM_NOT_OK.
                                    txb = new byte[tag.Length];
                                    rxb = new byte[tag.Length];

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            //Rx added to list
                                            string s = BitConverter.ToString(rxb);
                                            data.Add(s);
                                            tag.Values = data;
                                            this.SendLogEvent?.Invoke(4, "TxRx Driver - Rx:" + s);
                                            break;
                                        case "Tx(Send)":
                                            //Push current tag value to stream
                                            if (tag.Values != null && tag.Values[0] != null)
                                            {
                                                String hexValueSplitted = tag.Values[0].ToString();
                                                this.SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value: " + hexValueSplitted);
                                                // The same dash form that Rx stores is accepted, so
                                                // a value read in can be sent back. "41-0A" becomes
                                                // "410A", and each pair parsed in base 16 fills
                                                // txb[i / 2].
                                                String hexValue = tag.Values[0].ToString().Replace("-", "");
                                                hexValue = hexValue.ToUpper();
                                                for (int i = 0; i < hexValue.Length; i += 2)
                                                {
                                                    txb[i / 2] = Convert.ToByte(hexValue.ToString().Substring(i, 2), 16);
                                                }
                                                // The send count is tag.Length, not the number of
                                                // parsed pairs, so unfilled bytes go out as zeros.
                                                // With Length 4 and "41-0A", the bytes 41 0A 00 00
                                                // are sent.
                                                Comm.Send_Receive_Message(this.stream, txb, ref rxb, tag.Length, 0, 0, 0);
                                                this.SendLogEvent?.Invoke(4, "TxRx Driver - Tx:" + hexValue);
                                            }
                                            else
                                            {
                                                // A null value sends nothing, yet the tag still
                                                // reaches COMM_OK below.
                                                this.SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value: Null");
                                            }
                                            break;
                                    }

                                    break;
                                case "String(ASCII)":
                                    txb = new byte[tag.Length];
                                    rxb = new byte[tag.Length];

                                    switch (tag.Tx_Rx)
                                    {
                                        case "Rx(Receive)":
                                            Comm.Send_Receive_Message(this.stream, txb, ref rxb, 0, tag.Length, 0, 0);
                                            //Rx added to list
                                            string s = BitConverter.ToString(rxb);
                                            SendLogEvent?.Invoke(4, "TxRx Driver - Rx: " + s);
                                            // Each byte becomes the character with that code, so
                                            // "48-69" turns into "Hi".
                                            s = Hex2ASCII(s);
                                            data.Add(s);
                                            tag.Values = data;
                                            this.SendLogEvent?.Invoke(4, "TxRx Driver - Rx Hex2ASCII:" + s);
                                            break;
                                        case "Tx(Send)":
                                            if (tag.Values != null && tag.Values[0] != null)
                                            {
                                                //Push current tag value to stream
                                                int length;
                                                if (tag.Values[0] is string)
                                                {
                                                    // With Length 5, "Hello World" gives length 5 and
                                                    // sends "Hello", while "Hi" gives length 2.
                                                    if (((string)tag.Values[0]).Length > tag.Length)
                                                        length = tag.Length;
                                                    else
                                                        length = ((string)tag.Values[0]).Length;
                                                    SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value is a string");
                                                }
                                                else
                                                {
                                                    length = Math.Min(tag.Length, tag.Values[0].ToString().Length);
                                                    SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value is not a string");
                                                }

                                                // length is capped at tag.Length so the hex bytes
                                                // fit in txb. For a non-string value, length is
                                                // capped the same way using the length of its text.
                                                String valor = tag.Values[0].ToString().Substring(0, length);

                                                SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value: " + valor);

                                                // Each character becomes two hex digits joined by
                                                // dashes: "Hi" becomes "48-69", then "4869", and
                                                // fills txb with 0x48 0x69.
                                                String valor1 = ASCII2Hex(valor);

                                                SendLogEvent?.Invoke(4, "TxRx Driver - Tx ASCII2Hex: " + valor1);

                                                valor1 = valor1.Replace("-", "");

                                                valor1 = valor1.ToUpper();

                                                for (int i = 0; i < valor1.Length; i += 2)
                                                {
                                                    txb[i / 2] = Convert.ToByte(valor1.ToString().Substring(i, 2), 16);
                                                }
                                                // Unlike the hex path, this sends length bytes, the
                                                // trimmed text size, so the zero bytes left in txb
                                                // past the text are not sent.
                                                Comm.Send_Receive_Message(this.stream, txb, ref rxb, length, 0, 0, 0);
                                                SendLogEvent?.Invoke(4, "TxRx Driver - Tx: " + valor1);
                                            }
                                            else
                                            {
                                                this.SendLogEvent?.Invoke(4, "TxRx Driver - Tx tag value: Null");
                                            }
                                            break;
                                    }
                                    break;
                            }

                            // Reaching this line only means nothing threw, so a tag that sent or
                            // received nothing also gets COMM_OK.
                            tag.Status = (int)ret.COMM_OK;

                            ReadFinishEvent?.Invoke(tag);
                        }
                        catch(TimeoutException)
                        {
                            tag.Status = (int)ret.COMM_TIMEOUT;

                            ReadFinishEvent?.Invoke(tag);

                            this.SendLogEvent?.Invoke(1, "TxRx Driver - Timeout at execution: " + count + " - " + tag.Tx_Rx);
                        }
                        catch (Exception ex)
                        {
                            tag.Status = (int)ret.COMM_NOT_OK;

                            ReadFinishEvent?.Invoke(tag);

                            this.SendLogEvent?.Invoke(1, "TxRx Driver - Unexpected exception on executing " + count + " - " + tag.Tx_Rx + ": " + ex.Message);
                        }
                    }
                }

                SendLogEvent?.Invoke(4, "TxRx Driver - Execution Finish");
            }
            catch (TimeoutException)
            {
                foreach (var tag in items)
                {
                    tag.Status = (int)ret.COMM_TIMEOUT;

                    ReadFinishEvent?.Invoke(tag);
                }

                SendLogEvent?.Invoke(1, "TxRx Driver - Timeout");

                result = (int)ret.COMM_TIMEOUT;
            }
            catch (Exception ex)
            {
                foreach (DriverItem tag in items)
                {
                    tag.Status = (int)ret.COMM_NOT_OK;

                    ReadFinishEvent?.Invoke(tag);
                }

                SendLogEvent?.Invoke(1, "TxRx Driver - Unexpected exception on executing: " + ex.Message);

                result = (int)ret.COMM_NOT_OK;
            }

            return result;
        }
        /// <summary>
        /// Every tag in items is marked COMM_OK and raised through WriteFinishEvent in list order.
        /// An empty list returns 0 and raises no events.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
                return 0;

            foreach(DriverItem tag in items)
            {
                tag.Status = (int)ret.COMM_OK;

                WriteFinishEvent?.Invoke(tag);
            }
            
            return (int)ret.COMM_OK;
        }

        /// <summary>
        /// Each character's code is written as at least two uppercase hex digits, with dashes only
        /// between values. "AB" gives "41-42", and an empty string gives an empty string.
        /// </summary>
        public string ASCII2Hex(string ascii)
        {
            char[] charValues = ascii.ToCharArray();
            string hexOutput = "";
            for (int i = 0; i < charValues.Length; i++)
            {  
                int value = Convert.ToInt32(charValues[i]);
                // Convert the decimal value to a hexadecimal value in string form.
                hexOutput += String.Format("{0:X2}", value);
                if (i < charValues.Length - 1)
                    hexOutput += "-";
            }

            return hexOutput;
        }

        /// <summary>
        /// Dashes are removed, then two digits at a time become one character with that code, so
        /// "41-42" gives "AB". An odd number of digits throws at the last Substring. Inside Read
        /// the input always comes from BitConverter.ToString, so it is always even.
        /// </summary>
        public string Hex2ASCII(string hex)
        {
            string rv = String.Empty;
            String hex1 = hex.Replace("-", "");
            string hs = string.Empty;

            // step 1: divide the hex string into two character collections
            for (int i = 0; i < hex1.Length; i += 2)
            {
                // step 2: take the first character collection
                hs = hex1.Substring(i, 2);

                var decval = Convert.ToUInt32(hs, 16);

                var character = Convert.ToChar(decval);

                rv += character;
            }
            return rv;
        }
    }
}
