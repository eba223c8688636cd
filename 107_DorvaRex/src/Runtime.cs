/*
 * Wraps an SNMP agent connection that polls values, writes values and sends traps for DriverItem
 * objects, and also listens for incoming traps. Connect validates a Configuration, opens a
 * UdpTarget to the agent and starts SnmpListenLoop on a thread-pool task, so Read, Write and the
 * listener all share _config, agent_address and _driver_items until DisposeAgent clears them. Read
 * and Write handle items one by one: trap items are registered for listening or sent as traps, and
 * the rest become Get or Set PDUs. Results reach callers through item Status and Values and
 * through the ReadFinish and WriteFinish events, while problems are reported through SendLogEvent.
 * Numeric return codes separate validation failures from runtime failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using SnmpSharpNet;

namespace DorvaRex
{
    public class Runtime
    {
        #region Objects
        /// <summary>
        /// Agent endpoint for Get and Set requests; non-null means connected, and it is recreated
        /// by Connect and nulled by DisposeAgent.
        /// </summary>
        private UdpTarget agent_address;
        /// <summary>
        /// Configuration captured at Connect; Read, Write, SendTrap and the listener thread read
        /// IP, ports, communities and passwords from it rather than from their own arguments.
        /// </summary>
        private Configuration _config;
        /// <summary>
        /// Loop flag for SnmpListenLoop; DisposeAgent clears it so the background loop stops once
        /// its blocking receive returns.
        /// </summary>
        private bool _trap_listening = true;
        /// <summary>
        /// Socket owned by the listener task, kept here so DisposeAgent can close it and unblock
        /// ReceiveFrom.
        /// </summary>
        private Socket _trap_socket;
        /// <summary>
        /// Trap items registered by Read through AddTrapItem; the listener matches each incoming
        /// trap against every entry.
        /// </summary>
        private List<DriverItem> _driver_items;
        /// <summary>
        /// Reference point for the uptime value sent in traps, set at each Connect.
        /// </summary>
        private DateTime start_time;

        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
        /// <summary>
        /// Severity 1 is used for errors and 4 for trap-reception notices in this class.
        /// </summary>
        public delegate void SendLogHandler(int severity, string message);
        #endregion
        #region Events
        public event ReadFinishHandler ReadFinishEvent = null;
        public event WriteFinishHandler WriteFinishEvent = null;
        public event SendLogHandler SendLogEvent = null;
        #endregion
        #region Methods
        /// <summary>
        /// Checks the configuration, then builds the agent target and starts the trap listener.
        /// Validation codes are 11 for a null config, 12 for an empty IP and 13 for any port
        /// outside 1..65535. It returns 0 on success and 1 after an exception, which also tears
        /// down any partial state.
        /// </summary>
        public int Connect(Configuration config)
        {
            try
            {
                if (config == null)
                    return 11;
                #region Validate configuration
                if (string.IsNullOrEmpty(config.Ip))
                    return 12;
                if (config.Port < 1 || config.Port > 65535)
                    return 13;
                if (config.PortTrapReceiver < 1 || config.PortTrapReceiver > 65535) 
                    return 13;
                if(config.PortTrapSender < 1 || config.PortTrapSender > 65535)
                    return 13;
                #endregion
                // Starting with an empty list drops trap registrations from any earlier
                // connection.
                _driver_items = new List<DriverItem>();
                _config = config;
                start_time = DateTime.Now;
                IpAddress ip = new IpAddress(config.Ip);
                // SnmpSharpNet UdpTarget arguments after the port are the timeout in milliseconds
                // and the retry count, so each request waits up to 2000 ms and retries once.
                agent_address = new UdpTarget((IPAddress)ip, config.Port, 2000, 1);
                _trap_listening = true;
                // The listener runs on its own task and is not awaited; Connect returns before the
                // trap port is bound, so a port conflict shows up only as a log message.
                Task.Run(() => SnmpListenLoop());
                return 0;
            }
            catch (Exception ex)
            {
                agent_address = null;
                SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on connect: " + ex.Message);
                DisposeAgent();
                return 1;
            }
        }
        /// <summary>
        /// Returns 0 after teardown, or 2 if DisposeAgent throws.
        /// </summary>
        public int Disconnect()
        {
            try
            {
                DisposeAgent();
                return 0;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on disconnect: " + ex.Message);
                return 2;
            }
        }
        /// <summary>
        /// Only reflects whether the polling target exists; it says nothing about the trap
        /// listener.
        /// </summary>
        public bool IsConnected()
        {
            return agent_address != null;
        }
        /// <summary>
        /// Order matters: the flag is cleared before the socket is closed so that when the pending
        /// receive fails, the listener's while test sees false and exits. _config is nulled last,
        /// and ValidateItem then rejects later calls with code 14.
        /// </summary>
        private void DisposeAgent()
        {
            _trap_listening = false;
            if (_trap_socket != null)
            {
                _trap_socket.Close();
                _trap_socket = null;
            }

            //SNMP Agent--------------------------
            if (_driver_items != null)
            {
                _driver_items.Clear();
                _driver_items = null;
            }

            //SNMP Polling -----------------------
            if (agent_address != null)
            {
                agent_address.Close();
                agent_address.Dispose();
                agent_address = null;
            }
            _config = null;
        }
        /// <summary>
        /// Elapsed time since Connect in hundredths of a second, the unit SNMP uses for uptime. For
        /// example, 12.345 s gives 1234.5, which the cast truncates to 1234.
        /// </summary>
        private uint GetTimecaptured()
        {
            TimeSpan span = DateTime.Now - start_time;
            return (uint)(span.TotalSeconds * 100); //Returns time reference in hundredths of a second.
        }
        /// <summary>
        /// Returns 0 when the item can be processed, otherwise an error code; for codes 14, 21 and
        /// 22 it also marks the item and fires ReadFinishEvent through SetStatus. A null item
        /// returns 11 with no event. Trap items need a resolvable trap type, and other items need a
        /// non-empty OID.
        /// </summary>
        private int ValidateItem(DriverItem n)
        {
            if (n == null) return 11;
            if (agent_address == null || _config == null)
            {
                SetStatus(n, 14, true);
                return 14;
            }

            if (n.Trap)
            {
                // GetSnmpTrapType returns null for unknown type names and returns TrapOid for
                // SPECIFIC, so an unknown name or a SPECIFIC item with an empty TrapOid both fail
                // here with 22.
                if (string.IsNullOrEmpty(GetSnmpTrapType(n.TrapType, n.TrapOid)))
                {
                    SetStatus(n, 22, true);
                    return 22;
                }
            }
            else if (string.IsNullOrEmpty(n.Oid))
            {
                SetStatus(n, 21, true);
                return 21;
            }
            
            return 0;
        }
        /// <summary>
        /// Polls each item with a blocking Get, one at a time. Each item has its own try, so one
        /// failure sets that item's Status to 3 and the loop goes on with the next. The method
        /// returns 0 once the loop finishes, and per-item outcomes are reported only through Status
        /// and events.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            foreach (DriverItem item in items)
            {
                try
                {
                    int validate = ValidateItem(item);
                    if (validate != 0)
                    {
                        SendLogEvent?.Invoke(1, string.Format("Read - Error on Driver Item configuration: '{0}'", validate));
                        continue;
                    }

                    // Trap items are not polled; they are added to the list that SnmpListenLoop
                    // checks, and they get values only when a matching trap arrives.
                    if (item.Trap)
                        AddTrapItem(item);
                    else
                    {
                        Pdu pdu = new Pdu(PduType.Get);
                        pdu.VbList.Add(item.Oid);

                        SnmpPacket resultData = null;
                        // Version strings are compared exactly: "v3" selects user-based security,
                        // "v1" selects SNMPv1, and any other value, including "v2", is treated as
                        // SNMPv2.
                        if (item.Version == "v3")
                        {
                            SecureAgentParameters param = new SecureAgentParameters();
                            // The v3 security settings use a fixed user name with the configured
                            // auth and privacy passwords.
                            param.authPriv("QuamelinValroVo", AuthenticationDigests.None, _config.AuthPassword,
                            PrivacyProtocols.None, _config.PrivPassword);
                            resultData = agent_address.Request(pdu, param);
                        }
                        else
                        {
                            AgentParameters param = new AgentParameters(new OctetString(_config.ReadCommunity));
                            param.Version = item.Version == "v1" ? SnmpVersion.Ver1 : SnmpVersion.Ver2;
                            resultData = agent_address.Request(pdu, param);
                        }

                        // A null response leaves the item unchanged and fires no event.
                        if (resultData != null)
                        {
                            if (resultData.Pdu.ErrorStatus != 0 /*noError*/)
                            {
                                // agent reported an error with the request
                                string msg = SnmpError.ErrorMessage(resultData.Pdu.ErrorStatus);
                                String msgException = string.Format("It wasn't possible to read Snmp's item '{0}' from ip '{1}'.Error: '{2}'", item.Oid, _config.Ip, msg);
                                SendLogEvent?.Invoke(1, msgException);
                                SetStatus(item, 3, true);
                            }
                            else
                            {
                                // Values are replaced with the string form of each returned
                                // varbind value, so a single-OID Get yields a one-element list.
                                item.Values = new List<object>();
                                foreach (Vb v in resultData.Pdu.VbList)
                                {
                                    item.Values.Add(v.Value.ToString());
                                }
                                item.Status = 0;
                                ReadFinishEvent?.Invoke(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on read: " + ex.Message);
                    SetStatus(item, 3, true); //Generic Error
                }
            }
            return 0;
        }
        /// <summary>
        /// Sets values on the agent or sends traps, item by item. Unlike Read, the whole loop
        /// shares one try: an exception outside the inner v1/v2 request catch aborts the remaining
        /// items and returns 4. Write failures set Status 4 and fire WriteFinishEvent.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            try
            {
                foreach (DriverItem item in items)
                {
                    int validate = ValidateItem(item);
                    if (validate != 0)
                    {
                        SendLogEvent?.Invoke(1, string.Format("Write - Error on Driver Item configuration: '{0}'", validate));
                        continue;
                    }

                    if (item.Trap)
                        SendTrap(item);
                    else
                    {
                        Pdu pdu = new Pdu(PduType.Set);
                        // Every value in the list becomes a varbind on the same OID, converted by
                        // the item's Type. A null Values list throws here and ends the whole call
                        // through the outer catch.
                        foreach (var val in item.Values)
                        {
                            AsnType pdu_value = GetSnmpValue(item, val);
                            if (pdu_value != null)
                                pdu.VbList.Add(new Oid(item.Oid), pdu_value);
                        }

                        if (item.Version == "v3")
                        {
                            SecureAgentParameters param = new SecureAgentParameters();
                            param.authPriv("QuamelinValroVo", AuthenticationDigests.None, _config.AuthPassword, PrivacyProtocols.None, _config.PrivPassword);
                            // The cast assumes a v3 request returns an SnmpV3Packet.
                            SnmpV3Packet resData = (SnmpV3Packet)agent_address.Request(pdu, param);
                            if (resData != null)
                            {
                                //Report
                                if (resData.ScopedPdu.Type == PduType.Report)
                                {
                                    var reportMsg = string.Empty;
                                    reportMsg = "SNMPv3 Write report: ";
                                    foreach (Vb vb in resData.ScopedPdu.VbList)
                                    {
                                        reportMsg += string.Format("{0} -> ({1}) {2}.", vb.Oid.ToString(), SnmpConstants.GetTypeName(vb.Value.Type), vb.Value.ToString());
                                    }
                                    SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on write: " + reportMsg);
                                    SetStatus(item, 4, false);
                                }
                                else if (resData.ScopedPdu.ErrorStatus == 0)
                                {
                                    item.Status = 0;
                                    WriteFinishEvent?.Invoke(item);
                                }
                                else // agent reported an error with the request
                                {
                                    string errorStr = SnmpError.ErrorMessage(resData.ScopedPdu.ErrorStatus);
                                    SendLogEvent?.Invoke(1, string.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, _config.Ip, errorStr));
                                    SetStatus(item, 4, false);
                                }
                            }
                            else
                            {
                                SendLogEvent?.Invoke(1, string.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, _config.Ip, "Error in sending SNMP request."));
                                SetStatus(item, 4, false);
                            }
                        }
                        else
                        {
                            // v1/v2 writes authenticate with WriteCommunity, while reads use
                            // ReadCommunity.
                            AgentParameters param = new AgentParameters(item.Version == "v1" ? SnmpVersion.Ver1 : SnmpVersion.Ver2, new OctetString(_config.WriteCommunity));
                            SnmpPacket resData;
                            try
                            {
                                // Only this request has its own catch, so a timeout or network
                                // error on one v1/v2 item fails that item and the loop moves on.
                                resData = agent_address.Request(pdu, param);
                            }
                            catch (Exception ex2)
                            {
                                SendLogEvent?.Invoke(1, string.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, _config.Ip, ex2.Message));
                                SetStatus(item, 4, false);
                                continue;
                            }

                            if (resData == null)
                            {
                                string errorStr = "Error in sending SNMP request.";
                                SendLogEvent?.Invoke(1, string.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, _config.Ip, errorStr));
                                SetStatus(item, 4, false);
                            }
                            else if (resData.Pdu.ErrorStatus != 0) // agent reported an error with the request
                            {
                                string errorStr = SnmpError.ErrorMessage(resData.Pdu.ErrorStatus);
                                SendLogEvent?.Invoke(1, string.Format("It wasn't possible to write Snmp's item '{0}' from document '{1}'. Error: '{2}'", item.Oid, _config.Ip, errorStr));
                                SetStatus(item, 4, false);
                            }
                            else
                            {
                                item.Status = 0;
                                WriteFinishEvent?.Invoke(item);
                            }
                        }
                    }
                }                
                return 0;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on write: " + ex.Message);
                return 4;
            }
        }
        /// <summary>
        /// Registration is idempotent: Contains uses the item's equality, so reading the same trap
        /// item again does not add a duplicate that would be updated twice per trap.
        /// </summary>
        private void AddTrapItem(DriverItem n)
        {
            if (_driver_items == null)
                _driver_items = new List<DriverItem>();

            if (!_driver_items.Contains(n))
                _driver_items.Add(n);
        }
        /// <summary>
        /// Builds and sends one trap to the configured IP on PortTrapSender, then sets Status 0 and
        /// fires WriteFinishEvent. On an exception it sets Status 5 and returns 5.
        /// </summary>
        private int SendTrap(DriverItem n)
        {
            //Validation ------------------------------
            int validate = ValidateItem(n);
            if (validate != 0) return validate;

            try
            {
                TrapAgent trapAgent = new TrapAgent();
                VbCollection col = new VbCollection();
                // Varbinds are added only when the item has an OID; a null Values list is treated
                // as empty, so the trap is still sent with no varbinds.
                foreach (var d in n.Values ?? new List<object>())
                {
                    if (!string.IsNullOrEmpty(n.Oid))
                    {
                        AsnType asnResult = GetSnmpValue(n, d);
                        if (asnResult != null)
                            col.Add(new Oid(n.Oid), asnResult);
                    }
                }

                    //Generic trapcode, corresponding to the standard SNMP traps
                    int generic_trap = GetGenericTrapType(n.TrapType);
                    string trap_oid = GetSnmpTrapType(n.TrapType, n.TrapOid);
                    //IP address of the remote receiver of the trap.
                    IpAddress agent = new IpAddress(_config.Ip);
                    uint time_captured = GetTimecaptured();
                    // Uses "public" when no trap community is configured.
                    string community = !string.IsNullOrEmpty(_config.TrapCommunity) ? _config.TrapCommunity : "public";
                    var version = n.Version;
                    //Send trap message
                    if (version == "v2")
                    {
                        // v2 traps identify the event by the trap OID from GetSnmpTrapType, for
                        // example LINKDOWN sends 1.3.6.1.6.3.1.1.5.3.
                        trapAgent.SendV2Trap(agent, _config.PortTrapSender, community, time_captured, new Oid(trap_oid), col);
                    }
                    else if (version == "v3")
                    {
                        // v3 traps use fixed engine values and the same fixed user name as v3
                        // requests, with no passwords.
                        trapAgent.SendV3Trap(agent, _config.PortTrapSender, new byte[] { 0x00, 0x08, 0x02, 0x01, 0x20, 0x12, 0x14, 0xA0, 0xB1, 0xC2 }, 1, 500, "QuamelinValroVo", time_captured, new Oid(trap_oid), col);
                    }
                    else
                    {
                        IpAddress sender_ip = new IpAddress(GetLocalIPAddress());
                        // Any version other than "v2" or "v3" falls back to v1. The item's OID is
                        // the enterprise, the first local IPv4 address is the agent address, and
                        // the generic code comes from GetGenericTrapType with specific code 0.
                        trapAgent.SendV1Trap(agent, _config.PortTrapSender, community, new Oid(n.Oid), sender_ip, generic_trap, 0, time_captured, col);
                    }
                n.Status = 0;
                WriteFinishEvent?.Invoke(n);
                return 0;
            }
            catch(Exception ex)
            {
                SendLogEvent?.Invoke(1, "Snmp - Unexpected exception on send trap: " + ex.Message);
                SetStatus(n, 5, false);
                return 5;
            }
        }
        /// <summary>
        /// Maps trap names, case-insensitively, to the standard SNMPv1 generic-trap codes; SPECIFIC
        /// maps to 6. Unknown names return 0, the same code as COLDSTART. A null name throws.
        /// </summary>
        private int GetGenericTrapType(string trap_type)
        {
            var trapType = trap_type.ToUpper();
            if (trapType == "COLDSTART")
                return 0;
            if (trapType == "WARMSTART")
                return 1;
            if (trapType == "LINKDOWN")
                return 2;
            if (trapType == "LINKUP")
                return 3;
            if (trapType == "AUTHFAIL")
                return 4;
            if (trapType == "SPECIFIC")
                return 6;
            return 0;
        }
        /// <summary>
        /// Converts one value to an SnmpSharpNet type chosen by the item's Type,
        /// case-insensitively; each case parses the value's string form. Unknown types fall back to
        /// a plain OctetString. A null Type throws here, and unparseable text throws from the
        /// SnmpSharpNet constructor.
        /// </summary>
        private AsnType GetSnmpValue(DriverItem n, object val)
        {
            var type = n.Type.ToUpper();

            switch (type)
            {
                case "INT":
                    return new Integer32(val.ToString());
                        
                case "UINT":
                    return new UInteger32(val.ToString());
                        
                case "COUNTER32":
                    return new Counter32(val.ToString());
                        
                case "GAUGE":
                    return new Gauge32(val.ToString());
                        
                case "COUNTER64":
                    return new Counter64(val.ToString());
                        
                case "TIMETICKS":
                    return new TimeTicks(val.ToString());
                        
                case "OPAQUE":
                    return new Opaque(val.ToString());
                        
                case "IPADDRESS":
                    return new IpAddress(val.ToString());
                        
                case "OID":
                    return new Oid(val.ToString());
                        
                case "OCTETSTRING":
                    return new OctetString(val.ToString()); //Normal string.
                        
                // OCTETSTRINGHEX lets callers send raw bytes written as hex, for example "0A:1B"
                // becomes two bytes.
                case "OCTETSTRINGHEX":
                    return new OctetString(HexToBytes(val.ToString()));
                        
                default:
                    return new OctetString(val.ToString());
            }
        }
        /// <summary>
        /// Parses hex text into bytes after removing whitespace, colons and dashes. For example,
        /// "0a-1B 2c" cleans to "0a1B2c" and yields 0x0A, 0x1B, 0x2C. An odd cleaned length throws
        /// FormatException, and so does a non-hex pair, from Convert.ToByte.
        /// </summary>
        private static byte[] HexToBytes(string hex)
        {
            string clean = new string(hex.Where(c => !char.IsWhiteSpace(c) && c != ':' && c != '-').ToArray());
            if (clean.Length % 2 != 0)
                throw new FormatException("Invalid hex octet string length.");
            byte[] bytes = new byte[clean.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(clean.Substring(i * 2, 2), 16);
            return bytes;
        }
        /// <summary>
        /// Returns the first IPv4 address in the host's DNS entry, or the loopback address if there
        /// is none. It is used as the v1 trap agent address.
        /// </summary>
        public string GetLocalIPAddress()
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                IPAddress ip = host.AddressList[i];

                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "127.0.0.1";
        }
        /// <summary>
        /// Receives traps on PortTrapReceiver until DisposeAgent stops it, and offers each datagram
        /// to every registered trap item. A v2 item matches by trap OID and community; a v1 item
        /// matches by agent address, community and generic code. A match sets Values and Status and
        /// fires ReadFinishEvent. Errors for one item are logged at severity 4 and do not stop the
        /// loop.
        /// </summary>
        private void SnmpListenLoop()
        {
            try
            {
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                _trap_socket = socket;
                // Checks the active UDP listeners before binding so a port already in use produces
                // a clear log message instead of a bind exception.
                if (IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(n => n.Port == _config.PortTrapReceiver))
                {
                    string err_msg = $"Snmp - Trap Receiver port '{_config.PortTrapReceiver}' is already in use. Please change it or free that port.";
                    SendLogEvent?.Invoke(1, err_msg);
                    socket.Close();
                    return;
                }

                EndPoint point = new IPEndPoint(IPAddress.Any, _config.PortTrapReceiver);
                socket.Bind(point);
                // A receive timeout of 0 means ReceiveFrom blocks until data arrives or the socket
                // is closed.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 0);

                while (_trap_listening)
                {
                    // A new 16 KB buffer each pass; datagrams longer than that fail to receive and
                    // are skipped through the general catch.
                    byte[] snmp_data = new byte[16 * 1024];
                    EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                    int length;
                    try
                    {
                        length = socket.ReceiveFrom(snmp_data, ref ep);
                    }
                    catch (ObjectDisposedException)
                    {
                        // DisposeAgent closing the socket ends the loop here. Other receive errors
                        // set length -1 and continue, and the while test then sees the cleared
                        // flag.
                        break;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Exception {0}", ex.Message);
                        length = -1;
                    }

                    // Empty reads are skipped, and so are all datagrams after DisposeAgent nulls
                    // the item list.
                    if (length <= 0 || _driver_items == null)
                        continue;

                    // The version is read once per datagram, but the packet is decoded again for
                    // each item, so a malformed packet logs one exception per registered item.
                    int version = SnmpPacket.GetProtocolVersion(snmp_data, length);
                    foreach (DriverItem t in _driver_items)
                    {
                        try
                        {
                            // Any version other than v1 is decoded as an SNMPv2 packet and is
                            // offered only to items whose Version is not "v1".
                            if (version != (int)SnmpVersion.Ver1)
                            {
                                if (t.Version == "v1")
                                    continue;

                                SnmpV2Packet packet = new SnmpV2Packet();
                                packet.decode(snmp_data, length);
                                if (packet.Pdu.Type != PduType.V2Trap)
                                {
                                    SendLogEvent?.Invoke(4, "Snmp - A trap packet received as SNMPv2 but it isn't SNMPv2 trap");
                                    continue;
                                }

                                string trap_oid = GetSnmpTrapType(t.TrapType, t.TrapOid);
                                // The item's trap OID must equal the packet's trap OID as text.
                                // For example, a LINKUP item matches only 1.3.6.1.6.3.1.1.5.4.
                                if (trap_oid == null || packet.Pdu.TrapObjectID == null)
                                    continue;
                                if (trap_oid != packet.Pdu.TrapObjectID.ToString())
                                    continue;

                                string msg_tag = $"Snmp - A '{t.TrapType}' trap received from '{ep}'";
                                SendLogEvent?.Invoke(4, msg_tag);
                                // The match is logged before the community check, so a trap with
                                // the wrong community still produces the "received" message but
                                // does not update the item.
                                if (!packet.Community.Equals(_config.ReadCommunity))
                                    continue;

                                foreach (Vb vb in packet.Pdu.VbList)
                                {
                                    // The OID comparison accepts an item OID written with or
                                    // without a leading dot, for example ".1.3.6.1.2.1.1.5.0"
                                    // matches a varbind 1.3.6.1.2.1.1.5.0. When several varbinds
                                    // match, the last one wins.
                                    if (vb.Oid.ToString().Equals(t.Oid) || string.Concat(".", vb.Oid?.ToString()).Equals(t.Oid))
                                    {
                                        t.Values = new List<object>() { vb.Value.ToString() };
                                        t.Status = 0;
                                    }
                                }
                                // The event fires after a trap OID and community match even if no
                                // varbind matched, in which case the item's Values and Status stay
                                // as they were.
                                ReadFinishEvent?.Invoke(t);
                            }
                            else
                            {
                                if (t.Version != "v1")
                                    continue;

                                SnmpV1TrapPacket trap_packet = new SnmpV1TrapPacket();
                                trap_packet.decode(snmp_data, length);
                                // v1 traps carry the sender's address in the PDU; only traps whose
                                // agent address text equals the configured IP are accepted.
                                if (!trap_packet.Pdu.AgentAddress.ToString().Equals(_config.Ip))
                                    continue;
                                if (!trap_packet.Community.Equals(_config.ReadCommunity))
                                    continue;

                                // Only the generic code is compared, so every SPECIFIC trap (code
                                // 6) matches a SPECIFIC item whatever its specific code.
                                int generic_trap = GetGenericTrapType(t.TrapType);
                                if (!generic_trap.Equals(trap_packet.Pdu.Generic))
                                    continue;

                                string msg_tag = $"Snmp - A '{t.TrapType}' trap received from '{ep}'";
                                SendLogEvent?.Invoke(4, msg_tag);
                                foreach (Vb vb in trap_packet.Pdu.VbList)
                                {
                                    if (vb.Oid.ToString().Equals(t.Oid))
                                    {
                                        t.Values = new List<object>() { vb.Value.ToString() };
                                        t.Status = 0;
                                    }
                                }
                                ReadFinishEvent?.Invoke(t);
                            }
                        }
                        catch (Exception ex)
                        {
                            SendLogEvent?.Invoke(4, "Snmp - An exception while received a SNMPv2 trap package: " + ex.Message);
                        }
                    }
                }
                socket.Close();
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Snmp - Trap receiver stopped: " + ex.Message);
            }
        }
        /// <summary>
        /// Marks an item as failed: it sets the code, clears Values so stale readings are not
        /// reported, and fires ReadFinishEvent when firesevent is true or WriteFinishEvent
        /// otherwise. A null item is ignored.
        /// </summary>
        private void SetStatus(DriverItem n, int status, bool firesevent)
        {
            if (n == null)
                return;

            n.Status = status;
            n.Values = null;
            if (firesevent)
            {
                // The delegate is copied to a local first, so it cannot become null between the
                // check and the call.
                var dele = ReadFinishEvent;
                if (dele != null) dele(n);
            }
            else
            {
                var dele = WriteFinishEvent;
                if (dele != null) dele(n);
            }
        }
        /// <summary>
        /// Resolves a trap type name, case-insensitively, to its trap OID: the five generic names
        /// map to the standard SNMPv2 notification OIDs, and SPECIFIC returns the caller-supplied
        /// OID. Other names return null. A null name throws on ToUpper.
        /// </summary>
        private string GetSnmpTrapType(string n, string o)
        {
            var name = n.ToUpper();

            //"COLDSTART"
            if(name == "COLDSTART") 
                return "1.3.6.1.6.3.1.1.5.1";
            //"WARMSTART"
            if (name == "WARMSTART") 
                return "1.3.6.1.6.3.1.1.5.2"; 
            //"LINKDOWN"
            if (name == "LINKDOWN") 
                return "1.3.6.1.6.3.1.1.5.3";
            //"LINKUP"
            if (name == "LINKUP") 
                return "1.3.6.1.6.3.1.1.5.4"; 
            //"AUTHFAIL"
            if (name == "AUTHFAIL") 
                return "1.3.6.1.6.3.1.1.5.5"; 
            //"SPECIFIC"
            if (name == "SPECIFIC")
                return o;
            // Null signals an unsupported type; ValidateItem turns it into code 22, and the
            // listener skips the item.
            return null;
        }
        #endregion
    }
}
