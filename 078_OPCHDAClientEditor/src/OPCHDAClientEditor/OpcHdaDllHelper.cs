using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ConfigSuite.Internationalization;
using Kernel.Helpers;

namespace OPCHDAClientEditor {
  /// <summary>
  /// Wraps a runtime-loaded "DalbeTix.Runtime" object and forwards each call through reflection.
  /// Every public method tries to load it again if it is not ready, and returns a fallback value
  /// (-1, null, false or an error string) when it still cannot be loaded, so callers never need a
  /// compile-time reference to the library.
  /// </summary>
  public class OpcHdaDllHelper : IDisposable {

     #region ATTRIBUTES

     private Object obj;
     private MethodInfo connectMethod;
     private MethodInfo disposeBrowseMethod;
     private MethodInfo disconnectMethod;
     private MethodInfo isConnectedMethod;
     private MethodInfo getItemHandlesMethod;
     private MethodInfo readRawMethod;
     private MethodInfo readRawAsyncMethod;
     private MethodInfo readProcessedMethod;
     private MethodInfo readProcessedAsyncMethod;
     private MethodInfo insertReplaceMethod;
     private MethodInfo insertReplaceAsyncMethod;
     private MethodInfo browseMethod;
     private MethodInfo getAggregatesIndexMethod;
     private MethodInfo getServersMethod;
     private MethodInfo checkItemTypeImplementedMethod;
     private EventInfo dataChangedEventInfo;
     private Delegate dataChangedDelegate;

     #endregion

     #region COSTRUCTORS

     /// <summary>
     /// Class constructor.
     /// </summary>
     public OpcHdaDllHelper() {
        InitializeHdaDll();
     }

     #endregion

     #region METHODS

     /// <summary>
     /// This methods loads the DalbeTix.dll and instances
     /// the Runtime class who expose all function to manage the OPC
     /// server.
     /// </summary>
     private void InitializeHdaDll() {
        Assembly asm = null;

        try {
           String asmPath = Path.Combine(Paths.InstallPath, "DalbeTix.dll");

           // EXIT IF THE DLL IS ABSENT
           if (File.Exists(asmPath) == false) {
              return; // END METHOD
           }

           // LOAD DalbeTix.DLL ASSEMBLY FROM FILE
           asm = Assembly.LoadFile(Path.Combine(Paths.InstallPath, "DalbeTix.dll"));

           // Assembly.LoadFile throws on failure rather than returning null, so in practice this
           // check is a guard only.
           if (asm == null) {
              return; // END METHOD
           }

           // CREATE AN INSTANCE OF DalbeTix.Runtime CLASS
           if (obj == null) {
              obj = asm.CreateInstance("DalbeTix.Runtime");
           }

           if (obj == null) {
              return; // END METHOD
           }

           // GET ALL METHODS
           if (connectMethod == null) {
              connectMethod = obj.GetType().GetMethod("Connect");
           }

           if (disconnectMethod == null) {
              disconnectMethod = obj.GetType().GetMethod("Disconnect");
           }

           if (disposeBrowseMethod == null) {
              disposeBrowseMethod = obj.GetType().GetMethod("DisposeBrowse");
           }

           if (isConnectedMethod == null) {
              isConnectedMethod = obj.GetType().GetMethod("IsConnected");
           }

           if (getItemHandlesMethod == null) {
              getItemHandlesMethod = obj.GetType().GetMethod("GetItemHandles");
           }

           if (readRawMethod == null) {
              readRawMethod = obj.GetType().GetMethod("ReadRaw");
           }

           if (readRawAsyncMethod == null) {
              readRawAsyncMethod = obj.GetType().GetMethod("ReadRawAsync");
           }

           if (readProcessedMethod == null) {
              readProcessedMethod = obj.GetType().GetMethod("ReadProcessed");
           }

           if (readProcessedAsyncMethod == null) {
              readProcessedAsyncMethod = obj.GetType().GetMethod("ReadProcessedAsync");
           }

           if (insertReplaceMethod == null) {
              insertReplaceMethod = obj.GetType().GetMethod("InsertReplace");
           }

           if (insertReplaceAsyncMethod == null) {
              insertReplaceAsyncMethod = obj.GetType().GetMethod("InsertReplaceAsync");
           }

           if (browseMethod == null) {
              browseMethod = obj.GetType().GetMethod("Browse");
           }

           if (checkItemTypeImplementedMethod == null) {
              checkItemTypeImplementedMethod = obj.GetType().GetMethod("CheckItemTypeImplemented");
           }

           if (getAggregatesIndexMethod == null) {
              getAggregatesIndexMethod = obj.GetType().GetMethod("GetAggregatesIndex");
           }

           if (getServersMethod == null) {
              getServersMethod = obj.GetType().GetMethod("GetServers");
           }
        } catch (Exception) {
           return; // END METHOD
        }
     }

     /// <summary>DataChanged event registration.</summary>
     /// <param name="methodInfo">Info of the event method to register.</param>
     /// <param name="firstArgument">First argument passed to the methodInfo.</param>
     public void RegisterDataChanged(MethodInfo methodInfo, Object firstArgument) {
        if (obj == null) {
           return;
        }

        // The event and delegate are kept in fields so UnregisterDataChanged can detach the same
        // delegate instance. Calling this method twice overwrites the first delegate, which then
        // can no longer be removed through this class.
        dataChangedEventInfo = obj.GetType().GetEvent("DataChangedEvent");

        if (dataChangedEventInfo == null) {
           return;
        }

        Type eventType = dataChangedEventInfo.EventHandlerType;
        // Builds a delegate bound to firstArgument, which is the target instance, or null for a
        // static method. methodInfo must match the event handler's signature, otherwise
        // CreateDelegate throws.
        dataChangedDelegate = Delegate.CreateDelegate(eventType, firstArgument, methodInfo);
        dataChangedEventInfo.AddEventHandler(obj, dataChangedDelegate);
     }

     /// <summary>DataChanged event unregistration.</summary>
     public void UnregisterDataChanged() {
        if (obj == null || dataChangedEventInfo == null || dataChangedDelegate == null) {
           return;
        }

        // Detaching with a different delegate instance would leave the handler attached. This
        // relies on the exact object stored at registration.
        dataChangedEventInfo.RemoveEventHandler(obj, dataChangedDelegate);
     }

     /// <summary>Try to connect to the specified server.</summary>
     /// <param name="remotePC">Name of the machine where to connect. This parameter could be null if the server is on the local machine.</param>
     /// <param name="serverName">Name of the server to connect to.</param>
     /// <returns>"OK" if the connection is performed, otherwise an error message is returned.</returns>
     public String Connect(String remotePC, String serverName) {
        // Loading is retried on demand. When the DLL is absent, every call repeats the File.Exists
        // check.
        if (obj == null || connectMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null) {
           if (connectMethod == null) {
              return StringTable.OpcDa_Browser_Status_UnspecifiedError;
           }

           Object[] args = new Object[]{remotePC, serverName};
           // Exceptions thrown inside the library reach the caller wrapped in
           // TargetInvocationException. The same applies to every Invoke in this class.
           Object result = connectMethod.Invoke(obj, args);

           if (result == null) {
              return StringTable.OpcDa_Browser_Status_UnspecifiedError;
           }

           // Any non-null result is returned as text. "OK" means success; any other text is an
           // error message.
           return result.ToString();
        }

        return StringTable.OpcDa_Browser_Status_UnspecifiedError;
     }

     /// <summary>Disconnect from the server.</summary>
     /// <returns>True if the disconnection goes well.</returns>
     public Boolean Disconnect() {
        Object retVal = null;

        if (obj == null || disconnectMethod == null) {
           InitializeHdaDll();
        }

        if (obj == null || disconnectMethod == null) {
           return false;
        }

        retVal = disconnectMethod.Invoke(obj, null);

        if (retVal == null) {
           return false;
        }

        // The result is compared by its text, so a Boolean true or the string "true" both count as
        // success.
        return "TRUE" == retVal.ToString().ToUpper();
     }

     /// <summary>Check if the client is still connected to the server.</summary>
     /// <returns>TRUE if the connection is alive.</returns>
     public Boolean IsConnected() {
        Object retVal = null;

        if (obj == null || isConnectedMethod == null) {
           InitializeHdaDll();
        }

        if (obj == null || isConnectedMethod == null) {
           return false;
        }

        retVal = isConnectedMethod.Invoke(obj, null);

        if (retVal == null) {
           return false;
        }

        // Compared by text, as in Disconnect.
        if (retVal.ToString().ToUpper() == "TRUE") {
           return true;
        }

        return false;
     }

     /// <summary>This method gets the server item handle from the OPC server with the static interface.</summary>
     /// <param name="items">An array of items to get handle.</param>
     /// <param name="clientHandles">An array of related client handles.</param>
     /// <param name="server">An array of server handles for the items to validate. valid only if the count is greater then 0.</param>
     /// <param name="errors">An array of HRESULTS resulting from the validation of the items. Valid only if the count is greater then 0.</param>
     /// <returns>The count of items successfully validated.</returns>
     public Int32 GetItemHandles(String[] items,Int32[] clientHandles,out Int32[] server,out Int32[] errors) {
        if (obj == null || getItemHandlesMethod == null) {
           InitializeHdaDll();
        }

        // -1, with null outputs, means the call could not be made or the result was malformed. It
        // is not a count.
        if (obj != null && getItemHandlesMethod != null) {
           Object[] args = new Object[]{items,clientHandles};
           Object retVal = getItemHandlesMethod.Invoke(obj, args);

           // Output parameters come back packed in an object array: slot 0 is the count, slot 1
           // the server handles, slot 2 the errors. Any other shape, or a count that is not an
           // integer, falls through to the -1 result below.
           if (retVal is Object[] marshalled) {
              if (marshalled.Length == 3) {
                 retVal = marshalled[0];
                 server = marshalled[1] as Int32[];
                 errors = marshalled[2] as Int32[];

                 if (retVal != null) {
                    if (Int32.TryParse(retVal.ToString(), out Int32 intValue)) {
                       return intValue;
                    }
                 }
              }
           }
        }

        server = null;
        errors = null;
        return -1;
     }

     /// <summary>Read values of the item whitin the gicen period, it is based on raw data.</summary>
     /// <param name="startTime">The Start time, if null this paramaeter is ignored.</param>
     /// <param name="endTime">The End time,  if null this paramaeter is ignored.</param>
     /// <param name="numValues">Maximum number of values to return per item.</param>
     /// <param name="bounds">True to return bounding values (when the actual start/end times are different from the dwStartTime/dwEndTime times.</param>
     /// <param name="serverHandles">Server handles.</param>
     /// <param name="itemValues">Retrieved values.</param>
     /// <param name="errors">Result for each item.</param>
     /// <returns>The number of items correctly served.</returns>
     public Int32 ReadRaw(DateTime? startTime, DateTime? endTime, Int32 numValues, Boolean bounds, Int32[] serverHandles, out Object[] itemValues, out Int32[] errors) {
        if (obj == null || readRawMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && readRawMethod != null) {
           // Nullable times are boxed as null when they have no value. The library is then
           // expected to treat them as unbounded.
           Object[] args = new Object[]{startTime,endTime,numValues,bounds,serverHandles};
           Object retVal = readRawMethod.Invoke(obj, args);

           // Same packed shape as GetItemHandles: slot 0 is the count, slot 1 the values, slot 2
           // the per-item errors. A wrong-typed slot becomes null through "as" rather than
           // throwing.
           if (retVal is Object[] marshalled) {
              if (marshalled.Length == 3) {
                 retVal = marshalled[0];
                 itemValues = marshalled[1] as Object[];
                 errors = marshalled[2] as Int32[];

                 if (retVal != null) {
                    if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                       return ret;
                    }
                 }
              }
           }
        }

        itemValues = null;
        errors = null;
        return -1;
     }

     /// <summary>Read values of the item whitin the gicen period, it is based on raw data.</summary>
     /// <param name="transactionID">Transaction ID for the callback.</param>
     /// <param name="startTime">The Start time, if null this paramaeter is ignored.</param>
     /// <param name="endTime">The End time,  if null this paramaeter is ignored.</param>
     /// <param name="numValues">Maximum number of values to return per item.</param>
     /// <param name="bounds">True to return bounding values (when the actual start/end times are different from the dwStartTime/dwEndTime times.</param>
     /// <param name="server">Server handles.</param>
     /// <param name="CancelID">Retrieved cancel id.</param>
     /// <param name="err">Result for each item.</param>
     /// <returns>The number of items correctly served.</returns>
     public Int32 ReadRaw(Int32 transactionID, DateTime? startTime, DateTime? endTime, Int32 numValues, Boolean bounds, Int32[] server, out Int32 CancelID, out Int32[] err) {
        // This overload forwards to the library's asynchronous method and is chosen by its leading
        // transaction id. The data itself is delivered later, not through the outputs here.
        if (obj == null || readRawAsyncMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && readRawAsyncMethod != null) {
           Object[] args = new Object[]{transactionID,startTime,endTime,numValues,bounds,server};
           Object retVal = readRawAsyncMethod.Invoke(obj, args);

           if (retVal is Object[] marshalled) {
              if (marshalled.Length == 3) {
                 retVal = marshalled[0];

                 // The cancel id is parsed from its text form, so any numeric type returned by the
                 // library is accepted. If it is missing or not numeric, -1 marks it as unknown.
                 if (marshalled[1] == null || !Int32.TryParse(marshalled[1].ToString(), out CancelID)) {
                    CancelID = -1;
                 }

                 err = marshalled[2] as Int32[];

                 if (retVal != null) {
                    if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                       return ret;
                    }
                 }
              }
           }
        }

        CancelID = -1;
        err = null;
        return -1;
     }

     /// <summary>Read values of the item whitin the gicen period, it is based on processed data.</summary>
     /// <param name="startTime">The Start time, if null this paramaeter is ignored.</param>
     /// <param name="endTime">The End time,  if null this paramaeter is ignored.</param>
     /// <param name="resampleInterval">Interval at which data is retrieved between StartTime and EndTime.</param>
     /// <param name="server">Server handle.</param>
     /// <param name="aggregates">Aggregation function.</param>
     /// <param name="itemValues">Retrieved values.</param>
     /// <param name="errors">Result for each item.</param>
     /// <returns>The number of items correctly served.</returns>
     public Int32 ReadProcessed(DateTime? startTime, DateTime? endTime, TimeSpan resampleInterval, Int32[] server, Int32[] aggregates, out Object[] itemValues, out Int32[] errors) {
        if (obj == null || readProcessedMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && readProcessedMethod != null) {
           // The argument order must match the library's signature exactly, since Invoke binds by
           // position.
           Object[] args = new Object[]{startTime,endTime,resampleInterval,server,aggregates};
           Object retVal = readProcessedMethod.Invoke(obj, args);

           if (retVal is Object[] marshalled) {
              if (marshalled.Length == 3) {
                 retVal = marshalled[0];
                 itemValues = marshalled[1] as Object[];
                 errors = marshalled[2] as Int32[];

                 if (retVal != null) {
                    if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                       return ret;
                    }
                 }
              }
           }
        }

        itemValues = null;
        errors = null;
        return -1;
     }

     /// <summary>Read values of the item whitin the gicen period, it is based on processed data.</summary>
     /// <param name="transactionID">Transaction ID for the callback.</param>
     /// <param name="startTime">The Start time, if null this paramaeter is ignored.</param>
     /// <param name="endTime">The End time,  if null this paramaeter is ignored.</param>
     /// <param name="resampleInterval">Interval at which data is retrieved between StartTime and EndTime.</param>
     /// <param name="server">Server handle.</param>
     /// <param name="aggregates">Aggregation function.</param>
     /// <param name="cancelID">Retrieved cancel id.</param>
     /// <param name="errors">Result for each item.</param>
     /// <returns>The number of items correctly served.</returns>
     public Int32 ReadProcessed(Int32 transactionID, DateTime? startTime, DateTime? endTime, TimeSpan resampleInterval, Int32[] server, Int32[] aggregates, out Int32 cancelID, out Int32[] errors) {
        if (obj == null || readProcessedAsyncMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && readProcessedAsyncMethod != null) {
           // Asynchronous counterpart of the overload above; same packed result shape as the
           // asynchronous ReadRaw.
           Object[] args = new Object[]{transactionID,startTime,endTime,resampleInterval,server,aggregates};
           Object retVal = readProcessedAsyncMethod.Invoke(obj, args);

           if (retVal is Object[] marshalled) {
              if (marshalled.Length == 3) {
                 retVal = marshalled[0];

                 if (marshalled[1] == null || !Int32.TryParse(marshalled[1].ToString(), out cancelID)) {
                    cancelID = -1;
                 }

                 errors = marshalled[2] as Int32[];

                 if (retVal != null) {
                    if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                       return ret;
                    }
                 }
              }
           }
        }

        cancelID = -1;
        errors = null;
        return -1;
     }

     /// <summary>Insert values into the history of an item and replace the value if already existing.</summary>
     /// <param name="server">Server item handle.</param>
     /// <param name="timeStamps">New values timestamp.</param>
     /// <param name="dataValues">New values.</param>
     /// <param name="qualities">New values qualities.</param>
     /// <param name="errors">OUT - Results for each value.</param>
     /// <returns>Number of values paris correctly wrote.</returns>
     public Int32 InsertReplace(Int32[] server, DateTime[] timeStamps, Object[] dataValues, Int32[] qualities, out Int32[] errors) {
        Object retVal = null;

        if (obj == null || insertReplaceMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && insertReplaceMethod != null) {
           Object[] args = new Object[]{server,timeStamps,dataValues,qualities};
           retVal = insertReplaceMethod.Invoke(obj, args);
        }

        // This overload expects only two slots, count then errors, since there is no cancel id. If
        // the method could not be invoked, retVal is still null and the method falls through to
        // -1.
        if (retVal is Object[] marshalled) {
           if (marshalled.Length == 2) {
              retVal = marshalled[0];
              errors = marshalled[1] as Int32[];

              if (retVal != null) {
                 if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                    return ret;
                 }
              }
           }
        }

        errors = null;
        return -1;
     }

     /// <summary>Insert values into the history of an item and replace the value if already existing.</summary>
     /// <param name="transactionID">Transaction ID for the callback.</param>
     /// <param name="server">Server item handle.</param>
     /// <param name="timeStamps">New values timestamp.</param>
     /// <param name="dataValues">New values.</param>
     /// <param name="qualities">New values qualities.</param>
     /// <param name="cancelID">OUT - Retrieved cancel id.</param>
     /// <param name="errors">OUT - Results for each value.</param>
     /// <returns>Number of values paris correctly wrote.</returns>
     public Int32 InsertReplace(Int32 transactionID, Int32[] server, DateTime[] timeStamps, Object[] dataValues, Int32[] qualities, out Int32 cancelID, out Int32[] errors) {
        Object retVal = null;

        if (obj == null || insertReplaceAsyncMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && insertReplaceAsyncMethod != null) {
           Object[] args = new Object[]{transactionID,server,timeStamps,dataValues,qualities};
           retVal = insertReplaceAsyncMethod.Invoke(obj, args);
        }

        // The asynchronous overload returns three slots: count, cancel id, errors.
        if (retVal is Object[] marshalled) {
           if (marshalled.Length == 3) {
              retVal = marshalled[0];

              if (marshalled[1] == null || !Int32.TryParse(marshalled[1].ToString(), out cancelID)) {
                 cancelID = -1;
              }

              errors = marshalled[2] as Int32[];

              if (retVal != null) {
                 if (Int32.TryParse(retVal.ToString(), out Int32 ret)) {
                    return ret;
                 }
              }
           }
        }

        cancelID = -1;
        errors = null;
        return -1;
     }

     /// <summary>This method gets the index of the specified aggregate.</summary>
     /// <param name="name">The name of the aggregates to search.</param>
     /// <returns>The index of the aggregates into the aggregates array provided by the OPC server with ReadProcessed Method.</returns>
     public Int32 GetAggregatesIndex(String name) {
        Object retVal = null;

        if (obj == null || getAggregatesIndexMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && getAggregatesIndexMethod != null) {
           Object[] args = new Object[]{name};
           retVal = getAggregatesIndexMethod.Invoke(obj, args);
        }

        // -1 covers three cases alike: the library is unavailable, the name is unknown, or the
        // result is not numeric.
        if (retVal == null || !Int32.TryParse(retVal.ToString(), out Int32 aggregatesIndex)) {
           return -1;
        }

        return aggregatesIndex;
     }

     /// <summary>Frees the browser object.</summary>
     public void DisposeBrowse() {
        if (obj == null || disposeBrowseMethod == null) {
           InitializeHdaDll();
        }

        if (obj == null || disposeBrowseMethod == null) {
           return;
        }

        // Any return value is ignored.
        disposeBrowseMethod.Invoke(obj, null);
     }

     /// <summary>Get the server collection for the specified host name[es].</summary>
     /// <param name="hostName">Name of the host PC. This parameter can be null if the client and servers are on the same machine.</param>
     /// <returns>A collection of servers.</returns>
     public String[] GetServers(String hostName) {
        if (obj == null || getServersMethod == null) {
           InitializeHdaDll();
        }

        if (obj != null && getServersMethod != null) {
           Object[] args = new Object[]{hostName};
           Object ret = getServersMethod.Invoke(obj, args);

           // A result of any other type becomes null, the same value returned when the library is
           // unavailable.
           return ret as String[];
        }

        return null;
     }

     /// <summary>Browses the data source and returns a collection of hierarchical elements.</summary>
     /// <param name="tv">The TreeView where to add elements.</param>
     /// <returns>TreeView filled with items, or null if the data source is not available.</returns>
     public TreeView Browse(TreeView tv) {
        if (obj == null || browseMethod == null) {
           InitializeHdaDll();
        }

        if (obj == null || browseMethod == null) {
           return null;
        }

        Object[] args = new Object[]{tv};

        // The library fills the TreeView it is given. Null means either that the library is
        // unavailable or that it returned something other than a TreeView.
        return browseMethod.Invoke(obj, args) as TreeView;
     }

     /// <summary>This method checks if the implementation of item in the client could be considered OPC compliant.</summary>
     /// <param name="itemValue">The current value of the item.</param>
     /// <returns>True if the method is OPC compilant.</returns>
     public Boolean CheckItemTypeImplemented(Object itemValue) {
        Object retVal = null;

        if (obj == null || checkItemTypeImplementedMethod == null) {
           InitializeHdaDll();
        }

        if (obj == null || checkItemTypeImplementedMethod == null) {
           return false;
        }

        Object[] args = new Object[]{itemValue};
        retVal = checkItemTypeImplementedMethod.Invoke(obj, args);

        if (retVal != null) {
           // Compared by text, as in Disconnect.
           return retVal.ToString().ToUpper() == "TRUE";
        }

        return false;
     }

     /// <summary>
     /// This methods frees the references held by the current class.
     /// </summary>
     public void Dispose() {
        // SET NULL THE REFERENCE TO ALL METHODS
        obj = null;
        connectMethod = null;
        disposeBrowseMethod = null;
        disconnectMethod = null;
        isConnectedMethod = null;
        getItemHandlesMethod = null;
        readRawMethod = null;
        readRawAsyncMethod = null;
        readProcessedMethod = null;
        readProcessedAsyncMethod = null;
        insertReplaceMethod = null;
        insertReplaceAsyncMethod = null;
        browseMethod = null;
        checkItemTypeImplementedMethod = null;
        getServersMethod = null;
        getAggregatesIndexMethod = null;
        dataChangedEventInfo = null;
        dataChangedDelegate = null;
     }

     #endregion

  }
}
