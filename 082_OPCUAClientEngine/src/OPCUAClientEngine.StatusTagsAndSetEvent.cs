/*
 * Links OPC UA client documents to the engine's tags and status tags, forwards writes to a client
 * wrapper, and sorts incoming events. RegisterDocument stores each document under an upper-cased
 * compiled group name, then subscribes every engine tag whose compiled group matches that key and
 * records it in monitoredTags. UpdateStatusTags attaches or detaches a channel's driver status
 * tags on a client. SetEvent passes tag events to OnEvent and sends the rest to the base engine.
 * The remaining properties name the engine, its watched folder and its lazily built listener rule.
 */
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using LibUA;
using System;
using System.Collections.Generic;
using System.Linq;


namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        /// <summary>
        /// Adds the status tags for the document's channel when value is true and removes them when
        /// it is false, marking each with 0 for channel tags, 1 for the read tag and 2 for the
        /// write tag.
        /// </summary>
        private void UpdateStatusTags(SVClientUaWrapper client, OPCUAClientEditor.OPCUADocument doc, bool value)
        {
            string chName = doc.GetChannelName(false);

            // The channel name is computed before this check, so doc must be non-null even when client
            // is null.
            if (client is null) return;

            // Without a status entry for the channel name, nothing is added or removed.
            if (driverStatuses is null || !driverStatuses.TryGetValue(chName, out DriverStatus driverStatus)) return;

            // ToList copies the status collection, so the loop walks a snapshot rather than the
            // live collection.
            foreach (var tag in driverStatus.Status.ToList())
            {
                if (value)
                    client.AddStatusTag(tag, 0, doc);
                else
                    client.RemoveStatusTag(tag, 0, doc);
            }
            // The read and write status tags are looked up per document, so only this document's
            // entries are touched.
            if (driverStatus.StatusReadDic != null)
                if (driverStatus.StatusReadDic.TryGetValue(doc, out ITag tagR))
                {
                    if (value)
                        client.AddStatusTag(tagR, 1, doc);
                    else
                        client.RemoveStatusTag(tagR, 1, doc);
                }
            // The write status tag is passed with index 2 both when added and when removed.
            if (driverStatus.StatusWriteDic != null)
                if (driverStatus.StatusWriteDic.TryGetValue(doc, out ITag tagWF))
                {
                    if (value)
                        client.AddStatusTag(tagWF, 2, doc);
                    else
                        client.RemoveStatusTag(tagWF, 2, doc);
                }
        }


        /// <summary>
        /// A null document is ignored, and a document is registered before its tags are subscribed.
        /// </summary>
        private void RegisterDocument(OPCUAClientEditor.OPCUADocument doc)
        {
            if (doc == null) return;

            string key = Kernel.Helpers.Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);

            // Keys are upper-cased, so names that differ only in case count as duplicates and the
            // first document stored is kept.
            lock (documents)
            {
                if (!documents.ContainsKey(key.ToUpper()))
                    documents.Add(key.ToUpper(), doc);
            }

            // Gets the engine's tags through ListenerRule, which is built on first access.
            IList<ITypeString> oo = TagManager.RetrieveEngineTags(this.ListenerRule);

            for (int i = 0; i < oo.Count; i++)
            {
                Kernel.Tag.ITag tag = oo[i] as Kernel.Tag.ITag;
                if (tag == null)
                    continue;

                if (tag.CommUri.Server != Kernel.Helpers.ServerType.OpcUA.ToString())
                    return;

                string groupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(tag.CommUri.Group, WatchedDirectory);

                // A tag is recorded in monitoredTags only when its compiled group equals the
                // document key and SubscribeTag returns true.
                if (groupName == key && SubscribeTag(tag, tag.CommUri))
                {
                    lock (monitoredTags)
                    {
                        monitoredTags.Add(tag);
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing when client or tag is null, otherwise writes the value through the item's
        /// name, tag and current index.
        /// </summary>
        private void WriteItemValue(SVClientUaWrapper client, OPCUAItem tag, string value)
        {
            if (client == null)
            {
                return;
            }

            if (tag != null) client.Write(tag.ItemName, tag.Tag, tag.CurrentIndex, value);
        }




        /// <summary>
        /// Evento chiamato in risposta ad un evento preso en carico dal motore stesso
        /// </summary>
        /// <param name="ev">Evento da gestire</param>
        public override bool SetEvent(IEvent ev)
        {
            ITagEvent ev2 = ev as ITagEvent;
            if (ev2 != null)
            {
                // CollectionModified breaks out of the switch and falls through to base.SetEvent,
                // while every other tag event is handled here and reported as handled.
                switch (ev2.TagEventType)
                {
                    case TagEventType.CollectionModified:
                        break;
                    default:
                        {
                            OnEvent(ev2);
                            return true;
                        }
                }
            }
            // Events that are not tag events also go to the base implementation.
            return base.SetEvent(ev);
        }
        /// <summary>
        /// Percorso impiegato per la configurazione del file di mapping del client
        /// </summary>
        protected override string WatchedDirectory
        {
            get
            {
                // On Linux the backslash becomes a slash, giving "Driver/OPC UA Client", and other
                // platforms keep the backslash.
                return System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux) ? "Driver\\OPC UA Client".Replace("\\", "/") : "Driver\\OPC UA Client";
            }
        }
        /// <summary>
        /// Chiave identificativa del motore
        /// </summary>
        public override string EngineName
        {
            get
            {
                return "OPC UA Client";
            }
        }
        /// <summary>
        /// Abilita il ricaricamento automatico al cambiamento dei tag gestiti
        /// </summary>
        protected override bool EnableReloadOnTagChange
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Abilita in ascolto delle modifiche nel TagManager
        /// </summary>
        public override bool ListensTagManagerChanges
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Insieme delle regole di controllo per le connessioni del motore
        /// </summary>        
        public override IListenerRule ListenerRule
        {
            get
            {
                // The rule is created on first access with the engine name and the OpcUA server
                // type, then reused on later reads.
                if (this.listenerRule == null)
                {
                    this.listenerRule = new CommListenerRule(this.EngineName,
                                                        Kernel.Helpers.ServerType.OpcUA.ToString());
                }
                return this.listenerRule;
            }
        }
    }
}
