/*
 * Reacts to engine events for driver documents. It first swaps the event's document for the
 * engine's registered instance, then branches on the event type. Value changes raised by other
 * engines write the owning structure back to the driver. Enable changes start or stop the driver,
 * re-subscribe communication groups and call the external DLL's Subscribe method. Trigger changes
 * run a read or a write on demand. A recursive helper resolves a member path's PLC type through
 * nested driver structures.
 */
using System;
using System.Linq;
using DriverEditor;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;

namespace DriverEngine
{
    public partial class DriverEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Expects ev.Info to be an object array: element 0 is the document, element 1 is an
        /// optional TagManager, and element 2 is an optional flag whose text is parsed as a bool.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            var mode = (EngineEventTypes)ev.Id;

            var param = ev.Info as object[];

            var doc = param!.Length == 0 ? null : param[0] as DriverDocument;

            if (doc == null) return;

            // Uses the instance registered under the same FullName, so enable state and driver
            // data come from the engine's own copy.
            if (documentsByName.ContainsKey(doc.FullName))
            {
                doc = documentsByName[doc.FullName];
            }

            var value = false;
            if (param.Length > 2)
            {
                // The value stays false when the third element is missing or not "True"/"False";
                // for example, "true" yields true.
                bool.TryParse(param[2].ToString(), out value);
            }

            switch (mode)
            {
                case EngineEventTypes.ValueChanged:

                    if (!doc.IsEnable) return;

                    // Events raised by this engine are ignored, so its own writes are not echoed
                    // back as another write.
                    if (ev.From != null && ev.From.Engine == this) return;

                    if (!(ev is ITagEvent event_info)) return;

                    ITagComm tagComm = null;
                    // A TagManager passed in the event takes precedence over the event's tag as
                    // the key for finding the owning structure.
                    var tagManager = param.Length > 1 ? param[1] as TagManager : null;

                    if (tagManager != null)
                    {
                        tagComm = tagManager;
                    }
                    else if (event_info.Tag is ITag tag)
                    {
                        tagComm = tag;
                    }

                    // Busca el documento a donde pertenece...
                    var se = FindTagOwner(tagComm, doc);

                    if (se == null) return;

                    string path = null;
                    // With WriteOnTagChangedInBlock off, the write is narrowed to the changed
                    // tag's partial path; otherwise path stays null.
                    if (!doc.WriteOnTagChangedInBlock && event_info.Tag is ITag eventTag)
                    {
                        path = Paths.GetParcialPath(eventTag.Name.ValueString);
                    }

                    Write(doc, se, path);

                    break;

                case EngineEventTypes.EnableChanged:

                    // Computed before doc.EnableChanged() runs, so it reflects the document's
                    // state before the toggle.
                    var autoRead = IsAutoReadEnabled(doc);

                    // A true flag ends the event before anything is toggled.
                    if (value) return;

                    doc.EnableChanged();

                    if (doc.IsEnable)
                    {
                        StartDriver(doc, autoRead);

                        // Auto-read drivers are initialized through their external DLL; other
                        // drivers get a scheduled refresh instead.
                        if (autoRead)
                        {
                            if (externDlls.TryGetValue(doc.GetDriverKey(), out var initDll))
                            {
                                InvokeInitializeAutoRead(doc, initDll);
                            }
                        }
                        else
                        {
                            ScheduleRefresh(doc);
                        }

                        if (doc.IsTagChanged && typeStringsByDocument != null &&
                            typeStringsByDocument.TryGetValue(doc, out var enabledItems))
                        {
                            foreach (var i in enabledItems)
                            {
                                // The document's partial path has tabs turned into slashes, and a
                                // null path becomes an empty string; this branch passes true, and
                                // the disabled branch passes false.
                                SubscribeCommGroup(doc, i,
                                    (Paths.GetParcialPath(doc.FullName) ?? "").Replace("\t", "/"), true, -1);
                            }
                        }

                        if (ShouldUpdateItemsOnConnect(doc))
                        {
                            ApplyDriverValues(doc);
                        }
                    }
                    else
                    {
                        var driverKey = doc.GetDriverKey();

                        // When AddDocumentToPath returns false, the driver status is set with -2.
                        if (!AddDocumentToPath(driverKey, doc))
                        {
                            UpdateDriverStatus(driverKey, -2, 0, null);
                        }

                        if (externDlls.TryGetValue(driverKey, out var driverX) &&
                            driverX.DriverItemsDic.TryGetValue(doc, out var items))
                        {
                            if (autoRead)
                            {
                                FinalizeAutoRead(doc, driverX);
                            }
                            else
                            {
                                // Without auto-read, the driver's item list for this document is
                                // emptied.
                                items.Clear();
                            }
                        }

                        if (!autoRead)
                        {
                            StopRefresh(doc);
                        }

                        if (doc.IsTagChanged && typeStringsByDocument != null &&
                            typeStringsByDocument.TryGetValue(doc, out var disabledItems))
                        {
                            foreach (var i in disabledItems)
                            {
                                SubscribeCommGroup(doc, i,
                                    (Paths.GetParcialPath(doc.FullName) ?? "").Replace("\t", "/"), false, -1);
                            }
                        }
                    }

                    if (!JsonHelper.NeedSubscribeItems(doc.FullName)) return;

                    var subscribeKey = doc.GetDriverKey();

                    if (!externDlls.ContainsKey(subscribeKey)) return;

                    var dll = externDlls[subscribeKey];
                    var subscribeMethod = dll.SubscribeMethod;

                    // The reflected Subscribe method is cached on the DLL entry after the first
                    // lookup. If the runtime type has none, the entry stays null and the invoke
                    // below is skipped.
                    if (subscribeMethod == null)
                    {
                        subscribeMethod = dll.RuntimeInstance.GetType().GetMethod("Subscribe");
                        dll.SubscribeMethod = subscribeMethod;
                    }

                    // Passes the document's new enabled state.
                    subscribeMethod?.Invoke(dll.RuntimeInstance, new object[] { doc.IsEnable });

                    break;

                case EngineEventTypes.TriggerChanged:

                    if (!doc.IsEnable) return;

                    // Any Aux value other than "Read" or "Write" does nothing.
                    if (ev.Aux == "Read")
                    {
                        Read(doc, false, false);
                    }
                    else if (ev.Aux == "Write")
                    {
                        Write(doc);
                    }

                    break;
            }
        }

        /// <summary>
        /// Walks path segments i through nested structures. For example, with ["Motor[2]","Speed"],
        /// "Motor" is matched. If its PlcType names a known structure, "Speed" is looked up there;
        /// otherwise Motor's PlcType is returned. It yields "" for null or empty input, for no
        /// match, or when the path ends on a structure.
        /// </summary>
        private string GetMemberPlcType(DriverStructure d, string[] i)
        {
            if (d != null && i != null && i.Length != 0)
            {
                var n = i[0];
                
                // Only a bracket after the first character is stripped; one at index 0 leaves the
                // name unchanged.
                if (n.IndexOf('[') > 0)
                {
                    n = n.Substring(0, n.IndexOf("[", StringComparison.Ordinal));
                }

                foreach (var e in d.Items)
                {
                    if (e.Member != n) continue;
                    
                    return driverStructures.TryGetValue(e.PlcType, out var v)
                        ? GetMemberPlcType(v,
                            i.Skip(1).ToArray())
                        : e.PlcType;
                }
            }

            return "";
        }
    }
}
