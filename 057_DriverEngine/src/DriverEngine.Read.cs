/*
 * Runs the read cycle of the driver engine for a document. Read checks whether the document may
 * read now, using the running flag, the stop filter, the blocked driver keys and, for refresh-time
 * reads, the initialized keys. It then starts a background thread that runs ReadThread. ReadThread
 * takes a per-document lock without waiting, then locks the driver's DLL wrapper and calls
 * ReadDriver, logging any exception as critical. RefreshConnection and FinalizeAutoRead call
 * driver methods found by reflection on the runtime instance and store each found MethodInfo on
 * the DriverExternDll, so it is not looked up again.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using Editors;

using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Chama o FinalizeAutoRead do driver com a configuração e os itens lidos do documento
        /// </summary>
        private object FinalizeAutoRead(DriverDocument doc, DriverExternDll dll)
        {
            // Null is returned when dll is null, when the driver has no FinalizeAutoRead method,
            // or when the document has no entry in DriverItemsDic; in those cases the driver is
            // not called.
            object results = null;
            object[] args = null;

            if (dll == null)
            {
                return results;
            }

            MethodInfo mk = dll.FinalizeAutoRead;
            if (mk == null)
            {
                // antes de qualquer coisa verifica se a dll não foi ajustada em algum momento
                mk = dll.RuntimeInstance.GetType().GetMethod("FinalizeAutoRead");
                dll.FinalizeAutoRead = mk;
            }

            if (mk != null)
            {
                // recupera o argumento de interesse, pela qual estava antes incializada!
                List<object> DriverItemsDocItems;
                if (dll.DriverItemsDic.TryGetValue(doc, out DriverItemsDocItems))
                {
                    // recupera os tipos anotados de retorno
                    Type mType = mk.GetParameters()[1].ParameterType;

                    // recupera o tipo interno que poderia ser um IList<>!!!
                    object listEntity = Activator.CreateInstance(mType);

                    // caso não seja uma lista, cria uma lista do tipo anotado
                    if (!(listEntity is IList))
                    {
                        // Example: a second parameter of type List<Item> gives an IList instance
                        // that is used as is, while any other type T is replaced by a new List<T>.
                        listEntity = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(mType));
                    }

                    foreach (var ac in DriverItemsDocItems)
                    {
                        ((IList)listEntity).Add(ac);
                    }

                    // The first argument is the driver configuration stored under the document
                    // name, and the second is the list filled above; the driver's return value is
                    // passed back unchanged.
                    args = new object[] { dll.ConfigurationInstance[doc.Name], listEntity };

                    results = mk.Invoke(dll.RuntimeInstance, args);
                }
            }

            return results;
        }

        /// <summary>
        /// Verifica se o driver do documento continua conectado e, caso contrário, reconecta
        /// </summary>
        private void RefreshConnection(object d)
        {
            // The parameter is untyped; anything that is not a DriverDocument ends the call
            // without effect.
            DriverDocument doc = d as DriverDocument;
            if (doc == null)
            {
                return;
            }

            if (externDlls == null)
            {
                return;
            }

            // A missing driver key, an unloaded runtime instance or missing item dictionary all
            // end the call silently, with no reconnect.
            string dName = doc.GetDriverKey();

            //verifica se exite driver 
            if (!externDlls.ContainsKey(dName))
            {
                return;
            }

            DriverExternDll dll = externDlls[dName];
            //verifica se container do driver foi carregada 
            if (dll.RuntimeInstance == null || dll.DriverItemsDic == null)
            {
                return;
            }

            // If the driver has no IsConnected method, the cached value stays null, so the
            // reflection lookup is repeated on every call.
            if (dll.IsConnected == null)
            {
                // antes de qualquer coisa verifica se a dll não foi ajustada em algum momento
                var m = dll.RuntimeInstance.GetType().GetMethod("IsConnected");
                dll.IsConnected = m;
            }

            if (dll.IsConnected != null)
            {
                var statusInvoke = dll.IsConnected.Invoke(dll.RuntimeInstance, null);

                // The result is compared as upper-cased text, so a bool false or the string
                // "false" triggers a reconnect; null or any other value leaves the connection as
                // it is.
                if (statusInvoke != null && statusInvoke.ToString().ToUpper() == "FALSE")
                {
                    ConnectDriver(doc, false, false);
                }
            }
        }

        /// <summary>
        /// Returns true when the document may start a read. It returns false while filtering is
        /// enabled, for a null document, or when the document's driver key is in driverKeys. When
        /// driverKeys is null, every document may read.
        /// </summary>
        private bool BlockThreads(DriverDocument d)
        {
            // While the engine is stopping no document may read.
            if (this.filteringEnabled)
                return false;

            if (d == null)
            {
                return false;
            }

            if (this.driverKeys == null)
            {
                return true;
            }

            string driverKey = d.GetDriverKey();

            bool lockTaken = false;
            try
            {
                // Contains is evaluated while holding the monitor of driverKeys, and the finally
                // block releases it only if it was actually acquired.
                Monitor.Enter(this.driverKeys, ref lockTaken);

                if (this.driverKeys.Contains(driverKey))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this.driverKeys);
                }
            }
        }

        private void Read(DriverDocument doc, bool isRefreshTime, bool isSubscribe)
        {
            if (!base.IsRunning) return;

            // Subscription reads skip both the block check and the initialized-key check; only the
            // running check applies to them.
            if (!isSubscribe)
            {
                if (!BlockThreads(doc)) return;

                if (isRefreshTime)
                {
                    // On refresh-time reads, drivers whose key is already in InitializedDriverKeys
                    // are skipped.
                    if (InitializedDriverKeys != null)
                        if (InitializedDriverKeys.Contains(doc.GetDriverKey()))
                            return;
                }
            }

            // Each accepted read gets its own new thread. It is a background thread, so it does
            // not keep the process alive. STA is requested only on Windows because
            // SetApartmentState is not supported on other platforms.
            Thread a = new Thread(() =>
            {
                ReadThread(doc);
            });

            a.Name = this.EngineName;
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                a.SetApartmentState(ApartmentState.STA);
            }
            a.IsBackground = true;
            a.Start();
        }

        public void ReadThread(DriverEditor.DriverDocument doc)
        {
            ITag tag = null;
             
            ITypeString tagTypeString = null;

            string token = string.Empty;
            
            try
            {
                if (doc == null) { return; }

                object lockEng = ToObjectKey(doc);
                if (lockEng == null) { return; }

                // TryEnter does not wait: if an earlier read of the same document still holds its
                // lock, this read is dropped and only a warning is logged.
                if (Monitor.TryEnter(lockEng))
                {
                    try
                    {
                        string driverKey = doc.GetDriverKey();

                        DriverExternDll dll;

                        // A document whose driver key has no loaded DLL is not read and produces
                        // no log entry.
                        if (externDlls.ContainsKey(driverKey))
                        {
                            dll = externDlls[driverKey];

                            // The DLL wrapper is locked as well, so documents that share a driver
                            // key read one at a time even when their document locks differ.
                            lock (dll)
                            {
                                ReadDriver(doc);
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(lockEng);
                    }
                }
                else
                {
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.DriverEngine,
                        $"{doc.Name} - Doc reading aborted. Last read attempt try is still running.");
                }
            }

            catch(Exception ex)
            {

                string lastToken = string.Empty;
                string msg = string.Empty;

                // The log message joins the document type, its partial path with tabs turned into
                // slashes, a tag name part and the exception message, separated by " - ".
                token = Paths.GetParcialPath(doc.FullName);
                if (!string.IsNullOrEmpty(token))
                {
                    token = token.Replace("\t", "/");
                }

                if (tagTypeString != null)
                {
                    tag = tagTypeString as ITag;
                    if (tag != null && tag.Name.ValueString.Contains("/"))
                    {
                        lastToken = tag.Name.ValueString.Split('/')[1];
                    }
                    else
                    {
                        lastToken = tagTypeString.AtomicName;
                    }
                }

                msg = doc.Type.ToString() + " - " + token + " - " + lastToken + " - " + ex.Message;

                RuntimeLogger.Log(MessageSeverity.Critical, RuntimeSource.DriverEngine, msg, ex);
            }
        }
    }
}
