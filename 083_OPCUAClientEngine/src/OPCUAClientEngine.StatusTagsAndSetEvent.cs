/*
 * Handles the OPC UA client engine's tag events, the registration of its driver status tags and
 * documents, and its item writes. The shared `documents` dictionary, keyed by upper-case names,
 * links these parts. `RefreshDocumentTags` registers a document there and subscribes the engine
 * tags whose channel group matches it. `AnyDocumentEnabled` looks up a wrapper's document names in
 * the same dictionary. `UpdateStatusTags` attaches or detaches a channel's status tags on a
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Engine;
using Kernel.Tag;
using OPCUAClientEditor;
using Editors;
using Kernel.Helpers.Drivers;
using LibUA.Core;
using LibUA;
using LibUA.Server;
using System.Collections;
using System.Runtime.InteropServices;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        // Public Methods (1)

        public override bool SetEvent(IEvent ev)
        {
            // Only tag events that are not disabled go to `OnEvent`; every other event, including
            // non-tag events, goes to the base engine.
            ITagEvent tagEvent = ev as ITagEvent;
            if (tagEvent != null && tagEvent.TagEventType != TagEventType.Disabled)
            {
                OnEvent(tagEvent);
                return true;
            }
            else return base.SetEvent(ev);
        }

        // Private Methods (4)

        private bool AnyDocumentEnabled(SVClientUaWrapper wrap)
        {
            IList<string> docsName = wrap?.GetDocName();
            if (docsName != null)
                foreach (string docName in docsName)
                {
                    string key = docName.Replace(" ", "_").Replace("\\", "_").Replace("/", "_").Replace("-", "_").ToUpper();
                    if (documents.TryGetValue(key, out OPCUADocument doc))
                        if (doc.EvaluateEnable())
                            return true;
                }
            // Also reached when the wrapper is null, it has no names, or no matching document
            // evaluates as enabled.
            return false;
        }

        private void UpdateStatusTags(SVClientUaWrapper wrap, OPCUADocument doc, bool enable)
        {
            // `doc` is dereferenced here before any guard, so callers must pass a non-null
            // document.
            string chName = doc.GetChannelName(false);
            if (wrap == null) return;
            if (driverStatuses == null) return;
            if (!driverStatuses.TryGetValue(chName, out DriverStatus drvStatus)) return;

            // Kind code 0 marks the general status tags; they are iterated over a `ToList`
            // snapshot of `Status`.
            foreach (var t2 in drvStatus.Status.ToList())
            {
                if (enable) wrap.AddStatusTag(t2, 0, doc);
                else wrap.RemoveStatusTag(t2, 0, doc);
            }

            // Kind 1 is this document's read status tag, if its dictionary has one.
            if (drvStatus.StatusReadDic != null && drvStatus.StatusReadDic.TryGetValue(doc, out ITag readTag))
            {
                if (enable) wrap.AddStatusTag(readTag, 1, doc);
                else wrap.RemoveStatusTag(readTag, 1, doc);
            }

            // Kind 2 is this document's write status tag.
            if (drvStatus.StatusWriteDic != null && drvStatus.StatusWriteDic.TryGetValue(doc, out ITag writeTag))
            {
                if (enable) wrap.AddStatusTag(writeTag, 2, doc);
                else wrap.RemoveStatusTag(writeTag, 2, doc);
            }
        }

        private void RefreshDocumentTags(OPCUADocument doc)
        {
            if (doc == null) return;
            string docCompiled = Kernel.Helpers.Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            lock (documents)
            {
                // The key is upper-cased and the first registration of a name is kept.
                if (!documents.ContainsKey(docCompiled.ToUpper()))
                    documents.Add(docCompiled.ToUpper(), doc);
            }

            IList<ITypeString> tagsTS = TagManager.RetrieveEngineTags(ListenerRule);
            for (int i = 0; i < tagsTS.Count; i++)
            {
                if (!(tagsTS[i] is ITag tag)) continue;
                // A tag from another server type returns here, ending the whole scan.
                if (tag.CommUri.Server != Kernel.Helpers.ServerType.OPC_UA_Client.ToString()) return;

                string chCompiled = Kernel.Helpers.Paths.ReturnCompiledGroupName(tag.CommUri.Group, WatchedDirectory);
                // Only tags whose compiled group equals the document's compiled name belong to it.
                if (docCompiled != chCompiled) continue;
                // Tags whose subscription fails are not tracked.
                if (!SubscribeTagItems(tag, tag.CommUri)) continue;

                lock (tags)
                {
                    tags.Add(tag);
                }
            }
        }

        private void WriteItemValue(SVClientUaWrapper wrap, OPCUAItem item, string data)
        {
            if (wrap == null) return;
            if (item == null) return;
            // Writes at the item's current index.
            wrap.Write(item.ItemName, item.Tag, item.CurrentIndex, data);
        }

        // Properties (5)

        protected override string WatchedDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? @"Driver\OPC UA Client".Replace("\\", "/") : @"Driver\OPC UA Client";

        public override string EngineName
        {
            get
            {
                return "OPC UA Client";
            }
        }

        protected override bool EnableReloadOnTagChange
        {
            get
            {
                // Reload on tag change is off, even though the engine reports that it listens for
                // tag manager changes.
                return false;
            }
        }
        public override bool ListensTagManagerChanges
        {
            get
            {
                return true;
            }
        }

        public override IListenerRule ListenerRule
        {
            get
            {
                // Created on first access and cached, with the engine name and the OPC UA client
                // server type.
                if (listenerRule == null) listenerRule = new CommListenerRule(EngineName, Kernel.Helpers.ServerType.OPC_UA_Client.ToString());
                return listenerRule;
            }
        }
    }
}
