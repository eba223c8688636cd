/*
 * Handles engine events about driver documents by finding the registered instance of the document
 * and branching on the event id. Edits that come from other engines write the changed tag's item
 * to the driver. Enable changes connect or disconnect the driver, start or stop auto-read or the
 * refresh timer, re-subscribe recovered tag events, and may call the driver's Subscribe method
 * through reflection. Read events start a read or a write, chosen by Aux. After a connect,
 * PushValuesToDriver copies current tag values into the driver items, and reflection lookups are
 * cached on the shared extern DLL entry.
 */
using DriverEditor;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using System.Collections.Generic;
using System.Reflection;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        public override void OnEvent(IEvent ev)
        {
            EngineEventTypes eventType = (EngineEventTypes)ev.Id;
            object[] info = ev.Info as object[];
            // The first info element must be a DriverDocument; an empty array or any other type
            // gives null, and the event is ignored.
            DriverDocument driverDocument = info.Length == 0 ? null : info[0] as DriverDocument;
            if (driverDocument == null)
                return;
            // The registered instance replaces the event's copy, so later state changes land on
            // the object the engine keeps by full name.
            if (documentsByName.ContainsKey(((AbstractDocument)driverDocument).FullName))
            {
                driverDocument = documentsByName[((AbstractDocument)driverDocument).FullName];
            }
            bool skipEnableChange = false;
            // An optional third element is parsed as a bool. For example, "True" gives true, and
            // unparseable text leaves it false.
            if (info.Length > 2)
            {
                bool.TryParse(info[2].ToString(), out skipEnableChange);
            }

            switch (eventType)
            {
                case EngineEventTypes.Edit:
                    {
                        if (!driverDocument.IsEnable)
                            return;
                        // Edits raised by this engine are skipped, so values it produced itself
                        // are not written back to the driver.
                        if (ev.From != null && (object)ev.From.Engine == this)
                            return;
                        if (ev is ITagEvent te && te.Tag is ITag tag)
                        {
                            Write(driverDocument, FindKeyForTag(tag, driverDocument));
                        }
                        return;
                    }
                case EngineEventTypes.EnableChange:
                    {
                        // The auto-read flag is read before EnableChanged runs, and the same value
                        // drives both the enable and disable paths.
                        bool autoRead = IsAutoReadEnabled(driverDocument);
                        if (skipEnableChange)
                            return;
                        driverDocument.EnableChanged();
                        // A null partial path becomes an empty string, and tab separators become
                        // slashes before tag subscriptions use the path.
                        string path = (Paths.GetParcialPath(((AbstractDocument)driverDocument).FullName) ?? "").Replace("\t", "/");
                        if (driverDocument.IsEnable)
                        {
                            ConnectDocumentDriver(driverDocument, autoRead);
                            // Auto-read drivers are started through their extern DLL when one is
                            // registered under the driver key; other drivers are polled by a
                            // refresh timer.
                            if (autoRead)
                            {
                                if (externDlls.TryGetValue(driverDocument.GetDriverKey(), out var driverExternDll))
                                {
                                    InvokeInitializeAutoRead(driverDocument, driverExternDll);
                                }
                            }
                            else
                            {
                                UpdateRefreshTimer(driverDocument);
                            }
                            if (driverDocument.IsTagChanged && TypeStringsByDocument != null
                                && TypeStringsByDocument.TryGetValue(driverDocument, out var recovers))
                            {
                                foreach (var recover in recovers)
                                {
                                    SubscribeTagEvents(driverDocument, recover, path, true);
                                }
                            }
                            // Current tag values go to the driver only when
                            // TryUpdateItemsOnConnect returns true.
                            if (TryUpdateItemsOnConnect(driverDocument))
                            {
                                PushValuesToDriver(driverDocument);
                            }
                        }
                        else
                        {
                            var driverKey = driverDocument.GetDriverKey();
                            // When RegisterDocument returns false, the driver status tag is
                            // updated with -2 and 0.
                            if (!RegisterDocument(driverKey, driverDocument))
                            {
                                UpdateDriverStatusTag(driverKey, -2, 0, null);
                            }
                            if (externDlls.TryGetValue(driverKey, out var driverExternDll)
                                && driverExternDll.DriverItemsDic.TryGetValue(driverDocument, out var driverItems))
                            {
                                // Auto-read documents are finalized through the DLL; otherwise the
                                // document's item list is emptied in place and stays in
                                // DriverItemsDic.
                                if (autoRead)
                                    FinalizeAutoRead(driverDocument, driverExternDll);
                                else
                                    driverItems.Clear();
                            }
                            if (!autoRead)
                            {
                                RemoveRefreshTimer(driverDocument);
                            }
                            if (driverDocument.IsTagChanged && TypeStringsByDocument != null
                                && TypeStringsByDocument.TryGetValue(driverDocument, out var recovers))
                            {
                                foreach (var recover in recovers)
                                {
                                    SubscribeTagEvents(driverDocument, recover, path, false);
                                }
                            }
                        }

                        // Subscribe is called only for documents that JsonHelper marks. It
                        // receives the current enabled state, so the same call runs for both
                        // enabling and disabling.
                        if (!Drivers.JsonHelper.NeedSubscribeItems(((AbstractDocument)driverDocument).FullName))
                            return;
                        var subscribeKey = driverDocument.GetDriverKey();
                        if (!externDlls.ContainsKey(subscribeKey))
                            return;
                        var subscribeDll = externDlls[subscribeKey];
                        var subscribeMethod = subscribeDll.SubscribeMethod;
                        // The reflected method is cached on the DLL entry. If no public Subscribe
                        // exists, null is stored, and the lookup is repeated on the next event.
                        if (subscribeMethod == null)
                        {
                            subscribeMethod = subscribeDll.RuntimeInstance.GetType().GetMethod("Subscribe");
                            subscribeDll.SubscribeMethod = subscribeMethod;
                        }
                        if (subscribeMethod != null)
                        {
                            subscribeMethod.Invoke(subscribeDll.RuntimeInstance, new object[] { driverDocument.IsEnable });
                        }
                        return;
                    }
                case EngineEventTypes.Read:
                    {
                        if (!driverDocument.IsEnable)
                            return;
                        // Aux is compared exactly; any value other than "Read" or "Write" does
                        // nothing.
                        if (ev.Aux == "Read")
                        {
                            Read(driverDocument, false, false);
                        }
                        else if (ev.Aux == "Write")
                        {
                            Write(driverDocument);
                        }
                        return;
                    }
                default:
                    return;
            }
        }

        private void PushValuesToDriver(DriverDocument d)
        {
            if (d == null)
                return;
            var driverKey = d.GetDriverKey();
            if (!externDlls.TryGetValue(driverKey, out var driverExternDll))
                return;
            if (driverExternDll.RuntimeInstance == null
                || driverExternDll.DriverItemsDic == null)
                return;
            // Nothing happens unless the driver's DLL, its runtime instance and an item list for
            // this document all exist.
            if (!driverExternDll.DriverItemsDic.TryGetValue(d, out var driverItems) || driverItems == null)
                return;
            foreach (var driverItem in driverItems)
            {
                if (!tagsByItem.TryGetValue(driverItem, out var tags) || tags == null)
                    continue;
                // Each item gets one value per mapped tag, in tag order. For example, tags holding
                // 1 and 2 produce the list [1, 2].
                var items = new List<object>();
                foreach (ITag oo in tags)
                {
                    items.Add(oo.Value.Value);
                }
                PropertyInfo valuesProp = driverExternDll.ValuesProperty;
                // The Values property is looked up on the first item's type and reused for every
                // later item of this DLL.
                if (valuesProp == null)
                {
                    valuesProp = driverItem.GetType().GetProperty("Values");
                    driverExternDll.ValuesProperty = valuesProp;
                }
                valuesProp.SetValue(driverItem, items);
            }
        }
    }
}
