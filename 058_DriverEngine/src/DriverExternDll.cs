/*
 * Holds the state gathered from an external driver DLL: a runtime object, per-name configuration
 * values, per-document item lists, and reflected MethodInfo and PropertyInfo handles. The handles
 * cover connection, reading, writing, subscription, auto-read, and error or structure queries.
 * Every property is a plain pass-through to its private field with no checks, and the empty
 * constructor leaves all of them null until callers assign them.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Loader;
using DriverEditor;
using System.Runtime.Versioning;


namespace DriverEngine
{
    /// <summary>
    /// This class provides interaction with the DLLs corresponding to each IDriverRunTime object
    /// </summary>
    public class DriverExternDll 
    {
        /// <summary>
        /// Keys are names and values are dynamic, so member access on an entry is bound only at run
        /// time, and a wrong member fails there rather than at compile time.
        /// </summary>
        private Dictionary<string, dynamic> _driverRunVarSigConfigInstance; // name : value
        public Dictionary<string, dynamic> ConfigurationInstance
        {
            get { return _driverRunVarSigConfigInstance; }

            set { _driverRunVarSigConfigInstance = value;}
        }

        private object _driverRunVarSigRuStaticInstance;
        /// <summary>
        /// Typed as object, and nothing here ties it to the handles below. An instance MethodInfo
        /// invoked on it has to come from its runtime type.
        /// </summary>
        public object RuntimeInstance 
        {
            get { return _driverRunVarSigRuStaticInstance; }

            set { _driverRunVarSigRuStaticInstance = value;}   
        }

        /// <summary>
        /// Keyed by DriverDocument with the default comparer. A lookup finds a list only through a
        /// key equal to the stored one under that type's Equals, which is reference identity unless
        /// overridden.
        /// </summary>
        private Dictionary<DriverDocument, List<dynamic>> _openedDriversInstancesDic;
        public Dictionary<DriverDocument, List<dynamic>> DriverItemsDic
        {
            get { return _openedDriversInstancesDic; }

            set { _openedDriversInstancesDic = value;}    
        }


        /// <summary>
        /// Like every setter in this class, it stores whatever it is given, including null, so a
        /// handle stays null until replaced.
        /// </summary>
        private MethodInfo _getErrorInfoMethodForParser;
        public MethodInfo GetErrorInfoMethod
        {
            get => _getErrorInfoMethodForParser;
            set => _getErrorInfoMethodForParser = value;
        }

        /// <summary>
        /// Named like a boolean but holds a MethodInfo: reading it yields the method handle, not a
        /// connection state.
        /// </summary>
        private MethodInfo _getIsConnectedMethod;
        public MethodInfo IsConnected 
        {
            get { return _getIsConnectedMethod; }

            set { _getIsConnectedMethod = value;}
        }      

        private MethodInfo _getConnectMethod;
        public MethodInfo ConnectMethod
        {
            get { return _getConnectMethod; }
            
            set { _getConnectMethod = value; }
        }

        private MethodInfo _getDisconnectMethod;
        public MethodInfo DisconnectMethod
        {
            get { return _getDisconnectMethod; }

            set { _getDisconnectMethod = value; }
        }

        private MethodInfo _getReadMethod;
        public MethodInfo ReadMethod
        {
            get { return _getReadMethod; }
            set { _getReadMethod = value; }
        }

        private MethodInfo _getWriteMethod;
        public MethodInfo WriteMethod
        {
            get { return _getWriteMethod; }
            set { _getWriteMethod = value; }
        }

        private MethodInfo _getReadWriteMethod;
        public MethodInfo ReadWriteMethod
        {
            get { return _getReadWriteMethod; }
            set { _getReadWriteMethod = value; }
        }

        private MethodInfo _getSubscribeMethod;
        public MethodInfo SubscribeMethod
        {
            get { return _getSubscribeMethod; }
            set { _getSubscribeMethod = value; }
        }

        private MethodInfo _getInitializeAutoRead;
        public MethodInfo InitializeAutoRead
        {
            get { return _getInitializeAutoRead; }

            set { _getInitializeAutoRead = value; }
        }

        private MethodInfo _getFinalizeAutoRead;
        public MethodInfo FinalizeAutoRead
        {
            get { return _getFinalizeAutoRead; }

            set { _getFinalizeAutoRead = value; }
        }

        private MethodInfo _getUpdateAutoRead;
        public MethodInfo UpdateAutoRead
        {
            get { return _getUpdateAutoRead; }

            set { _getUpdateAutoRead = value; }
        }

        /// <summary>
        /// The only PropertyInfo here, so its value is read with GetValue on a target instance
        /// rather than called through Invoke.
        /// </summary>
        private PropertyInfo _getValuesProperty;
        public PropertyInfo ValuesProperty
        {
            get { return _getValuesProperty; }

            set { _getValuesProperty = value; }
        }

        private MethodInfo _getStructureInfoMethod;
        public MethodInfo GetStructureInfoMethod
        {
            get => _getStructureInfoMethod;
            set => _getStructureInfoMethod = value;
        }

        /// <summary>
        /// Assigns nothing, so every field starts null, including both dictionaries, which have to
        /// be set before any entry is added.
        /// </summary>
        public DriverExternDll()
        {
        }
    }
}
