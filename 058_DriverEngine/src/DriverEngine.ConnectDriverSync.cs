/*
 * Connects one driver document to its loaded plug-in through reflection, then runs the setup that
 * follows a successful connect. ConnectDriverSync keeps one call per driver key at a time through
 * the shared ConnectedDriverKeys set, and clears the shared staged-timestamp and retry
 * collections. It asks the plug-in's IsConnected first, and only if that is not true does it
 * invoke Connect with the document's configuration, treating a result of "0" as success. Flags
 * read from the document's JSON file then decide whether ReadWrite is cached, items are
 * subscribed, auto-read is started and driver values are applied.
 */
using System;
using Kernel;
using ConfigSuite.Internationalization;
using DriverEditor;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        public void ConnectDriverSync(DriverDocument doc, bool tryReconnect, bool isAutoReadEnabledChanged)
        {
            if (doc == null)
            {
                return;
            }

            string driverFullName = doc.GetDriverKey();

            // The key is added here and removed in the outer finally, so a second call for the
            // same driver made while one is running returns at once; when the set is null there is
            // no such guard.
            if (ConnectedDriverKeys != null)
            {
                lock (ConnectedDriverKeys)
                {
                    if (!ConnectedDriverKeys.Contains(driverFullName))
                    {
                        ConnectedDriverKeys.Add(driverFullName);
                    }
                    else
                    {
                        // This return comes before the try, so the finally does not remove the key
                        // that belongs to the call still running.
                        return;//recurring
                    }
                }
            }

            // Both collections are cleared completely, not just for this driver, on every call
            // that gets past the duplicate check, even if the document turns out to be disabled.
            lock (StagedTimestamps)
            {
                StagedTimestamps.Clear();
            }

            lock (lastConnects4TrySub)
            {
                lastConnects4TrySub.Clear();
            }

            try
            {
                // Returning inside the try still runs the finally, which releases the key.
                if (!doc.IsEnable)
                {
                    return;
                }

                // No plug-in TordaLin<DriverType>.dll was loaded for this driver: reported as a
                // failed connect, on the status tag and in the log.
                if (externDlls == null || !externDlls.ContainsKey(driverFullName))
                {
                    UpdateDriverStatus(driverFullName, -1, 0, null);
                    RuntimeLogger.Log(
                        ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                        RuntimeSource.Driver,
                        string.Format(StringTable.DriverExternDll_Connect_Error, Path.GetFileNameWithoutExtension(driverFullName), "TordaLin" + doc.DriverType + ".dll"));
                    return;
                }

                DriverExternDll dll = externDlls[driverFullName];

                if (dll.RuntimeInstance == null)
                {
                    return;
                }

                // The MethodInfo lookups are cached on the DriverExternDll, so the name lookup
                // happens only once; later calls reuse the cached method.
                MethodInfo isconnected = dll.IsConnected;

                if (isconnected == null)
                {
                    isconnected = dll.RuntimeInstance.GetType().GetMethod("IsConnected");
                    dll.IsConnected = isconnected;
                }

                if (isconnected != null)
                {
                    object isConnectedResult = isconnected.Invoke(dll.RuntimeInstance, null);

                    // The result is compared through its upper-cased string, so a bool true
                    // ("True" becomes "TRUE") counts as connected: the status is set to 0 and
                    // Connect is not called.
                    if (isConnectedResult != null && isConnectedResult.ToString().ToUpper() == "TRUE")
                    {
                        UpdateDriverStatus(doc.GetDriverKey(), 0, 0, null);
                        return;
                    }
                }

                MethodInfo connectMethod = dll.ConnectMethod;

                if (connectMethod == null)
                {
                    connectMethod = dll.RuntimeInstance.GetType().GetMethod("Connect");
                    dll.ConnectMethod = connectMethod;
                }

                // A plug-in without a Connect method ends the call silently, with no status update
                // or log entry.
                if (connectMethod == null)
                {
                    return;
                }

                object connectResult = null;

                // A status timer is created once per driver key and is passed the document as
                // state: its first ApplyConnectionState callback comes after 10000 ms, then one
                // every 5000 ms.
                if (!relatedNodesToStatusEvalTimers.ContainsKey(doc.GetDriverKey()))
                {
                    relatedNodesToStatusEvalTimers.Add(doc.GetDriverKey(), new Timer(ApplyConnectionState, doc, 10000, 5000));
                }

                object connectLock = string.Concat(driverFullName, "connect");

                // If the lock cannot be taken at once, the call returns without connecting or
                // changing the status.
                if (!Monitor.TryEnter(connectLock))
                {
                    return;
                }

                try
                {
                    // The configuration entry indexed by the document's Name is the single
                    // argument passed to Connect.
                    object[] parameters = { dll.ConfigurationInstance[doc.Name] };
                    connectResult = connectMethod.Invoke(dll.RuntimeInstance, parameters);
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(connectLock);
                }

                string documentFilenameWithoutExtension = Path.GetFileNameWithoutExtension(doc.GetDriverKey());

                // Only a string form of exactly "0" counts as success: an int 0 passes, while -3
                // or null sets status -1 and logs the text from GetDriverErrorInfo.
                if (connectResult == null || connectResult.ToString() != "0")
                {
                    UpdateDriverStatus(doc.GetDriverKey(), -1, 0, null);

                    RuntimeLogger.Log(
                        ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                        RuntimeSource.Driver,
                        string.Format(StringTable.DriverExternDll_Connect_Error, documentFilenameWithoutExtension, GetDriverErrorInfo(dll, connectResult)));
                    return;
                }

                RuntimeLogger.Log(
                    ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info,
                    RuntimeSource.Driver,
                    string.Format(StringTable.DriverExternDll_Connected, documentFilenameWithoutExtension));
                UpdateDriverStatus(doc.GetDriverKey(), 0, 0, null);

                JObject jsonDoc = JsonHelper.GetJsonDoc(doc.FullName);

                if (JsonHelper.CheckProperty(jsonDoc, "isReadWriteGrouped"))
                {
                    // The ReadWrite method is only resolved and cached here, not invoked.
                    MethodInfo readWriteMethod = dll.ReadWriteMethod;

                    if (readWriteMethod == null)
                    {
                        readWriteMethod = dll.RuntimeInstance.GetType().GetMethod("ReadWrite");
                        dll.ReadWriteMethod = readWriteMethod;
                    }
                }

                // Subscription needs both the JSON setting and the document's SubscribeItems value
                // equal to exactly "TRUE".
                if (JsonHelper.NeedSubscribeItems(jsonDoc) && doc.SubscribeItems == "TRUE")
                {
                    Read(doc, false, true);
                }

                // When the caller reports a change to the auto-read setting, initialization is
                // skipped here.
                if (!isAutoReadEnabledChanged && IsAutoReadEnabled(doc))
                {
                    InvokeInitializeAutoRead(doc, dll);
                }

                if (ShouldUpdateItemsOnConnect(doc))
                {
                    ApplyDriverValues(doc);
                }
            }
            catch (Exception ex)
            {
                // Any other failure in the body is logged with the same connect-error text, and
                // the driver status is not updated.
                RuntimeLogger.Log(
                    ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    RuntimeSource.Driver,
                    string.Format(StringTable.DriverExternDll_Connect_Error, Path.GetFileNameWithoutExtension(driverFullName), ex.Message));
            }
            finally
            {
                if (ConnectedDriverKeys != null)
                {
                    lock (ConnectedDriverKeys)
                    {
                        ConnectedDriverKeys.Remove(driverFullName);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the document's JSON file on every call; a null document gives false.
        /// </summary>
        private bool ShouldUpdateItemsOnConnect(DriverDocument d)
        {
            bool result;
            if (d == null)
            {
                result = false;
            }
            else
            {
                result = JsonHelper.CheckProperty(JsonHelper.GetJsonDoc(d.FullName), "updateDriverItemsValuesWhenConnect");
            }
            return result;
        }
    }
}
