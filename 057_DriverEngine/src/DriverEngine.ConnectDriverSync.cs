/*
 * Connects an external driver library for a driver document by calling its methods through
 * reflection, then runs the steps that follow a connect. ConnectDriverSync marks the driver key as
 * in progress in driverKeys and clears the shared write-tracking maps. It looks up and caches
 * IsConnected, Connect and ReadWrite on the DLL entry, starts a refresh timer and calls Connect.
 * When Connect returns "0", the status is set and subscribed items are read, auto-read is set up
 * and values are pushed to the driver. The key is removed again in finally.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using static ConfigSuite.Internationalization.StringTable;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Returns early when the driver already reports a connection. Otherwise it calls Connect
        /// and runs the connect steps.
        /// </summary>
        public void ConnectDriverSync(DriverDocument doc, Boolean tryReconnect, Boolean isAutoReadEnabledChanged)
        {
            if (doc == null)
                return;

            String key = doc.GetDriverKey();

            // driverKeys works as an in-progress set: a second caller with the same key returns
            // here without connecting.
            if (driverKeys != null)
            {
                lock (driverKeys)
                {
                    if (driverKeys.Contains(key))
                        return;
                    driverKeys.Add(key);
                }
            }

            // Both maps are cleared as a whole, so entries for every driver are dropped, not just
            // this key.
            lock (lastUpdatedByOwner)
            {
                lastUpdatedByOwner.Clear();
            }

            lock (lastWriteTimes)
            {
                lastWriteTimes.Clear();
            }

            try
            {
                MethodInfo connectMethod = null;
                MethodInfo isConnectedMethod = null;
                Object isConnectedValue = null;
                String filename;
                Object monitorKey;

                Object res = null;

                #region code

                // Returns inside the try still reach the finally, which removes the key added
                // above.
                if (externDlls == null)
                    return;
                if (!externDlls.ContainsKey(key))
                    return;
                if (!doc.IsEnable)
                    return;

                DriverExternDll dll = externDlls[key];
                if (dll.RuntimeInstance == null)
                    return;

                // Looked up by name through reflection once, then cached on the DLL entry. If the
                // method is missing, the state check is skipped and the connect goes ahead.
                isConnectedMethod = dll.IsConnected;
                if (isConnectedMethod == null)
                {
                    isConnectedMethod = dll.RuntimeInstance.GetType().GetMethod("IsConnected");
                    dll.IsConnected = isConnectedMethod;
                }

                if (isConnectedMethod != null)
                {
                    isConnectedValue = isConnectedMethod.Invoke(dll.RuntimeInstance, null);
                    // Compares the text of the result in uppercase, so a Boolean true ("True")
                    // counts as connected. The status is set to 0 and no connect is made.
                    if (isConnectedValue != null && isConnectedValue.ToString().ToUpper() == "TRUE")
                    {
                        UpdateDriverStatusTag(key, 0, 0, null);
                        return;
                    }
                }

                connectMethod = dll.ConnectMethod;
                if (connectMethod == null)
                {
                    connectMethod = dll.RuntimeInstance.GetType().GetMethod("Connect");
                    dll.ConnectMethod = connectMethod;
                }

                // When there is no Connect method, no refresh timer is created.
                if (connectMethod == null)
                    return;

                if (!Timers.ContainsKey(key))
                {
                    // Only one timer per key. It first calls RefreshConnection with doc after
                    // 10000 ms, then every 5000 ms.
                    Timers.Add(key, new Timer(RefreshConnection, doc, 10000, 5000));
                }

                monitorKey = key + "connect";
                if (!Monitor.TryEnter(monitorKey))
                    return;
                try
                {
                    try
                    {
                        // Any exception from the driver is swallowed and leaves res null, which
                        // the check below treats as a failure.
                        res = connectMethod.Invoke(dll.RuntimeInstance, new object[] { dll.ConfigurationInstance[doc.Name] });
                    }
                    catch
                    {
                        /* nop */
                    }
                }
                finally
                {
                    Monitor.Exit(monitorKey);
                }

                filename = System.IO.Path.GetFileNameWithoutExtension(key);

                // Only a result whose text is exactly "0" counts as success. For example, -3 sets
                // status -1 and logs the driver's error text.
                if (res == null || res.ToString() != "0")
                {
                    UpdateDriverStatusTag(key, -1, 0, null);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, String.Format(DriverExternDll_Connect_Error, filename, GetDriverErrorText(dll, res)));
                    return;
                }

                RuntimeLogger.Log(LogLevel.MessageSeverity.Information, RuntimeSource.Driver, String.Format(DriverExternDll_Connected, filename));
                UpdateDriverStatusTag(key, 0, 0, null);

                JObject json = JsonHelper.GetJsonDoc(doc.FullName);
                if (JsonHelper.CheckReadWriteGrouped(json))
                {
                    // The ReadWrite method is only looked up and cached here, for grouped
                    // read/write configurations.
                    MethodInfo method = dll.ReadWriteMethod;
                    if (method == null)
                    {
                        method = dll.RuntimeInstance.GetType().GetMethod("ReadWrite");
                        dll.ReadWriteMethod = method;
                    }
                }
                if (JsonHelper.NeedSubscribeItems(json))
                {
                    // This is an exact string match, so "true" in lowercase does not trigger the
                    // read.
                    if (doc.SubscribeItems == "TRUE")
                    {
                        Read(doc, false, true);
                    }
                }

                // Auto-read is not set up here when the call was caused by a change to the
                // auto-read setting.
                if (!isAutoReadEnabledChanged && IsAutoReadEnabled(doc))
                {
                    InvokeInitializeAutoRead(doc, dll);
                }

                if (TryUpdateItemsOnConnect(doc))
                {
                    PushValuesToDriver(doc);
                }

                #endregion
            }
            catch
            {
            }
            finally
            {
                // Runs on success, on early return and on exception, so a later call for the same
                // driver is not blocked.
                if (driverKeys != null)
                {
                    lock (driverKeys)
                    {
                        driverKeys.Remove(key);
                    }
                }
            }
        }



        /// <summary>
        /// Re-reads the driver's JSON and returns whether the items were updated for connect. It
        /// returns false for a null document. A true result makes the caller push values to the
        /// driver.
        /// </summary>
        private Boolean TryUpdateItemsOnConnect(DriverDocument doc)
        {
            Boolean updated = false;

            if (doc == null)
                return false;
            JObject jsonDoc = JsonHelper.GetJsonDoc(doc.FullName);

            updated = JsonHelper.UpdateDriverItemsValuesWhenConnect(jsonDoc);


            return updated;
        }
    }
}
