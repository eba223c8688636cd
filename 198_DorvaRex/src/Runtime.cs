/*
 * Loads a driver assembly from the executable's directory at run time and forwards connection,
 * read, write and error-text calls to a same-named runtime type inside it, reaching all of its
 * members by reflection. Connect must run first: it loads the assembly, creates the driver's
 * runtime and configuration objects, wires the driver's three events to the public Driver_
 * handlers here, and copies this side's Configuration properties onto the driver's by name. Read
 * and Write translate each caller DriverItem into a driver-side object, cache the pair in
 * driverItems, and pass the driver a list whose type is taken from the driver method. Finish
 * events from the driver are mapped back through that cache and re-raised as this class's own
 * events. GetPLCTagsOffline builds DriverItem lists from XML tag files without touching the
 * driver.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace DorvaRex
{
    public class Runtime
    {
        /// <summary>
        /// Caller settings from the last Connect that got a non-null config; ApplyConfiguration
        /// copies them onto driverConfiguration.
        /// </summary>
        Configuration? configuration;

        /// <summary>
        /// Set by the first Connect that finds the driver file; it stays null while the file is
        /// missing, so a later Connect retries the load.
        /// </summary>
        Assembly? driverAssembly;
        /// <summary>
        /// Driver-side objects created by type name from driverAssembly; either stays null if the
        /// assembly lacks that type, and the calls below then fall back to their default returns.
        /// </summary>
        object? driverConfiguration;
        object? driverRuntime;

        /// <summary>
        /// Cached MethodInfo lookups, each found by name on the first call that needs it and reused
        /// afterwards; a lookup stays null until driverRuntime exists, so calls made before a
        /// successful load retry it next time.
        /// </summary>
        MethodInfo? connectMethod;
        MethodInfo? getErrorInfoMethod;
        MethodInfo? isConnectedMethod;
        MethodInfo? readMethod;
        MethodInfo? writeMethod;

        /// <summary>
        /// Maps each caller DriverItem to the driver object built from it. Keys use DriverItem's
        /// own equality, while FindDriverItem matches values by reference. Entries are only added
        /// or replaced, never removed.
        /// </summary>
        Dictionary<DriverItem, object>? driverItems;

        /// <summary>
        /// Signatures of the events raised to callers; the driver's own delegate types are
        /// different types, which is why Connect binds handlers by reflection.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void SendLogHandler(int severity, string message);
        public delegate void WriteFinishHandler(DriverItem item);

        public event ReadFinishHandler? ReadFinishEvent;
        public event WriteFinishHandler? WriteFinishEvent;
        public event SendLogHandler? SendLogEvent;

        /// <summary>
        /// Returns the driver's own Connect result, 101 if the driver file is absent, or 2 when
        /// config is null, the driver configuration could not be created, or the driver call gives
        /// no integer. Loading and event wiring happen only while driverAssembly is null, so
        /// handlers are attached once per instance.
        /// </summary>
        public int Connect(Configuration? config)
        {
            if (driverAssembly == null)
            {
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string driverPath;

                // Picks the Linux driver file on Linux and the other file on any other operating
                // system.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    driverPath = Path.Combine(directory, "TordaLinModbusLnx.dll");
                }
                else
                {
                    driverPath = Path.Combine(directory, "TordaLinModbus.dll");
                }

                if (!File.Exists(driverPath))
                {
                    return 101;
                }

                driverAssembly = Assembly.LoadFile(driverPath);

                if (driverAssembly != null)
                {
                    driverRuntime = driverAssembly.CreateInstance("DorvaRex.Runtime");
                    driverConfiguration = driverAssembly.CreateInstance("DorvaRex.Configuration");

                    if (driverRuntime != null)
                    {
                        // Each driver event that exists is bound to the handler of the same suffix
                        // here. CreateDelegate adapts the handler to the driver's delegate type,
                        // which needs compatible parameters; the handlers must stay public because
                        // GetMethod without binding flags finds only public members.
                        EventInfo? readFinishInfo = driverRuntime.GetType().GetEvent("ReadFinishEvent");
                        if (readFinishInfo != null)
                        {
                            Type readHandlerType = readFinishInfo.EventHandlerType;
                            MethodInfo? readHandlerMethod = GetType().GetMethod("Driver_ReadFinishEvent");
                            Delegate? readHandler = Delegate.CreateDelegate(readHandlerType, this, readHandlerMethod);
                            readFinishInfo.AddEventHandler(driverRuntime, readHandler);
                        }

                        EventInfo? writeFinishInfo = driverRuntime.GetType().GetEvent("WriteFinishEvent");
                        if (writeFinishInfo != null)
                        {
                            Type writeHandlerType = writeFinishInfo.EventHandlerType;
                            MethodInfo? writeHandlerMethod = GetType().GetMethod("Driver_WriteFinishEvent");
                            Delegate? writeHandler = Delegate.CreateDelegate(writeHandlerType, this, writeHandlerMethod);
                            writeFinishInfo.AddEventHandler(driverRuntime, writeHandler);
                        }

                        EventInfo? sendLogInfo = driverRuntime.GetType().GetEvent("SendLogEvent");
                        if (sendLogInfo != null)
                        {
                            Type logHandlerType = sendLogInfo.EventHandlerType;
                            MethodInfo? logHandlerMethod = GetType().GetMethod("Driver_SendLogEvent");
                            Delegate? logHandler = Delegate.CreateDelegate(logHandlerType, this, logHandlerMethod);
                            sendLogInfo.AddEventHandler(driverRuntime, logHandler);
                        }
                    }
                }
            }

            // Checked after loading, so a null config still loads the driver and hooks its events
            // before returning 2.
            if (config == null)
            {
                return 2;
            }

            configuration = config;

            if (driverConfiguration == null)
            {
                return 2;
            }

            // Runs before every connect, so settings changed since the last call reach the driver
            // on reconnect.
            ApplyConfiguration();

            object?[]? parameters = new object?[] { driverConfiguration };

            if (connectMethod == null && driverRuntime != null)
            {
                connectMethod = driverRuntime.GetType().GetMethod("Connect");
            }

            if (connectMethod != null)
            {
                object? result = connectMethod.Invoke(driverRuntime, parameters);
                if (result != null)
                {
                    // The result is parsed from its string form rather than cast, so any type
                    // whose ToString gives an integer works; a boxed 0 becomes "0" and then 0.
                    if (int.TryParse(result.ToString(), out int resultCode))
                    {
                        return resultCode;
                    }
                }

            }

            return 2;

        }

        /// <summary>
        /// Returns false both when the driver reports disconnected and when no driver or
        /// IsConnected method is found or its result does not parse as a bool.
        /// </summary>
        public bool IsConnected()
        {
            if (isConnectedMethod == null && driverRuntime != null)
            {
                isConnectedMethod = driverRuntime.GetType().GetMethod("IsConnected");
            }

            if (isConnectedMethod != null)
            {
                object? result = isConnectedMethod.Invoke(driverRuntime, null);
                if (result != null)
                {
                    if (bool.TryParse(result.ToString(), out bool connected))
                    {
                        return connected;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A code present in Errors.TableOfErrors is answered locally without calling the driver;
        /// any other code goes to the driver's GetErrorInfo. Returns null when no driver method is
        /// found or it returns null.
        /// </summary>
        public string? GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }

            if (getErrorInfoMethod == null && driverRuntime != null)
            {
                getErrorInfoMethod = driverRuntime.GetType().GetMethod("GetErrorInfo");
            }

            if (getErrorInfoMethod != null)
            {

                object[]? parameters = new object[] { error };
                object? result = getErrorInfoMethod.Invoke(driverRuntime, parameters);
                if (result != null)
                {
                    return result.ToString();
                }

            }

            return null;
        }

        /// <summary>
        /// Returns the driver's integer result, or 0 when no driver Read method exists, the list
        /// object is not an IList, or the result is not an integer. The config argument is not
        /// used; the driver receives driverConfiguration as set at Connect.
        /// </summary>
        public int Read(Configuration? config, List<DriverItem> items)
        {
            if (readMethod == null && driverRuntime != null)
            {
                readMethod = driverRuntime.GetType().GetMethod("Read");
            }

            if (readMethod != null)
            {
                if (driverItems == null)
                {
                    driverItems = new Dictionary<DriverItem, object>();
                }

                foreach (DriverItem item in items)
                {
                    // Only items not yet cached are translated, so an already-cached item is not
                    // re-copied on later reads. An item that fails translation is reported with
                    // its error and left out of the cache, so it is tried again on the next Read.
                    if (!driverItems.TryGetValue(item, out object? driverItem) && driverAssembly != null)
                    {
                        driverItem = driverAssembly.CreateInstance("DorvaRex.DriverItem");

                        int error = 0;
                        if (CopyItem(item, driverItem, ref error))
                        {
                            driverItems.Add(item, driverItem);
                        }
                        else
                        {
                            ReportItemError(item, error, true);
                        }
                    }
                }

                // The list type is read from the second parameter of the driver's Read method and
                // created with Activator, because the driver's element type is not known at
                // compile time here.
                object? driverList = Activator.CreateInstance(readMethod.GetParameters()[1].ParameterType);

                if (driverList is System.Collections.IList list)
                {
                    // Every cached driver object is sent, not only those for this call's items, so
                    // a read covers all items ever added through Read or Write.
                    foreach (object value in driverItems.Values)
                    {
                        list.Add(value);
                    }

                    object?[]? parameters = new object?[] { driverConfiguration, driverList };
                    object? result = readMethod.Invoke(driverRuntime, parameters);

                    if (result != null)
                    {
                        if (int.TryParse(result.ToString(), out int resultCode))
                        {
                            return resultCode;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Unlike Read, each item is re-copied on every call so its current values reach the
        /// driver; a new driver object is created only for items not yet cached, and the cache
        /// entry is then replaced or added.
        /// </summary>
        public int Write(Configuration? config, List<DriverItem> items)
        {
            if (writeMethod == null && driverRuntime != null)
            {
                writeMethod = driverRuntime.GetType().GetMethod("Write");
            }

            if (writeMethod != null)
            {
                if (driverItems == null)
                {
                    driverItems = new Dictionary<DriverItem, object>();
                }

                foreach (DriverItem item in items)
                {
                    object? driverItem = null;

                    if (!driverItems.TryGetValue(item, out driverItem) && driverAssembly != null)
                    {
                        driverItem = driverAssembly.CreateInstance("DorvaRex.DriverItem");
                    }

                    if (driverItem != null)
                    {
                        int error = 0;
                        // On failure the item is reported through WriteFinishEvent with the error
                        // and null values; an item cached earlier keeps its cache entry and is
                        // still included in the list below.
                        if (CopyItem(item, driverItem, ref error))
                        {
                            if (driverItems.ContainsKey(item))
                            {
                                driverItems[item] = driverItem;
                            }
                            else
                            {
                                driverItems.Add(item, driverItem);
                            }

                        }
                        else
                        {
                            ReportItemError(item, error, false);
                        }
                    }
                }

                // Same reflective list construction as in Read, but only the driver items of this
                // call's list are sent. The driver's return value is ignored and 0 is always
                // returned.
                object? driverList = Activator.CreateInstance(writeMethod.GetParameters()[1].ParameterType);

                if (driverList is System.Collections.IList list)
                {
                    foreach (DriverItem item in items)
                    {
                        if (driverItems.TryGetValue(item, out object? value))
                        {
                            list.Add(value);
                        }
                    }

                    object?[]? parameters = new object?[] { driverConfiguration, driverList };
                    writeMethod.Invoke(driverRuntime, parameters);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reverse-maps an object raised by a driver event to the caller's DriverItem by scanning
        /// the cache for the same reference; no match yields a default pair with a null key. On a
        /// match it copies the driver's Values and Status back and returns the item, and returns
        /// null when either property is missing or null or Status is not an integer. Values becomes
        /// null if the driver's collection is not a List&lt;object&gt;.
        /// </summary>
        DriverItem? FindDriverItem(object driverItem)
        {
            if (driverItems != null && driverItem != null)
            {
                KeyValuePair<DriverItem, object> pair = driverItems.FirstOrDefault(x => x.Value == driverItem);
                DriverItem? item = pair.Key;

                if (item != null)
                {
                    Type driverItemType = driverItem.GetType();

                    PropertyInfo? valuesProperty = driverItemType.GetProperty("Values");
                    if (valuesProperty != null)
                    {
                        object? values = valuesProperty.GetValue(driverItem);
                        if (values != null)
                        {
                            item.Values = values as List<object>;

                            PropertyInfo? statusProperty = driverItemType.GetProperty("Status");
                            if (statusProperty != null)
                            {
                                object? status = statusProperty.GetValue(driverItem);

                                if (status != null && int.TryParse(status.ToString(), out int statusValue))
                                {
                                    item.Status = statusValue;
                                    return item;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Bound by Connect to the driver's read event; results with no cache mapping are dropped.
        /// The handler is copied to a local so an unsubscribe between the check and the call cannot
        /// leave it null.
        /// </summary>
        public void Driver_ReadFinishEvent(object item)
        {
            DriverItem? driverItem = FindDriverItem(item);

            if (driverItem != null)
            {
                ReadFinishHandler? readFinish = ReadFinishEvent;

                if (readFinish != null)
                {
                    readFinish(driverItem);
                }
            }
        }

        /// <summary>
        /// Same mapping as the read handler, re-raised as WriteFinishEvent.
        /// </summary>
        public void Driver_WriteFinishEvent(object item)
        {
            DriverItem? driverItem = FindDriverItem(item);

            if (driverItem != null)
            {
                WriteFinishHandler? writeFinish = WriteFinishEvent;

                if (writeFinish != null)
                {
                    writeFinish(driverItem);
                }
            }
        }

        /// <summary>
        /// Forwards driver log lines with their severity unchanged, replacing every case-sensitive
        /// occurrence of "Modbus" in the text with a longer label; lowercase spellings pass through
        /// as is.
        /// </summary>
        public void Driver_SendLogEvent(int severity, string message)
        {
            if (message.Contains("Modbus"))
            {
                message = message.Replace("Modbus", "Modbus-Schneider");
            }

            SendLogHandler? sendLog = SendLogEvent;

            if (sendLog != null)
            {
                sendLog(severity, message);
            }
        }

        /// <summary>
        /// Reports a translation failure through the same finish event a successful operation uses:
        /// Status carries the error code from CopyItem, 102 or 103, and Values is cleared.
        /// </summary>
        void ReportItemError(DriverItem? item, int error, bool isRead)
        {
            if (item != null)
            {
                item.Status = error;
                item.Values = null;

                if (isRead)
                {
                    ReadFinishHandler? readFinish = ReadFinishEvent;

                    if (readFinish != null)
                    {
                        readFinish(item);
                    }
                }
                else
                {
                    WriteFinishHandler? writeFinish = WriteFinishEvent;

                    if (writeFinish != null)
                    {
                        writeFinish(item);
                    }
                }
            }
        }

        /// <summary>
        /// path may list several files separated by semicolons, e.g. "a.xml;b.xml" yields a's tags
        /// followed by b's, with duplicates kept. Returns an empty list, never null, for a null or
        /// empty path; missing or unparsable files add nothing.
        /// </summary>
        public List<DriverItem>? GetPLCTagsOffline(string? path)
        {
            List<DriverItem> tags = new List<DriverItem>();
            if(!string.IsNullOrEmpty(path))
            {
                string[] files = path.Split(';');

                foreach(string file in files)
                {
                    tags.AddRange(ReadTagsFromFile(file));
                }
            }

            return tags;
        }

        /// <summary>
        /// Reads only the first dataBlock element and its direct variables children; each needs
        /// both typeName and topologicalAddress, and only addresses starting with %M are kept. Any
        /// exception, including malformed XML, is swallowed and the tags gathered so far are
        /// returned.
        /// </summary>
        List<DriverItem> ReadTagsFromFile(string? path)
        {
            List<DriverItem> tags = new List<DriverItem>();

            try
            {
                if(!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    XmlDocument document = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the file are not
                    // fetched while loading.
                    document.XmlResolver = null;
                    document.Load(path);

                    XmlNodeList dataBlocks = document.GetElementsByTagName("dataBlock");

                    if(dataBlocks.Count > 0)
                    {
                        XmlNode? dataBlock = dataBlocks[0];

                        if (dataBlock != null)
                        {
                            foreach (XmlNode node in dataBlock.ChildNodes)
                            {
                                if (node.Name == "variables")
                                {
                                    string typeName = null;
                                    string address = null;

                                    foreach (XmlAttribute attribute in node.Attributes)
                                    {
                                        switch (attribute.Name)
                                        {
                                            case "topologicalAddress":
                                                address = attribute.Value;
                                                break;

                                            case "typeName":
                                                typeName = attribute.Value;
                                                break;

                                        }
                                    }

                                    if (!string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(address))
                                    {
                                        if (address.StartsWith("%M"))
                                        {
                                            ushort length = 1;
                                            // Array declarations are reduced to their element type
                                            // and element count; scalar types keep length 1.
                                            typeName = ParseArrayType(typeName, ref length);


                                            DriverItem? tag = new DriverItem()
                                            {
                                                Type = typeName,
                                                Address = address,
                                                SVType = GetSvType(typeName),
                                                Length = length,
                                            };

                                            tags.Add(tag);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch
            {

            }


            return tags;
        }

        /// <summary>
        /// Turns a declaration such as ARRAY[0..9] OF INT into INT and sets length to upper minus
        /// lower plus one, here 9 - 0 + 1 = 10. Bounds that do not parse as ushort leave length
        /// unchanged, though the element type is still extracted. The type is taken after the first
        /// " OF ", which must be upper case with single spaces; strings without ARRAY or brackets
        /// come back as given.
        /// </summary>
        string ParseArrayType(string type, ref ushort length)
        {
            if (!string.IsNullOrEmpty(type))
            {
                if (type.StartsWith("ARRAY"))
                {
                    int start = type.IndexOf("[");
                    int end = type.IndexOf("]");
                    if (start >= 0 && end >= 0)
                    {
                        string[] bounds = type.Substring(start + 1, end - start - 1).Split("..");
                        if (bounds.Length > 1)
                        {
                            if (ushort.TryParse(bounds[0], out ushort lower))
                            {
                                if (ushort.TryParse(bounds[1], out ushort upper))
                                {
                                    // Done in two steps with casts because ushort arithmetic
                                    // produces int.
                                    length = (ushort)(upper - lower);
                                    length = (ushort)(length + 1);
                                }
                            }
                        }

                        int index = type.IndexOf(" OF ");
                        if (index >= 0)
                        {
                            type = type.Substring(index + 4);
                        }
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Maps a type name, ignoring case, to one of four value kinds; anything unrecognised,
        /// including null or empty, becomes String, e.g. "ebool" gives Boolean and "UDINT" gives
        /// String.
        /// </summary>
        string GetSvType(string? type)
        {
            if(!string.IsNullOrEmpty(type))
            {
                string upperType = type.ToUpper();

                switch (upperType)
                {
                    case "BOOL":
                    case "EBOOL":
                        return "Boolean";

                    case "INT":
                    case "WORD":
                    case "DINT":
                        return "Integer";
                    
                    case "REAL":
                    case "DWORD":
                        return "Float";
                    
                    case "STRING":
                        return "String";

                }
            }

            return "String";
        }

        /// <summary>
        /// Copies each public property of configuration onto the driver property of the same name;
        /// names with no counterpart are skipped by SetPropertyValue, and values are assigned as
        /// they are, so the property types must match or SetValue throws.
        /// </summary>
        void ApplyConfiguration()
        {
            if (configuration != null)
            {
                if (driverConfiguration != null)
                {
                    PropertyInfo[] properties = configuration.GetType().GetProperties();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        PropertyInfo property = properties[i];
                        SetPropertyValue(driverConfiguration, property.Name, property.GetValue(configuration));
                    }

                }
            }
        }

        /// <summary>
        /// Copies every non-null public property of item onto driverItem by name, converting two:
        /// ADDRESS sets the driver's Io area and strips the prefix, and TYPE becomes the driver's
        /// type label. Returns false with 102 for an address not starting with %M or with nothing
        /// after the prefix, and 103 for an unknown type; properties copied before a failure stay
        /// on driverItem.
        /// </summary>
        bool CopyItem(DriverItem item, object? driverItem, ref int error)
        {
            if (driverItem == null)
            {
                return false;
            }

            object? value = null;
            string? propertyName = null;
            string? typeName = null;

            PropertyInfo[]? properties = item.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];

                value = property.GetValue(item);

                if (value == null)
                {
                    continue;
                }

                propertyName = property.Name.ToUpper();

                switch (propertyName)
                {
                    case "ADDRESS":
                        if (!value.ToString().StartsWith("%M"))
                        {
                            error = 102;
                            return false;
                        }

                        // %MW addresses are holding registers and lose three characters, e.g.
                        // %MW100 sends 100; any other %M address is a coil and loses two, e.g. %M5
                        // sends 5.
                        if (value.ToString().StartsWith("%MW"))
                        {
                            SetPropertyValue(driverItem, "Io", "HoldingRegister");
                            value = value.ToString().Substring(3);
                        }
                        else
                        {
                            SetPropertyValue(driverItem, "Io", "CoilStatus");
                            value = value.ToString().Substring(2);
                        }

                        // An address that is only the prefix, such as %MW, leaves an empty string
                        // and is rejected.
                        if (string.IsNullOrEmpty(value.ToString()))
                        {
                            error = 102;
                            return false;
                        }

                        break;

                    case "TYPE":
                        typeName = value.ToString().ToUpper();

                        switch (typeName)
                        {
                            case "BOOL":
                            case "EBOOL":
                                value = "bit";
                                break;

                            case "INT":
                            case "WORD":
                            case "DINT":
                                value = "Word Signed";
                                break;

                            case "DWORD":
                                value = "DWord Signed";
                                break;

                            case "REAL":
                                value = "Float";
                                break;

                            case "STRING":
                                value = "String";
                                break;

                            default:
                                error = 103;
                                return false;
                        }

                        break;
                }

                // Both converted and unconverted values are written under the caller's original
                // property name.
                SetPropertyValue(driverItem, property.Name, value);
            }

            return true;
        }

        /// <summary>
        /// Does nothing for a null target or a name the target lacks, so fields with no driver
        /// counterpart are ignored; a matching property must be public and writable or SetValue
        /// throws.
        /// </summary>
        void SetPropertyValue(object target, string propertyName, object value)
        {
            if (target != null)
            {
                PropertyInfo property = target.GetType().GetProperty(propertyName);
                if (property != null)
                {
                    property.SetValue(target, value, null);
                }
            }
        }
    }
}
