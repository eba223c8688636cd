/*
 * Drives NetVars-based variable exchange over UDP and reports results as integer status codes,
 * with per-item finish events and log callbacks. Connect stores the Configuration and builds the
 * shared netVar, but opens it only when Type is "UDP". Read briefly registers each item's address
 * and type in netVar, reads all values, then unregisters them. Write builds its own NetVars from
 * the stored Config for each call. Connect must run first: without it netVar and Config stay null,
 * and Read, Write and Disconnect end in their catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace DorvaRex
{
    public class Runtime
    {
        public delegate void ReadFinishHandler(DriverItem item);
        /// <summary>
        /// Subscribers go into the private delegate fields below, which Read, Write and the log
        /// calls invoke directly.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent
        {
            add { readFinishHandler += value; }
            remove { readFinishHandler -= value; }
        }
        public delegate void WriteFinishHandler(DriverItem item);
        public event WriteFinishHandler WriteFinishEvent
        {
            add { writeFinishHandler += value; }
            remove { writeFinishHandler -= value; }
        }
        public delegate void SendLogHandler(int severity, string message);
        public event SendLogHandler SendLogEvent
        {
            add { sendLog += value; }
            remove { sendLog -= value; }
        }

        private Configuration Config;
        private NetVars netVar;
        private ReadFinishHandler readFinishHandler;
        private WriteFinishHandler writeFinishHandler;
        private SendLogHandler sendLog;
        internal static Runtime instance;

        public Runtime() { }

        internal static bool IsInstanceMissing()
        {
            return instance == null;
        }

        internal static Runtime GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Returns SUCCESS or 1. Any Type other than exactly "UDP" logs an error and returns 1.
        /// Config and netVar are still replaced first, so a later Write still uses the new
        /// settings.
        /// </summary>
        public int Connect(Configuration config)
        {
            int ret = Errors.ErrorCode.SUCCESS;

            try
            {
                // Stored because Write builds its own NetVars from these settings rather than
                // using netVar.
                Config = config;
                netVar = new NetVars();
                netVar.cobID = config.CobID;
                netVar.ipAddress = config.Ip;
                netVar.port = config.Port;
                netVar.timeout = config.Timeout;
                if(sendLog != null) sendLog(Logging.Normal, "CodesysNetVars - Connecting...");
                if (config.Type == "UDP")
                    netVar.Connect();
                else
                {
                    if (sendLog != null) sendLog(Logging.Error, "Driver CodesysNetVars - Could not connect");
                    ret = 1;
                }
            }
            catch (Exception ex)
            {
                if (sendLog != null) sendLog(Logging.Error, "CodesysNetVars - Unexpected exception on connect: " + ex.Message);
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Returns false while netVar, its udpClient or the client's socket is null; otherwise
        /// returns the socket's Connected flag.
        /// </summary>
        public bool IsConnected()
        {
            if (netVar != null && netVar.udpClient != null)
                if (netVar.udpClient.Client != null)
                    return netVar.udpClient.Client.Connected;

            return false;
        }

        /// <summary>
        /// Returns 4 on any exception, which includes a null netVar when Connect never ran.
        /// </summary>
        public int Disconnect()
        {
            int ret = Errors.ErrorCode.SUCCESS;

            try
            {
                if (sendLog != null) sendLog(Logging.Normal, "CodesysNetVars - Disconnecting...");
                netVar.Disconnect();
            }
            catch (Exception ex)
            {
                if (sendLog != null) sendLog(Logging.Error, "CodesysNetVars - Unexpected exception on disconnect: " + ex.Message);
                ret = 4;
            }

            return ret;
        }

        /// <summary>
        /// Unknown codes give null rather than throwing.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            else
                return null;

        }

        /// <summary>
        /// An empty list returns SUCCESS at once and never touches netVar. Any failure returns 2.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
                return Errors.ErrorCode.SUCCESS;

            try
            {
                sendLog?.Invoke(Logging.Normal, "CodesysNetVars - Read Init");

                foreach (DriverItem driverItem in items)
                {

                    // Each item is registered under its address, with its type resolved by
                    // getType.
                    CDataTypeCollection dtc1 = new CDataTypeCollection(getType(driverItem.Type));
                    dtc1.VariableName = driverItem.Address;
                    netVar.dataTypeCollection.Add(dtc1);
                }

                ArrayList values;
                try
                {
                    values = netVar.ReadValues();
                }
                finally
                {
                    foreach (DriverItem driverItem in items)
                    {
                        CDataTypeCollection dtcd = new CDataTypeCollection(getType(driverItem.Type));
                        dtcd.VariableName = driverItem.Address;
                        netVar.dataTypeCollection.Remove(dtcd);
                    }
                }

                // Values are paired with items by index. For example, with three items and three
                // values, items[2] gets values[2]. If values has more entries than items, the
                // index throws and Read returns 2.
                for (int i = 0; i < values.Count; i++)
                {
                    // Each item's Values becomes a one-element list holding only its read value.
                    List<object> temp = new List<object>();
                    temp.Add(values[i]);

                    items[i].Values = temp;
                    readFinishHandler?.Invoke(items[i]);
                }

                sendLog?.Invoke(Logging.Normal, "CodesysNetVars - Read Finish");
            }
            catch (Exception ex)
            {
                sendLog?.Invoke(Logging.Error, "CodesysNetVars - Unexpected exception on reading: " + ex.Message);

                return 2;
            }

            return Errors.ErrorCode.SUCCESS;
        }

        /// <summary>
        /// Uses a new NetVars for each call, configured from the Config saved by Connect. Any
        /// failure returns 3.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
                return Errors.ErrorCode.SUCCESS;

            try
            {
                NetVars NetVar = new NetVars();

                NetVar.cobID = Config.CobID;
                NetVar.ipAddress = Config.Ip;
                NetVar.port = Config.Port;
                NetVar.timeout = Config.Timeout;
                
                sendLog?.Invoke(Logging.Normal, "CodesysNetVars - Write Init");

                foreach (DriverItem driverItem in items)
                {

                    // Only the first entry of each item's Values is sent.
                    CDataTypeCollection dtc1 = new CDataTypeCollection(driverItem.Values[0],getType(driverItem.Type));
                    dtc1.VariableName = driverItem.Address;
                    NetVar.dataTypeCollection.Add(dtc1);

                }

                // If sending throws, no item is removed or reported, and Write returns 3.
                NetVar.SendValues();

                foreach (DriverItem driverItem in items)
                {
                    CDataTypeCollection dtc1 = new CDataTypeCollection(getType(driverItem.Type));
                    dtc1.VariableName = driverItem.Address;
                    NetVar.dataTypeCollection.Remove(dtc1);

                    // Each finish event fires only after SendValues has returned, right after that
                    // item is unregistered.
                    writeFinishHandler?.Invoke(driverItem);
                }
             
                sendLog?.Invoke(Logging.Normal, "CodesysNetVars - Write Finish");
            }
            catch (Exception ex)
            {
                sendLog?.Invoke(Logging.Error, "CodesysNetVars - Unexpected exception on writing: " + ex.Message);
                return 3;
            }

            return Errors.ErrorCode.SUCCESS;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Any unlisted string falls to the default, so
        /// "real" or "LINT" gives bytetype.
        /// </summary>
        public DataTypes getType(string type)
        {
            switch (type)
            {
                case "BOOL": return DataTypes.booltype;
                case "BYTE": return DataTypes.bytetype;
                case "WORD": return DataTypes.wordtype;
                case "DWORD": return DataTypes.dwordtype;
                case "SINT": return DataTypes.sinttype;
                case "USINT": return DataTypes.usintType;
                case "INT": return DataTypes.inttype;
                case "UINT": return DataTypes.uinttype;
                case "DINT": return DataTypes.dinttype;
                case "UDINT": return DataTypes.udinttype;
                case "REAL": return DataTypes.realtype;
                case "LREAL": return DataTypes.lrealtype;
                case "STRING": return DataTypes.stringtype;
                default:
                    return DataTypes.bytetype;
            }
        }
    }
}
