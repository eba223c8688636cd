/*
 * Forwards Modbus calls to a driver assembly that is loaded at run time by reflection. Callers use
 * the local Runtime, Configuration and DriverItem types, while the work is done by the driver's
 * types of the same full names. Connect must run first: it loads the assembly once, creates the
 * driver's runtime and configuration objects, binds the driver's three events to the public
 * Driver_* methods, and copies the caller's configuration across. Read and Write turn each caller
 * item into a driver item through MapDriverItem, keep the pair in _itemMap, and pass lists of
 * driver items to the driver. The driver's finish events come back through ToSvItem, which finds
 * the caller item by reference and copies values and status into it, while GetPLCTagsOffline
 * builds items from XML tag files without using the driver.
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
    /// <summary>
    /// 运行时-Modbus.说明：通过反射加载Modbus驱动并转发调用
    /// </summary>
    public partial class Runtime
    {
        /// <summary>
        /// 读完成事件接收
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent;

        /// <summary>
        /// 写完成事件接收
        /// </summary>
        public event WriteFinishHandler WriteFinishEvent;

        /// <summary>
        /// 日志事件接收
        /// </summary>
        public event SendLogHandler SendLogEvent;

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="config"> Modbus-连接配置</param>
        /// <returns>[101:驱动文件不存在, 2:失败, 其他:驱动返回值]</returns>
        public int Connect(Configuration config)
        {
            // The assembly is loaded only on the first call that finds the file; later calls reuse
            // the loaded objects and only refresh the configuration and call the driver's Connect
            // again.
            if (_driverAssembly == null)
            {
                // The driver DLL is looked for in the directory of the assembly this code runs
                // from, under a separate file name on Linux.
                string modbus_framework_path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string assembly_path = "";
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    assembly_path = Path.Combine(modbus_framework_path, "TordaLinModbusLnx.dll");
                }
                else
                {
                    assembly_path = Path.Combine(modbus_framework_path, "TordaLinModbus.dll");
                }

                if (!File.Exists(assembly_path))
                {
                    // Nothing is stored before this return, so a later Connect tries the load
                    // again once the file exists.
                    return 101;
                }

                _driverAssembly = System.Reflection.Assembly.LoadFile(assembly_path);

                if (_driverAssembly != null)
                {
                    // Instances are created by full type name. If a name is not found,
                    // CreateInstance gives null and Connect ends with 2, either here through
                    // _driverConfig or later because no Connect method is found.
                    _driverRuntime = _driverAssembly.CreateInstance("DorvaRex.Runtime");
                    _driverConfig = _driverAssembly.CreateInstance("DorvaRex.Configuration");

                    if (_driverRuntime != null)
                    {
                        // Each driver event found by name is bound to the public handler of the
                        // same purpose here; a missing event is skipped. The handler is also
                        // looked up by name, so it must stay public with a signature that fits the
                        // driver's delegate type, or CreateDelegate throws.
                        var t = _driverRuntime.GetType().GetEvent("ReadFinishEvent");
                        if (t != null)
                        {
                            var d = t.EventHandlerType;
                            var m = this.GetType().GetMethod("Driver_ReadFinishEvent");
                            Delegate readd = Delegate.CreateDelegate(d, this, m);
                            t.AddEventHandler(_driverRuntime, readd);
                        }

                        t = _driverRuntime.GetType().GetEvent("WriteFinishEvent");
                        if (t != null)
                        {
                            var d = t.EventHandlerType;
                            var m = this.GetType().GetMethod("Driver_WriteFinishEvent");
                            Delegate sendd = Delegate.CreateDelegate(d, this, m);
                            t.AddEventHandler(_driverRuntime, sendd);
                        }

                        t = _driverRuntime.GetType().GetEvent("SendLogEvent");
                        if (t != null)
                        {
                            var d = t.EventHandlerType;
                            var m = this.GetType().GetMethod("Driver_SendLogEvent");
                            Delegate logd = Delegate.CreateDelegate(d, this, m);
                            t.AddEventHandler(_driverRuntime, logd);
                        }
                    }
                }
            }

            // config is checked only after loading, so a null config still loads the driver and
            // returns 2.
            if (config == null)
            {
                return 2;
            }

            // Kept so that CopyConfiguration can read it.
            _config = config;

            if (_driverConfig == null)
            {
                return 2;
            }

            // Runs before every driver Connect, so changed settings reach the driver's
            // configuration object each time.
            CopyConfiguration();

            object[] pams = new object[] { _driverConfig };

            // The MethodInfo is looked up once and cached, and only after the driver runtime
            // exists.
            if (_connectMethod == null && _driverRuntime != null)
            {
                _connectMethod = _driverRuntime.GetType().GetMethod("Connect");
            }

            if (_connectMethod != null)
            {
                var v = _connectMethod.Invoke(_driverRuntime, pams);

                int result;
                // The driver's result is read through its string form, so any integer result
                // passes through unchanged. A null or non-numeric result gives 2.
                if (v != null && int.TryParse(v.ToString(), out result))
                {
                    return result;
                }
            }
            return 2;
        }

        /// <summary>
        /// 是否连接
        /// </summary>
        /// <returns>是否连接</returns>
        public bool IsConnected()
        {
            // Gives false when the driver is not loaded, has no IsConnected method, or returns
            // something that does not parse as a bool.
            if (_driverRuntime != null)
            {
                if(_isConnectedMethod == null)
                {
                    _isConnectedMethod = _driverRuntime.GetType().GetMethod("IsConnected");
                }

                if (_isConnectedMethod != null)
                {
                    var v = _isConnectedMethod.Invoke(_driverRuntime, null);
                    if (v != null)
                    {
                        bool result;
                        if (bool.TryParse(v.ToString(), out result))
                        {
                            return result;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 获得错误信息
        /// </summary>
        /// <param name="error">驱动定义的错误代码</param>
        /// <returns></returns>
        public string GetErrorInfo(int error)
        {
            // Codes in the local Errors table are answered from it first. Only other codes go to
            // the driver, and null comes back when the driver is not loaded or gives null.
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }

            if (_getErrorInfoMethod == null && _driverRuntime != null)
            {
                _getErrorInfoMethod = _driverRuntime.GetType().GetMethod("GetErrorInfo");
            }

            if (_getErrorInfoMethod != null)
            {
                object[] param = new object[] { error };
                var obj = _getErrorInfoMethod.Invoke(_driverRuntime, param);
                if (obj != null)
                {
                    return obj.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="config">连接配置.</param>
        /// <param name="items">[读列表]</param>
        /// <returns></returns>
        public int Read(Configuration config, List<DriverItem> items)
        {
            if (_readMethod == null && _driverRuntime != null)
            {
                _readMethod = _driverRuntime.GetType().GetMethod("Read");
            }

            if (_readMethod != null)
            {
                // The map is created on first use and is shared by Read, Write and ToSvItem. Its
                // keys are caller items, so lookups use DriverItem equality, which is reference
                // equality unless DriverItem overrides Equals.
                if (_itemMap == null)
                {
                    _itemMap = new Dictionary<DriverItem, object>();
                }

                foreach (var svItem in items)
                {
                    object drvItem;
                    // An item already in the map is not mapped again on Read. A failed mapping is
                    // reported through ReadFinishEvent and left out of the map, so it is tried
                    // again on the next Read.
                    if (!_itemMap.TryGetValue(svItem, out drvItem) && _driverAssembly != null)
                    {
                        drvItem = _driverAssembly.CreateInstance("DorvaRex.DriverItem");
                        int status = 0;
                        if (MapDriverItem(svItem, drvItem, ref status))
                        {
                            _itemMap.Add(svItem, drvItem);
                        }
                        else
                        {
                            ReportItemError(svItem, status, true);
                        }
                    }
                }

                // The driver's list type is not known here, so an instance of the declared type of
                // the driver Read's second parameter is created and filled through the non-generic
                // IList. If that type is not an IList, nothing is read and 0 is returned.
                object readItems = Activator.CreateInstance(_readMethod.GetParameters()[1].ParameterType);
                var drvItems = readItems as System.Collections.IList;
                if (drvItems != null)
                {
                    // Every mapped item is sent, so items added by earlier Read or Write calls are
                    // read again. The config argument of this method is not used; the driver gets
                    // _driverConfig from the last Connect.
                    foreach (var item in _itemMap.Values)
                    {
                        drvItems.Add(item);
                    }

                    object[] pams = new object[] { _driverConfig, readItems };

                    var v = _readMethod.Invoke(_driverRuntime, pams);
                    int result;
                    // Same parsing as in Connect, but a missing or non-numeric result gives 0
                    // here.
                    if (v != null && int.TryParse(v.ToString(), out result))
                    {
                        return result;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="config">连接配置.</param>
        /// <param name="items">[写列表]</param>
        /// <returns></returns>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (_writeMethod == null && _driverRuntime != null)
            {
                _writeMethod = _driverRuntime.GetType().GetMethod("Write");
            }

            if (_writeMethod != null)
            {
                if (_itemMap == null)
                {
                    _itemMap = new Dictionary<DriverItem, object>();
                }

                foreach (var svItem in items)
                {
                    object drvItem = null;
                    // Unlike Read, an item already in the map is mapped again into its existing
                    // driver object, so values newly set on the caller item reach the driver.
                    if (!_itemMap.TryGetValue(svItem, out drvItem) && _driverAssembly != null)
                    {
                        drvItem = _driverAssembly.CreateInstance("DorvaRex.DriverItem");
                    }

                    if (drvItem != null)
                    {
                        int status = 0;
                        if (MapDriverItem(svItem, drvItem, ref status))
                        {
                            if (_itemMap.ContainsKey(svItem))
                            {
                                _itemMap[svItem] = drvItem;
                            }
                            else
                            {
                                _itemMap.Add(svItem, drvItem);
                            }
                        }
                        else
                        {
                            // The failure is reported through WriteFinishEvent with the status and
                            // null values.
                            ReportItemError(svItem, status, false);
                        }
                    }
                }

                object writeItems = Activator.CreateInstance(_writeMethod.GetParameters()[1].ParameterType);
                var drvItems = writeItems as System.Collections.IList;
                if (drvItems != null)
                {
                    // Unlike Read, only the driver objects of the items in this call's list are
                    // sent, so items from earlier reads and writes are not written again.
                    foreach (var svItem in items)
                    {
                        object item;
                        if (_itemMap.TryGetValue(svItem, out item))
                        {
                            drvItems.Add(item);
                        }
                    }

                    object[] pams = new object[] { _driverConfig, writeItems };

                    // The driver's return value is not used, and Write returns 0 whenever it gets
                    // this far.
                    _writeMethod.Invoke(_driverRuntime, pams);
                }
            }
            return 0;
        }

        /// <summary>
        /// Finds the caller item for a driver item from a finish event by a linear search of
        /// _itemMap for the same driver object. It then copies the driver item's Values and Status
        /// into that caller item and returns it, or returns null if any step fails.
        /// </summary>
        private DriverItem ToSvItem(object drvItem)
        {
            if (drvItem == null || _itemMap == null)
            {
                return null;
            }

            // On no match, FirstOrDefault gives a default pair with null key and value, which the
            // next check catches. Here == on object compares references.
            var p = _itemMap.FirstOrDefault(x => x.Value == drvItem);
            if (p.Key == null || p.Value == null)
            {
                return null;
            }

            var obj = p.Value;

            var type = obj.GetType();
            var valuesPropety = type.GetProperty("Values");
            if (valuesPropety == null)
            {
                return null;
            }

            var values = valuesPropety.GetValue(p.Value);
            if (values == null)
            {
                return null;
            }

            // Values is taken as List<object>; a value of another list type sets the caller's
            // Values to null.
            p.Key.Values = values as List<object>;

            var statusPropety = type.GetProperty("Status");
            if (statusPropety == null)
            {
                return null;
            }

            var statusValue = statusPropety.GetValue(p.Value);
            if (statusValue == null)
            {
                return null;
            }

            int v;
            // Values have already been copied at this point. A status that does not parse as an
            // int still makes this return null, so no event is raised.
            if (int.TryParse(statusValue.ToString(), out v))
            {
                p.Key.Status = v;
                return p.Key;
            }

            return null;
        }

        /// <summary>
        /// 读数据完成事件（外部注册使用）
        /// </summary>
        /// <param name="item">驱动的DriverItem</param>
        public void Driver_ReadFinishEvent(object item)
        {
            // Called by the driver through the delegate bound in Connect. Items not found in the
            // map raise no event.
            var svItem = ToSvItem(item);
            if (svItem != null)
            {
                // The handler is copied to a local variable so that an unsubscribe between the
                // check and the call cannot leave it null.
                ReadFinishHandler handler = ReadFinishEvent;
                if (handler == null)
                {
                    return;
                }

                handler(svItem);
            }
        }

        /// <summary>
        /// 写数据完成事件（外部注册使用）
        /// </summary>
        /// <param name="item">驱动的DriverItem</param>
        public void Driver_WriteFinishEvent(object item)
        {
            var svItem = ToSvItem(item);
            if (svItem != null)
            {
                WriteFinishHandler handler = WriteFinishEvent;
                if (handler == null)
                {
                    return;
                }

                handler(svItem);
            }
        }

        /// <summary>
        /// 日志事件（外部注册使用）
        /// </summary>
        /// <param name="severity"></param>
        /// <param name="message"></param>
        public void Driver_SendLogEvent(int severity, string message)
        {
            // Every occurrence of the protocol name in the driver's message is replaced by a
            // longer label before the message is passed on.
            if (message.Contains("Modbus"))
            {
                message = message.Replace("Modbus", "Modbus-Schneider");
            }

            SendLogHandler handler = SendLogEvent;
            if (handler == null)
            {
                return;
            }
            handler(severity, message);
        }

        /// <summary>
        /// Reports an item that could not be mapped by setting its status and clearing its values,
        /// then raising the read or write finish event. Callers therefore see failures the same way
        /// as driver results. The status is 102 or 103 from MapDriverItem, or 0 when no driver item
        /// could be created.
        /// </summary>
        private void ReportItemError(DriverItem drvItem, int status, bool read)
        {
            if (drvItem == null)
            {
                return;
            }

            drvItem.Status = status;
            drvItem.Values = null;

            if (read)
            {
                var handler = ReadFinishEvent;
                if (handler != null)
                {
                    handler(drvItem);
                }
            }
            else
            {
                var handler = WriteFinishEvent;
                if (handler != null)
                {
                    handler(drvItem);
                }
            }
        }

        /// <summary>
        /// 获取离线的Modbus点位数据
        /// </summary>
        /// <param name="path">XML文件路径，多个以;分隔</param>
        /// <returns>返回匹配的点位数据</returns>
        public List<DriverItem> GetPLCTagsOffline(string path)
        {
            // Each ';'-separated path is read in turn and its items are appended in order. Empty
            // segments add nothing, and a null or empty path gives an empty list.
            List<DriverItem> items = new List<DriverItem>();
            if (!string.IsNullOrEmpty(path))
            {
                var paths = path.Split(';');
                foreach (var pp in paths)
                {
                    items.AddRange(ReadTagsFromFile(pp));
                }
            }
            return items;
        }

        private List<DriverItem> ReadTagsFromFile(string path)
        {
            List<DriverItem> result = new List<DriverItem>();
            // A missing file adds nothing. Any exception during loading or parsing ends this file
            // with the items collected so far.
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (File.Exists(path))
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, external DTDs and entities are not fetched while
                        // loading.
                        doc.XmlResolver = null;
                        doc.Load(path);
                        // Only the first dataBlock element is read. Its direct "variables"
                        // children carry the type and address as attributes.
                        var nodes = doc.GetElementsByTagName("dataBlock");
                        if (nodes.Count > 0)
                        {
                            var node = nodes[0];
                            if (node != null)
                            {
                                var childs = node.ChildNodes;
                                foreach (XmlNode child in childs)
                                {
                                    if (child.Name == "variables")
                                    {
                                        string type = null;
                                        string address = null;
                                        var attrs = child.Attributes;
                                        foreach (XmlAttribute attr in attrs)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "topologicalAddress":
                                                    address = attr.Value;
                                                    break;
                                                case "typeName":
                                                    type = attr.Value;
                                                    break;
                                            }
                                        }

                                        // Both attributes are needed; a variable missing either
                                        // one is skipped.
                                        if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(address)
                                            && address.StartsWith("%M"))//只取%M区变量
                                        {
                                            // Length stays 1 for scalar types. For array types it
                                            // is set from the bounds: "ARRAY[0..9] OF INT" gives
                                            // type "INT" and length 10.
                                            ushort length = 1;
                                            type = ParseArrayType(type, ref length);
                                            // SVType is derived from the element type, not from
                                            // the raw ARRAY text.
                                            DriverItem item = new DriverItem
                                            {
                                                Type = type,
                                                Address = address,
                                                SVType = ToSvType(type),
                                                Length = length
                                            };
                                            result.Add(item);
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
            return result;
        }

        private string ParseArrayType(string s, ref ushort length)
        {
            if (!string.IsNullOrEmpty(s) && s.StartsWith("ARRAY"))
            {
                int arrayPos = s.IndexOf("[");
                int rightArrarPos = s.IndexOf("]");
                if (arrayPos >= 0 && rightArrarPos >= 0)
                {
                    // The text between the brackets is split on "..", so "[0..9]" gives "0" and
                    // "9".
                    var lens = s.Substring(arrayPos + 1, rightArrarPos - arrayPos - 1).Split("..");
                    ushort sart;
                    ushort end;
                    if (lens.Length > 0 && ushort.TryParse(lens[0], out sart) && ushort.TryParse(lens[1], out end))
                    {
                        // For [1..4] this gives 4 - 1 = 3, and the next line makes it 4.
                        length = (ushort)(end - sart);
                        length = (ushort)(length + 1);//[l..r] 写法长度为 r - l + 1
                    }

                    // Without " OF " the whole ARRAY text is kept as the type. ToSvType then gives
                    // "String" and MapDriverItem rejects it with 103.
                    int z = s.IndexOf(" OF ");
                    if (z >= 0)
                    {
                        s = s.Substring(z + 4);
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Matching ignores case. Empty and unlisted types give "String", while MapDriverItem
        /// rejects those same types with 103.
        /// </summary>
        private string ToSvType(string type)
        {
            if (string.IsNullOrEmpty(type))
            {
                return "String";
            }

            switch (type.ToUpper())
            {
                case "INT":
                case "DINT":
                case "WORD":
                    return "Integer";
                case "BOOL":
                case "EBOOL":
                    return "Boolean";
                case "REAL":
                case "DWORD":
                    return "Float";
                default:
                    return "String";
            }
        }

        /// <summary>
        /// 反射将连接配置的属性拷贝到驱动的Configuration
        /// </summary>
        private void CopyConfiguration()
        {
            if (_config == null || _driverConfig == null)
            {
                return;
            }

            // Each public property of the caller's configuration is copied to the driver property
            // of the same name. Names the driver lacks are skipped, and a same-named property of
            // another type makes SetValue throw.
            PropertyInfo[] properties = _config.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                SetPropertyValue(_driverConfig, property.Name, property.GetValue(_config));
            }
        }

        /// <summary>
        /// Copies each non-null public property of a caller item onto the driver item by name,
        /// turning Address into an Io kind plus a driver address and Type into the driver's type
        /// names. It returns false with 102 for an unsupported address or 103 for an unsupported
        /// type, after any properties met earlier have already been copied.
        /// </summary>
        private bool MapDriverItem(DriverItem item, object drvItem, ref int status)
        {
            if (drvItem == null)
            {
                return false;
            }

            PropertyInfo[] properties = item.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object s = property.GetValue(item);

                // Null properties are skipped, so the driver item keeps whatever value it had for
                // them.
                if (s != null)
                {
                    string property_name = property.Name.ToUpper();
                    if (property_name == "ADDRESS")
                    {
                        // Only the %M area is supported. %MW maps to holding registers and drops 3
                        // characters, any other %M address maps to coils and drops 2 characters.
                        if (!s.ToString().StartsWith("%M"))
                        {
                            status = 102; //地址不支持
                            return false;
                        }

                        if (s.ToString().StartsWith("%MW"))//WORD
                        {
                            SetPropertyValue(drvItem, "Io", "HoldingRegister");
                            s = s.ToString().Substring(3);
                        }
                        else//BOOL
                        {
                            SetPropertyValue(drvItem, "Io", "CoilStatus");
                            s = s.ToString().Substring(2);
                        }

                        // An address of just "%MW" or "%M" leaves nothing to parse and is
                        // rejected.
                        if (string.IsNullOrEmpty(s.ToString()))
                        {
                            status = 102;
                            return false;
                        }

                        // %MWn is holding register n and %Mn coil n, counted from 0, and the Modbus
                        // driver counts its addresses from 1: "%MW100" becomes "101", "%MW100.3"
                        // becomes "101.3" and "%M5" becomes "6".
                        string[] parts = s.ToString().Split(new[] { '.' }, 2);
                        // A part before the dot that is not a number is passed on unchanged.
                        if (int.TryParse(parts[0], out int number))
                        {
                            parts[0] = (number + 1).ToString();
                            s = string.Join(".", parts);
                        }
                    }
                    else if (property_name == "TYPE")
                    {
                        // Type names are matched ignoring case. Any other name fails with 103 and
                        // stops the copy.
                        switch (s.ToString().ToUpper())
                        {
                            case "INT":
                            case "DINT":
                            case "WORD":
                                s = "Word Signed";
                                break;
                            case "DWORD":
                                s = "DWord Signed";
                                break;
                            case "REAL":
                                s = "Float";
                                break;
                            case "BOOL":
                            case "EBOOL":
                                s = "bit";
                                break;
                            default:
                                status = 103; //类型不支持
                                return false;
                        }
                    }

                    // Properties the driver item lacks are skipped by SetPropertyValue.
                    SetPropertyValue(drvItem, property.Name, s);
                }
            }

            return true;
        }

        /// <summary>
        /// Sets a public property by name when the target has it. A missing property or a null
        /// target does nothing.
        /// </summary>
        private void SetPropertyValue(object drvItem, string name, object value)
        {
            if (drvItem != null)
            {
                PropertyInfo setProperty = drvItem.GetType().GetProperty(name);
                if (setProperty != null)
                {
                    setProperty.SetValue(drvItem, value, null);
                }
            }
        }

        #region Fields

        /// <summary>
        /// The configuration from the last Connect call given a non-null config.
        /// </summary>
        private Configuration _config;
        /// <summary>
        /// Set by the first Connect that finds the driver file and kept afterwards, together with
        /// the two driver instances below.
        /// </summary>
        private System.Reflection.Assembly _driverAssembly;
        private object _driverRuntime;
        private object _driverConfig;
        /// <summary>
        /// Driver MethodInfos, each cached on first use.
        /// </summary>
        private System.Reflection.MethodInfo _connectMethod;
        private System.Reflection.MethodInfo _isConnectedMethod;
        private System.Reflection.MethodInfo _getErrorInfoMethod;
        private System.Reflection.MethodInfo _readMethod;
        private System.Reflection.MethodInfo _writeMethod;
        /// <summary>
        /// Maps caller items to driver items; ToSvItem searches its values to go back the other
        /// way.
        /// </summary>
        private Dictionary<DriverItem, object> _itemMap;

        #endregion

        #region Constructors

        public Runtime()
        {
        }

        #endregion
    }
}
