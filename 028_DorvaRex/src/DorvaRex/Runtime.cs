/*
 * Reads and writes PLC variables through libplctag over EtherNet/IP, one cached Tag per
 * DriverItem. Connect stores the configuration and creates empty caches. On the first Read or
 * Write of an item, AddEquipamentTag creates and initializes its Tag, and later calls reuse it.
 * Each operation polls the Tag's status until it leaves Pending, then converts values at byte
 * offsets i * ElementSize. Results go to subscribers through ReadFinishEvent or WriteFinishEvent;
 * failures go through InvalidItem, which sets a numeric status and clears Values. Connect must run
 * before Read or Write, and Disconnect releases the Tags and nulls the state until Connect runs
 * again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace DorvaRex
{
    public class Runtime
    {
        public Runtime()
        {
            // Created here so the lock in AddEquipamentTag has an object even before Connect;
            // Connect re-creates it after ResetVariables has nulled it.
            m_ConnectionSync = new object();
        }

        #region [Events]
        /// <summary>
        /// Raised for each item Read handles, on success with Values filled or through InvalidItem
        /// with a non-zero Status.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem item);
        public event ReadFinishHandler ReadFinishEvent;

        /// <summary>
        /// Raised for items handled by Write, with Status 0 on success or an error code from
        /// InvalidItem.
        /// </summary>
        public delegate void WriteFinishHandler(DriverItem item);
        public event WriteFinishHandler WriteFinishEvent;

        /// <summary>
        /// Severity 1 is used for failures and 4 for the start and finish timing messages of Read
        /// and Write.
        /// </summary>
        public delegate void SendLogHandler(int severity, string message);
        public event SendLogHandler SendLogEvent;
        #endregion

        #region [Private properties]
        /// <summary>
        /// Holds one initialized libplctag Tag per item, created on first use by AddEquipamentTag.
        /// The Tag's local buffer is shared by reads and writes of that item. Null before Connect
        /// and after Disconnect, and IsConnected, Read and Write treat null as not connected.
        /// </summary>
        private Dictionary<DriverItem, libplctag.Tag> m_TagList;
        /// <summary>
        /// Created by Connect and disposed by ResetVariables.
        /// </summary>
        private Dictionary<DriverItem, libplctag.Tag<libplctag.DataTypes.StringPlcMapper, string>> m_StringTagList;
        private Configuration m_Configuration;
        /// <summary>
        /// Guards Tag creation in AddEquipamentTag; ResetVariables sets it to null and Connect
        /// re-creates it.
        /// </summary>
        private object m_ConnectionSync;

        #endregion

        #region [Public methods]
        /// <summary>
        /// This function is called after you have created the Runtime class. It is executed only once and its task
        /// is to check if the connection with the equipment has been made (if this applies).
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public int Connect(Configuration config)
        {
            // Only fresh empty caches are made here. No Tag is opened, so the device is first
            // contacted by the first Read or Write, and the return value is 0 in all cases.
            m_TagList = new Dictionary<DriverItem, libplctag.Tag>();
            m_StringTagList = new Dictionary<DriverItem, libplctag.Tag<libplctag.DataTypes.StringPlcMapper, string>>();
            m_Configuration = config;
            // Needed after Disconnect, because ResetVariables leaves this field null and the lock
            // in AddEquipamentTag would otherwise have no object.
            if (m_ConnectionSync == null)
                m_ConnectionSync = new object();
            return 0;
        }
        /// <summary>
        /// Method used by the component to validate the parameters in the UI.
        // It checks if we have a valid connection with our device. How to do this depends very much os the driver needs.
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // Only reports that Connect has run and Disconnect has not since; the device itself is
            // not contacted.
            if (m_Configuration == null)
                return false;
            return m_TagList != null;
        }

        /// <summary>
        /// Method used to disconnect the driver from the device.
        /// It generally releases all allocated resources
        /// </summary>
        /// <returns></returns>
        public int Disconnect()
        {
            try
            {
                // Exceptions from aborting or disposing Tags are logged at severity 1 and
                // swallowed. Fields after the failing step in ResetVariables may then keep their
                // values.
                ResetVariables();
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Omron-njnx - Unexpected exception on disconnect: " + ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// This method returns the string corresponding to the error code
       /// </summary>
       /// <param name="error"></param>
       /// <returns></returns>
        public string GetErrorInfo(int error)
        {
            // Unknown codes yield null. The codes this class assigns through InvalidItem are 3, 5,
            // 34, 35, 40, 44 and 45.
            if (!ErrorMessages.ErrorMessageTable.ErrorTexts.ContainsKey(error))
                return null;

            string message;
            if (ErrorMessages.ErrorMessageTable.ErrorTexts.TryGetValue(error, out message))
                return message;

            return null;
        }
        /// <summary>
        /// This is the method that executes the reading of the equipment. 
        /// For example, if we are communicating with a PLC, here we would have the code to carry out this communication 
        /// and obtain the response. If the item does not belong to this driver it should be ignored.
        /// If the answer is OK, the answer must be assigned in the Items that are being requested.
        /// If the response comes with an error, the status of the item must be updated.
        /// </summary>
       /// <param name="config"></param>
       /// <param name="items"></param>
       /// <returns></returns>
        public int Read(Configuration config, List<DriverItem> items)
        {
            // Before Connect, after Disconnect, or with a null list nothing happens. The config
            // parameter is not used; the configuration stored by Connect is used instead. The
            // return value is 0 in every path, and per-item results are given only through Status
            // and ReadFinishEvent.
            if (m_Configuration == null || m_TagList == null || items == null)
            {
                return 0;
            }

            SendLogEvent?.Invoke(4, "Starting read Omron-njnx items from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + "'");
            Stopwatch sw = new Stopwatch(); sw.Start();
            // Items are handled one after another, and each read blocks this thread until its Tag
            // leaves Pending.
            foreach (DriverItem item in items)
            {
                try
                {
                    // An item seen for the first time gets its Tag here; when creation fails the
                    // item is reported with status 35.
                    if (!m_TagList.ContainsKey(item))
                    {
                        if (!AddEquipamentTag(item))
                        {
                            InvalidItem(item, 35, true);
                            continue;
                        }
                    }

                    libplctag.Tag carrierTag = m_TagList[item];
                    string strType = Helper.GetTagType(item.TagType);
                    string strTag = item.Name;
                    
                    int quantity;
                    // Quantity is text. An empty or non-numeric value counts as one element, which
                    // matches the parse in AddEquipamentTag, so the element count of the Tag and
                    // this loop agree.
                    if (!int.TryParse(item.Quantity, out quantity))
                    {
                        quantity = 1;
                    }

                    object res = null;

                    // The returned task is not awaited; completion is detected by polling the
                    // status every 30 ms, and the loop relies on the status leaving Pending.
                    carrierTag.ReadAsync();
                    while (carrierTag.GetStatus() is libplctag.Status.Pending)
                    {
                        System.Threading.Thread.Sleep(30);
                    }
                    libplctag.Status status = carrierTag.GetStatus();
                    if (status != libplctag.Status.Ok)
                    {
                        // plc_tag_decode_error turns the native status code into readable text for
                        // the log.
                        SendLogEvent?.Invoke(1, $"It wasn't possible to read item '{strTag.Trim()}'. Error: '{libplctag.NativeImport.plctag.plc_tag_decode_error((int)status)}'");
                        InvalidItem(item, 34, true);
                        continue;
                    }

                    // Element i starts at byte i * elementSize. For example, a DINT item with size
                    // 4 and Quantity 3 is read at offsets 0, 4 and 8. A null ElementSize throws
                    // here and ends in the catch with status 5.
                    int elementSize = carrierTag.ElementSize.Value;

                    List<object> list = new List<object>();

                    for (int i = 0; i < quantity; i++)
                    {
                        // Type names come from Helper.GetTagType and are compared exactly. Any
                        // unmatched name, including INT, is read as a signed 16-bit value.
                        switch (strType)
                        {
                            case "BOOL":
                                res = carrierTag.GetBit(i * elementSize);
                                break;
                            case "SINT":
                                res = carrierTag.GetInt8(i * elementSize);
                                break;
                            case "INT":
                                res = carrierTag.GetInt16(i * elementSize);
                                break;
                            case "DINT":
                                res = carrierTag.GetInt32(i * elementSize);
                                break;
                            case "LINT":
                                res = carrierTag.GetInt64(i * elementSize);
                                break;
                            case "USINT":
                                res = carrierTag.GetUInt8(i * elementSize);
                                break;
                            case "UINT":
                                res = carrierTag.GetUInt16(i * elementSize);
                                break;
                            case "UDINT":
                                res = carrierTag.GetUInt32(i * elementSize);
                                break;
                            case "ULINT":
                                res = carrierTag.GetUInt64(i * elementSize);
                                break;
                            case "REAL":
                                res = carrierTag.GetFloat32(i * elementSize);
                                break;
                            case "LREAL":
                                res = carrierTag.GetFloat64(i * elementSize);
                                break;
                            case "DWORD":
                                // DWORD is read as a signed 32-bit integer, so a raw value of
                                // 0xFFFFFFFF arrives as -1.
                                res = carrierTag.GetInt32(i * elementSize);
                                break;
                            case "STRING":
                                // m_TagList[item] is the same Tag as carrierTag, so this uses the
                                // same offset rule as the other types.
                                res = m_TagList[item].GetString(i * m_TagList[item].ElementSize.Value);
                                break;
                            default:
                                res = carrierTag.GetInt16(i * elementSize);
                                break;
                        }

                        list.Add(res);
                    }

                    // Values receives one boxed element per Quantity, in offset order, and Status
                    // 0 marks success before subscribers are notified.
                    item.Values = list;
                    item.Status = 0;
                    ReadFinishEvent?.Invoke(item);
                }
                catch (Exception)
                {
                    // Any exception while handling the item, such as a null Name or ElementSize,
                    // is reported as status 5, and the loop continues with the next item.
                    SendLogEvent?.Invoke(1, $"It wasn't possible to read item {item.Name} from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + $"' because it wasn't initialized correctly");
                    InvalidItem(item, 5, true);
                }
            }
            sw.Stop();
            // The elapsed time covers the whole list, including any Tag creation done during this
            // call.
            SendLogEvent?.Invoke(4, $"Finishing read Omron-njnx items from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + $"' in {sw.ElapsedMilliseconds} ms");
            sw = null;
            return 0;
        }

        /// <summary>
        /// This is the method that executes the writing in the device. It is called by the Supervisory when we need to write in the device. 
        /// How to write depends on the nature of the driver. For example, if we are communicating with a PLC, here we would implement the code to carry out this communication 
        /// and report to the equipment. If the item does not belong to this driver it should be ignored.
        /// If there are no problems, the statis of the item must be updated to:
        /// item.Status = 0;
        /// On the other hand, when there is an error writing, the status of the item is set to an error code.
       /// </summary>
       /// <param name="config"></param>
       /// <param name="items"></param>
       /// <returns></returns>
        public int Write(Configuration config, List<DriverItem> items)
        {
            // Uses the same guard as Read, except that the list itself is not checked. config is
            // not used here either.
            if (m_Configuration == null || m_TagList == null)
            {
                return 0;
            }

            SendLogEvent?.Invoke(4, "Starting write Omron-njnx items from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + "'");
            Stopwatch sw = new Stopwatch(); sw.Start();
            foreach (DriverItem item in items)
            {
                try
                {
                    // Tag creation is shared with Read, so an item first written gets the same Tag
                    // that later reads use.
                    if (!m_TagList.ContainsKey(item))
                    {
                        if (!AddEquipamentTag(item))
                        {
                            InvalidItem(item, 35, false);
                            continue;
                        }
                    }

                    libplctag.Tag carrierTag = m_TagList[item];
                    string strType = Helper.GetTagType(item.TagType);

                    int quantity;
                    // Values must hold at least quantity entries. A shorter or null list throws
                    // inside the loop, and the catch reports status 40.
                    if (!int.TryParse(item.Quantity, out quantity))
                    {
                        quantity = 1;
                    }

                    int elementSize = carrierTag.ElementSize.Value;

                    bool isValueValid = true;
                    for (int i = 0; i < quantity; i++)
                    {
                        // Each value is turned into text and parsed again. A boxed true becomes
                        // "True", which bool.TryParse accepts. Numbers without an explicit culture
                        // parse with the current culture, so a decimal separator may be rejected.
                        string value = item.Values[i].ToString();
                        // Unlike Read, the type name is upper-cased first. INT has no case of its
                        // own and is written through the default branch as a short.
                        switch (strType.ToUpper())
                        {
                            case "BOOL":
                                bool boolValue;
                                isValueValid = bool.TryParse(value, out boolValue);
                                if (isValueValid)
                                    carrierTag.SetBit(i * elementSize, boolValue);
                                break;
                            case "SINT":
                                sbyte sintValue;
                                isValueValid = sbyte.TryParse(value, out sintValue);
                                if (isValueValid)
                                    carrierTag.SetInt8(i * elementSize, sintValue);
                                break;
                            case "DINT":
                                int dintValue;
                                isValueValid = int.TryParse(value, out dintValue);
                                if (isValueValid)
                                    carrierTag.SetInt32(i * elementSize, dintValue);
                                break;
                            case "LINT":
                                long lintValue;
                                isValueValid = long.TryParse(value, out lintValue);
                                if (isValueValid)
                                    carrierTag.SetInt64(i * elementSize, lintValue);
                                break;
                            case "USINT":
                                byte usintValue;
                                isValueValid = byte.TryParse(value, out usintValue);
                                if (isValueValid)
                                    carrierTag.SetUInt8(i * elementSize, usintValue);
                                break;
                            case "UINT":
                                ushort uintValue;
                                isValueValid = ushort.TryParse(value, out uintValue);
                                if (isValueValid)
                                    carrierTag.SetUInt16(i * elementSize, uintValue);
                                break;
                            case "UDINT":
                                uint udintValue;
                                isValueValid = uint.TryParse(value, out udintValue);
                                if (isValueValid)
                                    carrierTag.SetUInt32(i * elementSize, udintValue);
                                break;
                            case "ULINT":
                                ulong ulintValue;
                                isValueValid = ulong.TryParse(value, out ulintValue);
                                if (isValueValid)
                                    carrierTag.SetUInt64(i * elementSize, ulintValue);
                                break;
                            case "REAL":
                                float realValue;
                                isValueValid = float.TryParse(value, out realValue);
                                if (isValueValid)
                                    carrierTag.SetFloat32(i * elementSize, realValue);
                                break;
                            case "LREAL":
                                double lrealValue;
                                isValueValid = double.TryParse(value, out lrealValue);
                                if (isValueValid)
                                    carrierTag.SetFloat64(i * elementSize, lrealValue);
                                break;
                            case "STRING":
                                // Strings are written without parsing, so isValueValid stays true
                                // for this branch.
                                m_TagList[item].SetString(i * m_TagList[item].ElementSize.Value, value);
                                break;
                            case "DWORD":
                                int dwordValue;
                                // DWORD is parsed as a signed int, so "4294967295" fails here and
                                // the item ends with status 45.
                                isValueValid = int.TryParse(value, out dwordValue);
                                if (isValueValid)
                                    carrierTag.SetInt32(i * elementSize, dwordValue);
                                break;
                            default:
                                short intValue;
                                isValueValid = short.TryParse(value, out intValue);
                                if (isValueValid)
                                    carrierTag.SetInt16(i * elementSize, intValue);
                                break;
                        }
                        // Parsing stops at the first bad element. Earlier elements already sit in
                        // the Tag's local buffer, but WriteAsync is skipped, so nothing is sent.
                        if (!isValueValid)
                            break;
                    }

                    if (!isValueValid)
                    {
                        InvalidItem(item, 45, false);
                        continue;
                    }

                    // The whole buffer is sent in one operation after every element has been set,
                    // and its status is then polled every 30 ms like a read.
                    carrierTag.WriteAsync();
                    while (carrierTag.GetStatus() is libplctag.Status.Pending)
                    {
                        System.Threading.Thread.Sleep(30);
                    }

                    libplctag.Status status = carrierTag.GetStatus();
                    if (status != libplctag.Status.Ok)
                    {
                        SendLogEvent?.Invoke(1, $"It wasn't possible to write tag '{item.Name.Trim()}', Error: {libplctag.NativeImport.plctag.plc_tag_decode_error((int)status)}");
                        InvalidItem(item, 44, false);
                        continue;
                    }

                    item.Status = 0;
                    WriteFinishEvent?.Invoke(item);
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, without the item name, and the item is
                    // marked with status 40.
                    SendLogEvent?.Invoke(1, ex.Message);
                    InvalidItem(item, 40, false);
                }
            }
            sw.Stop();
            SendLogEvent?.Invoke(4, $"Finishing write Omron-njnx items from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + $"' in {sw.ElapsedMilliseconds} ms");
            sw = null;
            return 0;

        }
        #endregion

        #region [Private methods]
        /// <summary>
        /// Function that initializes the driver item
       /// </summary>
       /// <param name="item"></param>
       /// <returns></returns>
        private bool AddEquipamentTag(DriverItem item)
        {
            // Tag creation is serialized on the shared lock, and the ContainsKey check is repeated
            // inside it so that two callers cannot both add the same item.
            lock (m_ConnectionSync)
            {
                try
                {
                    if (!m_TagList.ContainsKey(item))
                    {
                        // The configured IP is used both as the gateway and inside the routing
                        // path.
                        string device = m_Configuration.Ip;
                        string name = item.Name;

                        libplctag.PlcType plcType = libplctag.PlcType.Omron;

                        string strType = Helper.GetTagType(item.TagType);
                        // The element size comes from the type name, and the element count comes
                        // from Quantity parsed the same way as in Read and Write, so buffer
                        // offsets line up with those loops.
                        int elementSize = Helper.GetTagSize(strType);
                        int elementCount;
                        if (!int.TryParse(item.Quantity, out elementCount))
                        {
                            elementCount = 1;
                        }
                        // The timeout is the configured value in milliseconds; packing of requests
                        // is allowed.
                        libplctag.Tag t = new libplctag.Tag()
                        {
                            Gateway = device,
                            Path = $"18,{device}",
                            PlcType = plcType,
                            Name = name,
                            ElementSize = elementSize,
                            ElementCount = elementCount,
                            Protocol = libplctag.Protocol.ab_eip,
                            Timeout = TimeSpan.FromMilliseconds(m_Configuration.Timeout),
                            AllowPacking = true
                        };

                        // Strings are set up as counted strings with a 2-byte length word, no
                        // terminator and no padding, and their field size may change.
                        if(strType == "STRING")
                        {
                            t.AllowFieldResize = true;
                            t.StringIsCounted = true;
                            t.StringIsFixedLength = false;
                            t.StringIsZeroTerminated = false;
                            t.StringCountWordBytes = 2;
                            t.StringPadBytes = 0;
                        }

                        // After Initialize, the status is polled every 70 ms until it is no longer
                        // Pending.
                        t.Initialize();
                        while (t.GetStatus() is libplctag.Status.Pending)
                        {
                            System.Threading.Thread.Sleep(70);
                        }

                        // On failure the item is marked with status 3 and ReadFinishEvent is
                        // raised. Because the Tag is not cached, the next Read or Write of the
                        // item tries to create it again.
                        if (t.GetStatus() != libplctag.Status.Ok)
                        {
                            SendLogEvent?.Invoke(1, $"It wasn't possible to read or write item '{item.Name}' from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + $"' because it wasn't initialized correctly");
                            InvalidItem(item, 3, true);
                            return false;
                        }

                        // Only Tags that initialized with Ok status are cached.
                        m_TagList.Add(item, t);

                        return true;
                    }
                    else
                        return true;
                }
                catch (Exception){
                    // Exceptions during creation are reported the same way as a failed
                    // initialization (status 3, ReadFinishEvent), and the method returns false
                    // below.
                    SendLogEvent?.Invoke(1, $"It wasn't possible to read or write item '{item.Name}' from document '" + (m_Configuration == null ? "" : m_Configuration.Ip) + $"' because it wasn't initialized correctly");
                    InvalidItem(item, 3, true);
                }

                return false;
            }
        }

        /// <summary>
        /// Set invalid value to item
       /// </summary>
       /// <param name="item"></param>
       /// <param name="status"></param>
       /// <param name="isRead"></param>
        private void InvalidItem(DriverItem item, int status, bool isRead)               
        {
            // A null item is ignored, so no event is raised for it.
            if (item == null) return;
            item.Status = status;
            // Values is cleared so subscribers never see stale data next to an error status.
            item.Values = null;
            if (isRead)
            {
                ReadFinishEvent?.Invoke(item);
                return;
            }
            WriteFinishEvent?.Invoke(item);
        }
        /// <summary>
        /// Internal reset of variables
       /// </summary>
        private void ResetVariables()
        {
            // Pending operations are aborted before each Tag is disposed. ToList copies the values
            // first, so the disposal loop does not enumerate the dictionary directly.
            m_TagList?.Values.ToList().ForEach(m => { m.Abort(); m.Dispose(); });
            m_StringTagList?.Values.ToList().ForEach(m => m.Dispose());
            // With the configuration and the Tag cache null, IsConnected returns false and Read
            // and Write return at once until Connect runs again.
            m_Configuration = null;
            m_TagList?.Clear();
            m_TagList = null;
            m_StringTagList?.Clear();
            m_StringTagList = null;
            // Connect re-creates the lock object, so this must not be relied on between Disconnect
            // and the next Connect.
            m_ConnectionSync = null;
        }
        
        #endregion
    }
}
