/*
 * Drives an SNMP agent for a host program: Connect checks the configuration, opens a UDP target
 * for Get/Set requests and starts a background trap listener; Read polls items with Get or
 * registers trap items with that listener; Write sends Set requests or outgoing traps. Outcomes
 * are reported per item through Status plus ReadFinishEvent or WriteFinishEvent, and problems
 * through SendLogEvent. m_target, m_config, m_trapItems, m_trap and m_trapSocket are shared
 * between the caller's thread and the listener task. Connect must come first, because ValidateItem
 * rejects every item while m_target or m_config is null. Disconnect clears the flag and closes the
 * socket, which ends the listener.
 */
using System;
using System.Collections.Generic;
using SnmpSharpNet;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Threading.Tasks;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Agent endpoint for Get/Set requests; a non-null value is what IsConnected reports as
        /// connected.
        /// </summary>
        private UdpTarget m_target;
        private Configuration m_config;
        /// <summary>
        /// Loop condition of TrapReceiver; Connect sets it and Disconnecting clears it.
        /// </summary>
        private bool m_trap = true;
        /// <summary>
        /// Items whose values come from incoming traps rather than from polling; Read adds to it
        /// and the listener task iterates it for every received packet.
        /// </summary>
        private List<DriverItem> m_trapItems;
        /// <summary>
        /// Reference point for the uptime ticks stamped on outgoing traps; set on each Connect.
        /// </summary>
        private DateTime m_timeOrigin;
        /// <summary>
        /// Kept so Disconnecting can close the listener's socket and unblock its pending receive.
        /// </summary>
        private Socket m_trapSocket;

        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        public event SendLogHandler SendLogEvent;

        /// <summary>
        /// Returns a StatusCodes value as int: OK, a configuration error, or CONNECT_EXCEPTION.
        /// </summary>
        public int Connect(Configuration config)
        {
            int e = 0;
            try
            {
                // Checks run in order and the first failure returns before any field is touched,
                // so a rejected configuration leaves an earlier connection as it was; every port
                // must lie in 1..65535, e.g. 0 or 70000 gives CONFIGURATION_INVALID_PORT.
                if (config == null) return (int)StatusCodes.INVALID_PARAM_CONFIGURATION;
                if (string.IsNullOrEmpty(config.Ip)) return (int)StatusCodes.CONFIGURATION_NO_IP;
                if (config.Port < 1) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;
                if (config.PortTrapSender < 1) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;
                if (config.PortTrapSender > 65535) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;
                if (config.PortTrapReceiver < 1) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;
                if (config.PortTrapReceiver > 65535) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;
                if (config.Port > 65535) return (int)StatusCodes.CONFIGURATION_INVALID_PORT;

                // A fresh list on each Connect drops trap registrations from any earlier session.
                m_trapItems = new List<DriverItem>();

                m_config = config;
                m_timeOrigin = DateTime.Now;

                // A malformed address string makes this throw, which lands in the catch below.
                IpAddress ipAddress = new IpAddress(config.Ip);
                m_target = new UdpTarget((IPAddress)ipAddress, config.Port, 2000, 1);

                // Set before the listener starts so its loop runs; Task.Run returns at once, so
                // Connect reports OK even if the listener later fails to bind, which only shows up
                // through SendLogEvent.
                m_trap = true;
                Task.Run(() => TrapReceiver());

                e = (int)StatusCodes.OK;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on connect: " + ex.Message);
                // Rolls back partial state so a failed Connect leaves the object reporting not
                // connected.
                if (this.m_target != null)
                {
                    this.m_target = null;
                }
                Disconnecting();
                e = (int)StatusCodes.CONNECT_EXCEPTION;
            }
            return (int)e;
        }

        /// <summary>
        /// Returns OK unless teardown throws; called while not connected it only finds null fields.
        /// </summary>
        public int Disconnect()
        {
            int e = (int)StatusCodes.OK;
            try
            {
                Disconnecting();
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on disconnect: " + ex.Message);
                e = (int)StatusCodes.DISCONNECT_EXCEPTION;
            }
            return e;
        }

        public bool IsConnected()
        {
            return m_target != null;
        }

        /// <summary>
        /// Tears down in place; shared by Disconnect and the Connect failure path.
        /// </summary>
        private void Disconnecting()
        {
            m_config = null;

            if (m_target != null)
            {
                m_target.Close();
                m_target.Dispose();
                m_target = null;
            }

            // Cleared before the socket is closed so that, whatever exception the interrupted
            // receive raises, the listener finds the flag false on its next check and leaves the
            // loop.
            m_trap = false;

            if (m_trapSocket != null)
            {
                m_trapSocket.Close();
                m_trapSocket = null;
            }

            if (m_trapItems != null)
            {
                m_trapItems.Clear();
                m_trapItems = null;
            }
        }

        // UTILS
        private uint GetTimeTicksNow()
        {
            // Hundredths of a second since Connect, truncated: 12.345 s elapsed gives 1234.
            TimeSpan timeSpan = DateTime.Now - m_timeOrigin;
            return (uint)(timeSpan.TotalSeconds * 100);
        }

        /// <summary>
        /// Returns the first failing check as a StatusCodes int; on failure SetItemStatus clears
        /// Values and raises ReadFinishEvent, also when called from Write or SendTrap. For a null
        /// item SetItemStatus returns at once, so no event fires.
        /// </summary>
        private int ValidateItem(DriverItem item)
        {
            if (item == null)
            {
                SetItemStatus(item, (int)StatusCodes.INVALID_PARAM_CONFIGURATION, true);
                return (int)StatusCodes.INVALID_PARAM_CONFIGURATION;
            }

            if (m_target == null)
            {
                SetItemStatus(item, (int)StatusCodes.NOT_CONNECTED, true);
                return (int)StatusCodes.NOT_CONNECTED;
            }

            if (this.m_config == null)
            {
                SetItemStatus(item, (int)StatusCodes.NOT_CONNECTED, true);
                return (int)StatusCodes.NOT_CONNECTED;
            }

            // A trap item needs a resolvable trap OID: one of the known TrapType names, or
            // SPECIFIC with a non-empty TrapOid; any other name yields null and
            // ADDRESS_INVALID_TRAP_TYPE. A null TrapType throws inside ToUpper.
            if (item.Trap)
            {
                if (string.IsNullOrEmpty(this.ConvertTrapTypeToOID(item.TrapType, item.TrapOid)))
                {
                    SetItemStatus(item, (int)StatusCodes.ADDRESS_INVALID_TRAP_TYPE, true);
                    return (int)StatusCodes.ADDRESS_INVALID_TRAP_TYPE;
                }
                return (int)StatusCodes.OK;
            }
            else
            {
                if (string.IsNullOrEmpty(item.Oid))
                {
                    SetItemStatus(item, (int)StatusCodes.ADDRESS_INVALID_SYNTAX, true);
                    return (int)StatusCodes.ADDRESS_INVALID_SYNTAX;
                }
                return (int)StatusCodes.OK;
            }
        }

        /// <summary>
        /// Each item has its own try, so one failure does not stop the rest; the return is always
        /// OK and per-item outcomes travel only through Status and the events.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            foreach (DriverItem item in items)
            {
                try
                {
                    int err = this.ValidateItem(item);
                    if (err != (int)StatusCodes.OK)
                    {
                        SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("Read - Error on Driver Item configuration: '{0}'", err));
                        continue;
                    }

                    // Trap items are not polled; they are registered for TrapReceiver, which fills
                    // their values when a matching trap arrives.
                    if (item.Trap)
                    {
                        AddTrapItem(item);
                    }
                    else
                    {
                        // One Get request carrying just this item's OID.
                        Pdu pdu = new Pdu(PduType.Get);
                        pdu.VbList.Add(item.Oid);

                        SnmpPacket result = null;
                        // Version is compared exactly: "v3" uses the secure parameters, "v1" uses
                        // Ver1, and any other string, e.g. "v2" or "V1", uses Ver2 with the read
                        // community.
                        if (item.Version == "v3")
                        {
                            SecureAgentParameters v3 = new SecureAgentParameters();
                            v3.authPriv("QuamelinValroVo", AuthenticationDigests.None, m_config.AuthPassword, PrivacyProtocols.None, m_config.PrivPassword);
                            result = m_target.Request(pdu, v3);
                        }
                        else
                        {
                            AgentParameters v12 = new AgentParameters(new OctetString(m_config.ReadCommunity));
                            v12.Version = item.Version == "v1" ? SnmpVersion.Ver1 : SnmpVersion.Ver2;
                            result = m_target.Request(pdu, v12);
                        }

                        // When Request returns null, neither Status nor an event changes for this
                        // item.
                        if (result != null)
                        {
                            // Any ErrorStatus other than StatusCodes.OK is turned into a library
                            // error message, logged, and the item gets
                            // ADDRESS_EXCEPTION_READ_WRITE with ReadFinishEvent.
                            if (result.Pdu.ErrorStatus != (int)StatusCodes.OK)
                            {
                                String error = SnmpError.ErrorMessage(result.Pdu.ErrorStatus);
                                String msg = string.Format("It wasn't possible to read Snmp's item '{0}' from ip '{1}'.Error: '{2}'", item.Oid, m_config.Ip, error);
                                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, msg);
                                this.SetItemStatus(item, (int)StatusCodes.ADDRESS_EXCEPTION_READ_WRITE, true);
                            }
                            else
                            {
                                // Values is replaced with the string form of each returned
                                // varbind, so the list has one entry per varbind in the response.
                                item.Values = new List<object>();
                                foreach (Vb entry in result.Pdu.VbList)
                                {
                                    item.Values.Add(entry.Value.ToString());
                                }
                                item.Status = (int)StatusCodes.OK;
                                ReadFinishEvent?.Invoke(item);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on read: " + e.Message);
                    SetItemStatus(item, (int)StatusCodes.ADDRESS_EXCEPTION_READ_WRITE, true);
                }
            }
            return (int)StatusCodes.OK;
        }

        /// <summary>
        /// The single try wraps the whole loop: an exception that escapes an item stops the
        /// remaining items and returns ADDRESS_READ_ONLY; otherwise the return is OK whatever each
        /// item's outcome was.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            int status;
            try
            {
                foreach (DriverItem item in items)
                {
                    int err = this.ValidateItem(item);
                    if (err != (int)StatusCodes.OK)
                    {
                        SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("Write - Error on Driver Item configuration: '{0}'", err));
                        continue;
                    }

                    // Trap items are sent as outgoing traps instead of Set requests.
                    if (item.Trap)
                    {
                        SendTrap(item);
                        continue;
                    }

                    Pdu pdu = new Pdu(PduType.Set);
                    // One varbind per value, all under the same OID; an empty Values list gives a
                    // Set with no varbinds, and a null one throws into the outer catch.
                    foreach (object value in item.Values)
                    {
                        AsnType? type = GetAsnType(item, value);
                        if (type != null)
                        {
                            pdu.VbList.Add(new Oid(item.Oid), type);
                        }
                    }

                    // Create Agent Parameters class
                    if (item.Version == "v3")
                    {
                        SecureAgentParameters v3 = new SecureAgentParameters();
                        v3.authPriv("QuamelinValroVo", AuthenticationDigests.None, m_config.AuthPassword, PrivacyProtocols.None, m_config.PrivPassword);
                        // A v3 response is cast so its ScopedPdu can be inspected.
                        SnmpV3Packet result = (SnmpV3Packet)m_target.Request(pdu, v3);
                        if (result != null)
                        {
                            // A Report PDU carries the agent's reason in its varbinds, formatted
                            // here as "oid -> (type) value." and logged; the item gets
                            // ADDRESS_READ_ONLY with WriteFinishEvent.
                            if (result.ScopedPdu.Type == PduType.Report)
                            {
                                // Check REPORT packet
                                string error = string.Empty;
                                error = "SNMPv3 Write report: ";
                                foreach (Vb v in result.ScopedPdu.VbList)
                                {
                                    error += string.Format("{0} -> ({1}) {2}.", v.Oid.ToString(), SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString());
                                }
                                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on write: " + error);
                                this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                            }
                            else if (result.ScopedPdu.ErrorStatus == (int)StatusCodes.OK)
                            {
                                item.Status = (int)StatusCodes.OK;
                                WriteFinishEvent?.Invoke(item);
                            }
                            else
                            {
                                string error = SnmpError.ErrorMessage(result.ScopedPdu.ErrorStatus);
                                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, m_config.Ip, error));
                                this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                            }
                        }
                        else
                        {
                            SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, m_config.Ip, "Error in sending SNMP request."));
                            this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                        }
                    }
                    else
                    {
                        // Version is chosen as in Read, but with the write community.
                        AgentParameters param = new AgentParameters(item.Version == "v1" ? SnmpVersion.Ver1 : SnmpVersion.Ver2, new OctetString(m_config.WriteCommunity));
                        SnmpPacket result;
                        // Unlike the v3 branch, a request exception here marks only this item and
                        // moves on to the next one instead of ending the batch.
                        try
                        {
                            result = m_target.Request(pdu, param);
                        }
                        catch (Exception e)
                        {
                            SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, m_config.Ip, e.Message));
                            this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                            continue;
                        }

                        if (result == null)
                        {
                            String error = "Error in sending SNMP request.";
                            SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, m_config.Ip, error));
                            this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                        }
                        else if (result.Pdu.ErrorStatus != (int)StatusCodes.OK)
                        {
                            String error = SnmpError.ErrorMessage(result.Pdu.ErrorStatus);
                            SendLogEvent?.Invoke((int)SendLogTypes.ERROR, String.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, m_config.Ip, error));
                            this.SetItemStatus(item, (int)StatusCodes.ADDRESS_READ_ONLY, false);
                        }
                        else
                        {
                            item.Status = (int)StatusCodes.OK;
                            WriteFinishEvent?.Invoke(item);
                        }
                    }
                }
                status = (int)StatusCodes.OK;
            }
            catch (Exception e)
            {
                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on write: " + e.Message);
                status = (int)StatusCodes.ADDRESS_READ_ONLY;
            }
            return status;
        }

        /// <summary>
        /// Recreates the list if Disconnecting nulled it; items already present by
        /// DriverItem.Equals are skipped, so repeated Read calls do not register the same item
        /// twice.
        /// </summary>
        private void AddTrapItem(DriverItem item)
        {
            if (this.m_trapItems == null)
            {
                this.m_trapItems = new List<DriverItem>();
            }

            if (!this.m_trapItems.Contains(item))
            {
                this.m_trapItems.Add(item);
            }
        }

        /// <summary>
        /// Builds varbinds from Values under item.Oid and sends a trap in the form chosen by
        /// Version; a null Values list or an empty Oid produces a trap with no varbinds.
        /// </summary>
        private int SendTrap(DriverItem item)
        {
            int status = this.ValidateItem(item);
            if (status != (int)StatusCodes.OK)
            {
                return status;
            }

            try
            {
                TrapAgent trap = new TrapAgent();
                VbCollection coll = new VbCollection();
                foreach (object value in item.Values ?? new List<object>())
                {
                    if (!string.IsNullOrEmpty(item.Oid))
                    {
                        AsnType? asn = this.GetAsnType(item, value);
                        if (asn != null)
                        {
                            coll.Add(new Oid(item.Oid), asn);
                        }
                    }
                }

                    IpAddress destination = new IpAddress(m_config.Ip);

                    // Uptime in hundredths of a second since Connect, see GetTimeTicksNow.
                    uint timeTicks = this.GetTimeTicksNow();

                    String strTrap = ConvertTrapTypeToOID(item.TrapType, item.TrapOid);

                    // Only the v1 branch uses the generic code.
                    int genericTrapType = this.ConvertTrapTypeToGeneric(item.TrapType);

                    // An empty or missing TrapCommunity falls back to "public".
                    String community;
                    if (!string.IsNullOrEmpty(m_config.TrapCommunity))
                        community = m_config.TrapCommunity;
                    else
                        community = "public";

                    // Exact "v2" sends a v2 trap, "v3" a v3 trap, and any other string a v1 trap.
                    if (item.Version == "v2")
                    {
                        trap.SendV2Trap(destination, m_config.PortTrapSender, community, timeTicks, new Oid(strTrap), coll);
                    }
                    else if (item.Version == "v3")
                    {
                        byte[] engineID = new byte[] { 0, 8, 2, 1, 32, 18, 20, 160, 177, 194 };

                        trap.SendV3Trap(destination, m_config.PortTrapSender, engineID, 1, 500, "QuamelinValroVo", timeTicks, new Oid(strTrap), coll);
                    }
                    else
                    {
                        // The v1 trap carries this host's first IPv4 address as agent address,
                        // item.Oid as enterprise OID and specific code 0.
                        IpAddress source = new IpAddress(this.GetLocalIPAddress());

                        trap.SendV1Trap(destination, m_config.PortTrapSender, community, new Oid(item.Oid), source, genericTrapType, 0, timeTicks, coll);
                    }
                // Success is reported through WriteFinishEvent; any exception sets NOT_WRITEABLE
                // and also raises WriteFinishEvent.
                item.Status = (int)StatusCodes.OK;
                WriteFinishEvent?.Invoke(item);
                status = (int)StatusCodes.OK;
            }
            catch (Exception e)
            {
                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Unexpected exception on send trap: " + e.Message);
                SetItemStatus(item, (int)StatusCodes.NOT_WRITEABLE, false);
                status = (int)StatusCodes.NOT_WRITEABLE;
            }
            return status;
        }

        /// <summary>
        /// Case-insensitive, so "linkdown" gives LINKDOWN; any unrecognised name falls back to
        /// COLDSTART, and null throws.
        /// </summary>
        private int ConvertTrapTypeToGeneric(string str)
        {
            string sUpper = str.ToUpper();
            if (sUpper == "COLDSTART") return (int)GenericTrap.COLDSTART;
            if (sUpper == "WARMSTART") return (int)GenericTrap.WARMSTART;
            if (sUpper == "LINKDOWN") return (int)GenericTrap.LINKDOWN;
            if (sUpper == "LINKUP") return (int)GenericTrap.LINKUP;
            if (sUpper == "AUTHFAIL") return (int)GenericTrap.AUTHFAIL;
            if (sUpper == "SPECIFIC") return (int)GenericTrap.SPECIFIC;
            return (int)GenericTrap.COLDSTART;
        }

        /// <summary>
        /// Known names map to fixed OIDs; SPECIFIC returns the caller's oid unchanged, which may be
        /// null or empty, and any other name returns null, which ValidateItem and TrapReceiver
        /// treat as no match.
        /// </summary>
        private string ConvertTrapTypeToOID(string str, string oid)
        {
            string sUpper = str.ToUpper();
            if (sUpper == "COLDSTART") return "1.3.6.1.6.3.1.1.5.1";
            if (sUpper == "WARMSTART") return "1.3.6.1.6.3.1.1.5.2";
            if (sUpper == "LINKDOWN") return "1.3.6.1.6.3.1.1.5.3";
            if (sUpper == "LINKUP") return "1.3.6.1.6.3.1.1.5.4";
            if (sUpper == "AUTHFAIL") return "1.3.6.1.6.3.1.1.5.5";
            if (sUpper == "SPECIFIC") return oid;
            return null;
        }

        /// <summary>
        /// item.Type is matched case-insensitively and the value's string form is parsed by the
        /// chosen type's constructor, so a bad value throws to the caller's catch; an unrecognised
        /// Type falls back to OctetString.
        /// </summary>
        private AsnType GetAsnType(DriverItem item, object value)
        {
            string type = item.Type.ToUpper();
            switch (type)
            {
                case "INT":
                    return new Integer32(value.ToString());
                case "OCTETSTRING":
                    return new OctetString(value.ToString());
                case "OCTETSTRINGHEX":
                    return new OctetString(HexToBytes(value.ToString()));
                case "OID":
                    return new Oid(value.ToString());
                case "IPADDRESS":
                    return new IpAddress(value.ToString());
                case "COUNTER32":
                    return new Counter32(value.ToString());
                case "GAUGE":
                    return new Gauge32(value.ToString());
                case "TIMETICKS":
                    return new TimeTicks(value.ToString());
                case "OPAQUE":
                    return new Opaque(value.ToString());
                case "COUNTER64":
                    return new Counter64(value.ToString());
                case "UINT":
                    return new UInteger32(value.ToString());
                default:
                    return new OctetString(value.ToString());
            }
        }

        private byte[] HexToBytes(string hex)
        {
            // Non-hex characters are stripped first: "0A:1b ff" becomes "0A1bff" and then the
            // bytes 0x0A, 0x1B, 0xFF.
            string clean = new string(hex.Where(Uri.IsHexDigit).ToArray());
            // An odd trailing digit is dropped by the integer division: "ABC" yields the single
            // byte 0xAB.
            byte[] bytes = new byte[clean.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(clean.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// First IPv4 address in this host's DNS entry, or the loopback address if none exists.
        /// </summary>
        public String GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "127.0.0.1";
        }

        /// <summary>
        /// Runs on the thread pool for the whole session and handles one datagram at a time,
        /// matching each against every registered trap item.
        /// </summary>
        private void TrapReceiver()
        {
            Socket s = null;
            try
            {
                s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Published before the port check so Disconnecting can close it at any point.
                m_trapSocket = s;

                // If another UDP listener already holds the port, the error is logged and the
                // method returns; the finally block still closes the socket.
                if (System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties()
                    .GetActiveUdpListeners().Any(x => x.Port == this.m_config.PortTrapReceiver))
                {
                    string res = String.Format("Snmp - Trap Receiver port '{0}' is already in use. Please change it or free that port.", this.m_config.PortTrapReceiver);
                    SendLogEvent?.Invoke((int)SendLogTypes.ERROR, res);
                    return;
                }

                EndPoint ep = new IPEndPoint(IPAddress.Any, this.m_config.PortTrapReceiver);
                s.Bind(ep);
                // A timeout of 0 means ReceiveFrom blocks with no limit, so the loop wakes only
                // for a datagram or a closed socket.
                s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 0);

                int len = -1;
                while (m_trap)
                {
                    // 0x4000 = 16384 bytes, a new buffer per datagram.
                    byte[] buffer = new byte[0x4000];
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    try
                    {
                        len = s.ReceiveFrom(buffer, ref remote);
                    }
                    catch (ObjectDisposedException)
                    {
                        // Thrown when Disconnecting has closed the socket; leaving the loop ends
                        // the listener.
                        break;
                    }
                    catch (Exception e)
                    {
                        // Other receive errors are printed and the loop goes on, exiting at the
                        // next check if m_trap is false.
                        Console.WriteLine("Exception {0}", e.Message);
                        len = -1;
                    }

                    if (len <= 0)
                        continue;

                    // Datagrams arriving while nothing is registered are dropped.
                    if (this.m_trapItems == null)
                        continue;

                    // The version is read once from the packet header; each registered item then
                    // decodes the packet on its own.
                    int ver = SnmpPacket.GetProtocolVersion(buffer, len);

                    foreach (DriverItem driverItem in this.m_trapItems)
                    {
                        try
                        {
                            // Version 1 packets are matched only against "v1" items, and all other
                            // versions only against non-"v1" items.
                            if (ver == (int)SnmpVersion.Ver1)
                            {
                                if (driverItem.Version == "v1")
                                {
                                    // Parse SNMP Version 1 TRAP packet
                                    SnmpV1TrapPacket pkt = new SnmpV1TrapPacket();
                                    pkt.decode(buffer, len);

                                    // A v1 match needs the agent address to equal the configured
                                    // Ip string and the community to equal ReadCommunity, then an
                                    // equal generic trap code.
                                    if (pkt.Pdu.AgentAddress.ToString().Equals(m_config.Ip) && pkt.Community.Equals(m_config.ReadCommunity))
                                    {
                                        int genericTrapType = this.ConvertTrapTypeToGeneric(driverItem.TrapType);
                                        if (genericTrapType.Equals(pkt.Pdu.Generic))
                                        {
                                            string popu = string.Format("Snmp - A '{0}' trap received from '{1}'", driverItem.TrapType, remote.ToString());
                                            SendLogEvent?.Invoke((int)SendLogTypes.INFO, popu);

                                            // Status and Values change only for a varbind whose
                                            // OID equals item.Oid, but ReadFinishEvent fires
                                            // either way, so an item can be reported with its
                                            // earlier Status and Values.
                                            foreach (Vb vb in pkt.Pdu.VbList)
                                            {
                                                if (vb.Oid.ToString().Equals(driverItem.Oid))
                                                {
                                                    driverItem.Status = (int)StatusCodes.OK;
                                                    driverItem.Values = new List<object>() { vb.Value.ToString() };
                                                }
                                            }

                                            ReadFinishEvent?.Invoke(driverItem);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (driverItem.Version != "v1")
                                {
                                    // Parse SNMP Version 2 TRAP packet
                                    SnmpV2Packet pkt = new SnmpV2Packet();
                                    pkt.decode(buffer, len);

                                    // A decoded non-trap PDU logs an info line once for each
                                    // registered non-"v1" item.
                                    if (pkt.Pdu.Type == PduType.V2Trap)
                                    {
                                        string trapOid = this.ConvertTrapTypeToOID(driverItem.TrapType, driverItem.TrapOid);
                                        // The trap OID is compared as a string; the log line comes
                                        // before the community check, so a trap with the wrong
                                        // community is still logged but raises no event.
                                        if (trapOid != null && pkt.Pdu.TrapObjectID != null && trapOid == pkt.Pdu.TrapObjectID.ToString())
                                        {
                                            string popu = string.Format("Snmp - A '{0}' trap received from '{1}'", driverItem.TrapType, remote.ToString());
                                            SendLogEvent?.Invoke((int)SendLogTypes.INFO, popu);

                                            if (pkt.Community.Equals(m_config.ReadCommunity))
                                            {
                                                foreach (Vb vb in pkt.Pdu.VbList)
                                                {
                                                    // Also accepts an item Oid written with a leading
                                                    // dot, e.g. ".1.3.6.1.2.1.1.3.0" matches a varbind
                                                    // "1.3.6.1.2.1.1.3.0".
                                                    if (vb.Oid.ToString().Equals(driverItem.Oid)
                                                        || (".".ToString() + vb.Oid?.ToString()).Equals(driverItem.Oid))
                                                    {
                                                        driverItem.Status = (int)StatusCodes.OK;
                                                        driverItem.Values = new List<object>() { vb.Value.ToString() };
                                                    }
                                                }

                                                ReadFinishEvent?.Invoke(driverItem);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        SendLogEvent?.Invoke((int)SendLogTypes.INFO, "Snmp - A trap packet received as SNMPv2 but it isn't SNMPv2 trap");
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Caught per item, so a decode failure for one registration does not
                            // skip the others.
                            SendLogEvent?.Invoke((int)SendLogTypes.INFO, "Snmp - An exception while received a SNMPv2 trap package: " + e.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached on setup failures such as a failed Bind; the listener is then gone until
                // the next Connect.
                SendLogEvent?.Invoke((int)SendLogTypes.ERROR, "Snmp - Trap receiver stopped: " + e.Message);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }
        }

        /// <summary>
        /// Records a failure: sets status and nulls Values; emptyValue picks the event, true for
        /// ReadFinishEvent and false for WriteFinishEvent. A null item is ignored.
        /// </summary>
        private void SetItemStatus(DriverItem item, int status, bool emptyValue)
        {
            if (item == null) return;
            item.Status = status;
            item.Values = null;
            if (emptyValue == true)
            {
                this.ReadFinishEvent?.Invoke(item);
            }
            else
            {
                this.WriteFinishEvent?.Invoke(item);
            }
        }
    }
}
