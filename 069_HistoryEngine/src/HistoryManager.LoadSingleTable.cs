/*
 * Keeps two shared caches for history documents: the runtime tags resolved from each document's
 * items, and a map from each tag's short name to the first document that registered it.
 * LoadSingleTable resolves a document's tags once, caches them, then registers their names;
 * UnloadSingleTable finds the cached document by FullName and removes it from both maps. Both
 * dictionaries are created lazily on the first load, so an unload before any load returns without
 * doing anything.
 */
using ConfigSuite.Internationalization;
using Editors;
using HistoryEditor;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
namespace HistoryEngine
{
    public class HistoryManager
    {
        private ConcurrentDictionary<HistoryDocument, List<ITag>> DocumentTags;
        private ConcurrentDictionary<string, HistoryDocument> DocumentsByName;
        public void LoadSingleTable(HistoryDocument doc)
        {
            if (doc == null)
            {
                return;
            }
            DocumentTags ??= new ConcurrentDictionary<HistoryDocument, List<ITag>>();
            // On a cache hit, tag resolution is skipped, but names are still registered below.
            if (!DocumentTags.TryGetValue(doc, out List<ITag> itags))
            {
                itags = new List<ITag>();
                foreach (var item in doc.Items)
                {
                    if (string.IsNullOrEmpty(item.Tag))
                    {
                        // Items with neither Tag nor TagName are skipped silently; items with only
                        // a TagName are logged as invalid.
                        if (string.IsNullOrEmpty(item.TagName))
                        {
                            continue;
                        }
                        string msg = string.Format(StringTable.HistoryManager_InvalidTag, item.TagName, doc.Name);
                        RuntimeLogger.Log(MessageSeverity.Exception, RuntimeSource.HistoryManager, msg);
                        continue;
                    }
                    ITypeString it = TagManager.GetRuntimeTagFromTagName(item.Tag);
                    // A dummy tag means the name did not resolve, so the item is logged and
                    // skipped.
                    if (TagManager.IsDummyTag(it))
                    {
                        string msg = string.Format(StringTable.HistoryManager_InvalidTag, item.Tag, doc.Name);
                        RuntimeLogger.Log(MessageSeverity.Exception, RuntimeSource.HistoryManager, msg);
                        continue;
                    }
                    if (it is ITag t)
                    {
                        List<ITag> temp = new List<ITag>(1) { t };
                        itags.AddRange(temp);
                    }
                    else if (it is AbstractVector vector)
                    {
                        // Only vector elements whose BitPosition is -1 are kept. Resolved values
                        // that are neither ITag nor AbstractVector are dropped without a log.
                        var tags = vector.GetTags().Where(x => x.BitPosition == -1).Select(x => (ITag)x).ToList();
                        itags.AddRange(tags);
                    }
                }
                // If another thread stored a list first, TryAdd fails and this list is not cached,
                // but it is still used for name registration below.
                DocumentTags.TryAdd(doc, itags);
            }
            DocumentsByName ??= new ConcurrentDictionary<string, HistoryDocument>();
            //Se esiste gia ignoro
            foreach (ITag tag in itags)
            {
                string name = tag.Name.ValueString;
                if (name.Contains('/'))
                {
                    // Only the second segment is kept: "A/B" and "A/B/C" both become "B".
                    name = name.Split('/')[1];
                }
                if (DocumentsByName.ContainsKey(name))
                {
                    continue;
                }
                DocumentsByName.TryAdd(name, doc);
            }
        }

        public void UnloadSingleTable(HistoryDocument doc)
        {
            if (doc == null)
            {
                return;
            }
            if (DocumentTags == null)
            {
                return;
            }
            //devo cercare il documento di run-time
            HistoryDocument runtimeDoc = DocumentTags.Keys.FirstOrDefault(x => x.FullName == doc.FullName);
            if (runtimeDoc == null)
            {
                return;
            }
            if (DocumentTags.ContainsKey(runtimeDoc))
            {
                DocumentTags.TryRemove(runtimeDoc, out List<ITag> tags);
            }
            if (DocumentsByName != null)
            {
                // The list is copied before removing entries so the dictionary is not enumerated
                // while it changes. Only names owned by this document are removed, and they are
                // not handed to other documents that share them.
                var item = DocumentsByName.Where(x => x.Value == runtimeDoc).ToList();
                foreach (var i in item)
                {
                    if (DocumentsByName.ContainsKey(i.Key))
                    {
                        DocumentsByName.TryRemove(i.Key, out HistoryDocument d);
                    }
                }
            }
        }
    }
}
