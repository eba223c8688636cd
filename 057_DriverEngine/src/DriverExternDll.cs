/*
 * Holds one externally loaded driver as plain state: its configuration entries, the driver object
 * itself, a map from each driver document to a list of objects, and reflection handles used to
 * call into the driver without compile-time types. The class does no work of its own, so whatever
 * fills these properties decides which handles exist. Every handle starts as null and stays so
 * unless assigned.
 */
using DriverEditor;
using Editors;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;

namespace DriverEngine
{
    /// <summary>
    /// 外部引入DLL（C#&*.dll）。
    /// Zh-Cn:引入库文件（C#&*.dll）。
    /// </summary>
    public class DriverExternDll
    {
        /// <summary>
        /// Drivers.Configuration
        /// </summary>
        public Dictionary<string, object> ConfigurationInstance { get; set; }

        /// <summary>
        /// Drivers instance.
        /// </summary>
        public object RuntimeInstance { get; set; }

        /// <summary>
        /// Driver document.
        /// </summary>
        public Dictionary<DriverDocument, List<object>> DriverItemsDic { get; set; }

        /// <summary>
        /// Drivers.DeviceDriver.GetErrorInfo()
        /// </summary> 
        public MethodInfo GetErrorInfoMethod { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.IsConnected()
        /// </summary>
        public MethodInfo IsConnected { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.Connect()
        /// </summary>          
        public MethodInfo ConnectMethod { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.Disconnect()
        /// </summary>
        public MethodInfo DisconnectMethod { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.Read()
        /// </summary>    
        public MethodInfo ReadMethod { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.Write(data)
        /// </summary>    
        public MethodInfo WriteMethod { get; set; } = null;

        /// <summary>
        /// Drivers.DeviceDriver.ReadWrite(data)
        /// </summary>    
        public MethodInfo ReadWriteMethod { get; set; } = null;

        /// <summary>
        /// Drivers.Subscribe.Subscribe(DeviceDriver)
        /// </summary>    
        public MethodInfo SubscribeMethod { get; set; } = null;

        /// <summary>
        /// Reflection handle for a method, null until set. Calling Invoke on it while it is still
        /// null throws NullReferenceException, so callers must check it first.
        /// </summary>
        public MethodInfo InitializeAutoRead { get; set; } = null;

        /// <summary>
        /// Same null rule as InitializeAutoRead: check before Invoke.
        /// </summary>
        public MethodInfo FinalizeAutoRead { get; set; } = null;

        /// <summary>
        /// Same null rule as InitializeAutoRead: check before Invoke.
        /// </summary>
        public MethodInfo UpdateAutoRead { get; set; } = null;

        /// <summary>
        /// Property handle rather than a method, so it is read with GetValue instead of Invoke. A
        /// non-static property needs an instance of its declaring type.
        /// </summary>
        public PropertyInfo ValuesProperty { get; set; } = null;
    }
}
