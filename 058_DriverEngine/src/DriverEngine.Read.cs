/*
 * Reads driver documents through externally loaded driver runtimes. Read decides whether a read
 * may start and runs a ReadContext loop on a new background thread. ReadThread runs one read under
 * two locks and logs any failure. ApplyConnectionState and FinalizeAutoRead call the driver
 * runtime's IsConnected and FinalizeAutoRead methods by reflection, caching each MethodInfo on the
 * DriverExternDll after the first lookup. ConnectedDriverKeys and QueuedDriverKeys are shared key
 * lists that suppress repeat reads of the same driver.
 */
using ConfigSuite;
using DriverEditor;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// Returns whatever the runtime's FinalizeAutoRead returns. It returns null when there is
        /// no dll, no such method, or no item list registered for this document.
        /// </summary>
        private object FinalizeAutoRead(DriverDocument doc, DriverExternDll dll)
        {
            object result = null;
            MethodInfo method;
            if (dll != null)
            {
                method = dll.FinalizeAutoRead;
                if (method == null)
                {
                    // Looked up by name only, so the first public method named FinalizeAutoRead is
                    // taken; the result is stored on the dll so later calls skip reflection.
                    method = dll.RuntimeInstance.GetType().GetMethod("FinalizeAutoRead");
                    dll.FinalizeAutoRead = method;
                }
                if (method != null)
                {
                    List<object> itensDriver;

                    if (dll.DriverItemsDic.TryGetValue(doc, out itensDriver))
                    {
                        // The list passed to the driver is built from the declared type of the
                        // method's second parameter. It falls back to a List<> of that type when
                        // the created instance is not an IList.
                        Type itemsType = method.GetParameters()[1].ParameterType;
                        object ilst = Activator.CreateInstance(itemsType);
                        if (!(ilst is IList))
                        {
                            ilst = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemsType));
                        }

                        foreach (object o in itensDriver)
                        {
                            ((IList)ilst).Add(o);
                        }

                        // Arguments are the driver's configuration entry keyed by document name,
                        // then the filled item list.
                        object[] parms = { dll.ConfigurationInstance[doc.Name], ilst };
                        result = method.Invoke(dll.RuntimeInstance, parms);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Takes object so it can be handed to callbacks that pass a single untyped state; anything
        /// that is not a DriverDocument is ignored.
        /// </summary>
        private void ApplyConnectionState(object d)
        {
            DriverDocument doc = d as DriverDocument;
            if (doc != null)
            {
                if (externDlls != null)
                {
                    string driverName = doc.GetDriverKey();
                    if (externDlls.ContainsKey(driverName))
                    {
                        DriverExternDll dll = externDlls[driverName];
                        if (dll.RuntimeInstance != null)
                        {
                            if (dll.DriverItemsDic != null)
                            {
                                MethodInfo method = dll.IsConnected;
                                if (method == null)
                                {
                                    method = dll.RuntimeInstance.GetType().GetMethod("IsConnected");
                                    if (method != null)
                                    {
                                        dll.IsConnected = method;
                                    }
                                }
                                if (method != null)
                                {
                                    object result = method.Invoke(dll.RuntimeInstance, null);
                                    if (result != null)
                                    {
                                        // The result is compared as text, so a bool false and a
                                        // string "false" both trigger a reconnect; null or any
                                        // other value leaves the driver alone.
                                        if (result.ToString().ToUpper() == "FALSE")
                                        {
                                            ConnectDriver(doc, false, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when the engine is not stopping, the document is non-null, and its
        /// driver key is absent from ConnectedDriverKeys (or that list is null). Read uses false to
        /// skip a new read.
        /// </summary>
        private bool IsDriverTracked(DriverDocument d)
        {
            if (isStopping)
            {
                return false;
            }
            if (d != null)
            {
                if (ConnectedDriverKeys == null)
                {
                    return true;
                }
                string us = d.GetDriverKey();
                List<string> keys = ConnectedDriverKeys;
                bool hs = false;
                try
                {
                    // The list is locked so the membership test does not race with threads that
                    // add or remove keys.
                    Monitor.Enter(keys, ref hs);
                    if (ConnectedDriverKeys.Contains(us))
                    {
                        return false;
                    }
                }
                finally
                {
                    if (hs)
                        Monitor.Exit(keys);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Subscribe reads skip both gating checks; other reads stop early if IsDriverTracked is
        /// false, and refresh-timed reads also stop when the driver key is already queued. Nothing
        /// happens while the engine is not running.
        /// </summary>
        private void Read(DriverDocument doc, bool isRefreshTime, bool isSubscribe)
        {
            Thread thread;
            ReadContext ol = new ReadContext();
            ol.Engine = this;
            ol.Document = doc;
            if (IsRunning)
            {
                if (!isSubscribe)
                {
                    if (!(IsDriverTracked(ol.Document)))
                    {
                        return;
                    }
                    if (isRefreshTime)
                    {
                        if (QueuedDriverKeys != null)
                        {
                            if (QueuedDriverKeys.Contains(ol.Document.GetDriverKey()))
                            {
                                return;
                            }
                        }
                    }
                }
                thread = new Thread(ol.ReadLoop);
                thread.Name = EngineName;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Apartment state is set only on Windows, because setting it elsewhere throws
                    // PlatformNotSupportedException.
                    thread.SetApartmentState(ApartmentState.STA);
                }
                // A background thread does not keep the process alive at shutdown.
                thread.IsBackground = true;
                thread.Start();
            }
        }
        /// <summary>
        /// Runs one read of the document without blocking on an earlier read of the same document.
        /// Exceptions are logged rather than thrown.
        /// </summary>
        public void ReadThread(DriverDocument doc)
        {
            object ep = null;
            try
            {
                if (doc != null)
                {
                    ep = AsObject(doc);
                }
                if (ep != null)
                {
                    // TryEnter returns at once if a previous read still holds the document's lock
                    // object, so overlapping reads are dropped with a warning instead of piling
                    // up.
                    if (Monitor.TryEnter(ep))
                    {
                        try
                        {
                            string nhs = doc.GetDriverKey();
                            if (externDlls.ContainsKey(nhs))
                            {
                                DriverExternDll md = externDlls[nhs];
                                bool taken = false;
                                try
                                {
                                    // The dll object is locked with a blocking Enter, so reads of
                                    // different documents that share one driver runtime run one at
                                    // a time.
                                    Monitor.Enter(md, ref taken);
                                    ReadDriver(doc);
                                }
                                finally
                                {
                                    if (taken)
                                        Monitor.Exit(md);
                                }
                            }
                        }
                        finally
                        {
                            // Exit runs only on the path where TryEnter succeeded, keeping enter
                            // and exit paired.
                            Monitor.Exit(ep);
                        }
                    }
                    else
                    {
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, String.Format("{0} - Doc reading aborted. Last read attempt try is still running.", doc.Name));
                    }
                }
            }
            catch (Exception ex)
            {
                string ap = "";
                ITypeString typeString = doc as ITypeString;
                ITag t = typeString as ITag;
                {
                    string fil;
                    {
                        // The message uses the partial path with backslashes turned to forward
                        // slashes.
                        fil = Paths.GetParcialPath(doc.FullName);
                    }
                    if (!(String.IsNullOrEmpty(fil)))
                    {
                        fil = fil.Replace("\\", "/");
                    }
                    string atomicName = "";
                    // For a tag name such as "Group/Item/Sub", Split('/')[1] yields "Item", the
                    // second segment, not the last.
                    if (t != null && t.Name.ValueString.Contains("/"))
                    {
                        atomicName = t.Name.ValueString.Split('/')[1];
                    }
                    else if (typeString != null)
                    {
                        atomicName = typeString.AtomicName;
                    }
                    // Produces "Type - path - atomicName - message", with empty parts left blank
                    // when no tag or type string is available.
                    ap = doc.Type + " - " + fil + " - " + atomicName + " - " + ex.Message;
                }
                {
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Driver, ap, ex);
                }
            }
        }
    }
}
