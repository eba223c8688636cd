/*
 * Rebuilds or refreshes the viewer's row list from the row configurations found for its
 * data-source path, and keeps the tag subscriptions in step with it. The method first resolves the
 * path, which can be normalized and has a fallback. It then asks ViewerTagManager for row
 * configurations and, on request, re-attaches the event on the dynamic vector size tag. With
 * rebuildRows it unsubscribes every existing row under a lock on rows and a named mutex, then
 * replaces the list and fills it from the configurations, honoring StartIndex and Count. On every
 * exit the finally block subscribes the rows then held and releases the mutex if it is still held.
 */
using App.RowModels;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// Returns false when rows is null, no row configuration array is found, or the clear mutex
        /// cannot be taken within one second, and true otherwise. Without rebuildRows the method
        /// only updates VectorName and, if asked, the size-tag event.
        /// </summary>
        private bool TryRefreshRows(bool normalizePath, bool resubscribe, bool rebuildRows = false)
        {
            // Set back to null once the mutex is released on the normal path, so the finally block
            // only sees it after an early return or an exception. ownsClearMutex tells it whether
            // ReleaseMutex may be called.
            Mutex? clearMutex = null;
            bool ownsClearMutex = false;
            try
            {
                if (rows == null)
                {
                    return false;
                }

                string[] columnPaths = config.ColumnsFields.Select(item => item.Path).ToArray();

                string? path = config.DataSource;
                if (normalizePath)
                {
                    // The first lookup uses the normalized path after TagManager formatting, with
                    // every '@' removed.
                    path = NormalizeTagPath(config.DataSource);
                    path = TagManager.FormatName(path).Replace("@", "");
                }

                VectorName = path;
                MultiTagViewerRowConfig?[]? tvrc = ViewerTagManager.GetMTVRowConfiguration(path, columnPaths);

                // When the size tag reports more entries than the lookup returned, the lookup is
                // repeated once, and the second result is kept either way.
                if (tagProperty != null && tvrc != null && tagProperty.ValueInt > tvrc.Length)
                {
                    tvrc = ViewerTagManager.GetMTVRowConfiguration(path, columnPaths);
                }

                // Fallback for a missing or empty result: the normalized path is retried without
                // formatting or '@' removal, and VectorName follows it only when that path is
                // non-empty.
                if ((tvrc == null || tvrc.Length == 0) && normalizePath)
                {
                    path = NormalizeTagPath(config.DataSource);
                    if (string.IsNullOrEmpty(path) == false)
                    {
                        tvrc = ViewerTagManager.GetMTVRowConfiguration(path, columnPaths);
                        VectorName = path;
                    }
                }

                if (resubscribe)
                {
                    // Subscribe is called with false for the previous event, the counterpart of
                    // the true call below, before the reference is dropped.
                    if (tagProperty != null && tagEvent != null)
                    {
                        tagProperty.Subscribe(tagEvent, false, false);
                        tagEvent = null;
                    }

                    // The size tag is looked up for the vector itself first, then for each column
                    // in order, and the first hit wins. For example, vector V with columns A and B
                    // tries V, then V.A, then V.B.
                    tagProperty = ViewerTagManager.GetDynamicVectorSize(VectorName);
                    if (tagProperty == null)
                    {
                        foreach (MultiTagViewerItem column in config.ColumnsFields)
                        {
                            tagProperty = ViewerTagManager.GetDynamicVectorSize(string.Concat(VectorName, ".", column.Path));
                            if (tagProperty != null)
                            {
                                break;
                            }
                        }
                    }

                    if (tagProperty != null)
                    {
                        tagEvent = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        tagEvent.Id = 5;
                        tagEvent.Info = tagProperty;
                        tagEvent.Handler = this;
                        // When isReady is set, the new event is signaled at once and the flag is
                        // cleared, so only one subscription gets this immediate trigger.
                        if (isReady)
                        {
                            tagEvent.Set();
                            isReady = false;
                        }
                        //Subscribe to property changes
                        tagProperty.Subscribe(tagEvent, true, false);
                    }
                }

                // An empty array is not a failure here; it continues and yields an empty row list.
                if (tvrc == null)
                {
                    return false;
                }

                // Without a rebuild the existing rows stay in place, but the finally block still
                // subscribes their tags.
                if (rebuildRows == false)
                {
                    return true;
                }

                lock (rows)
                {
                    // The out value is the constructor's createdNew. Initial ownership is granted
                    // only when this call created the mutex; otherwise the code waits up to 1000
                    // ms for the current holder.
                    clearMutex = new Mutex(true, ViewerTagManager.CLEAR_LOCK_MUTEX_NAME, out bool hasLocked);
                    if (hasLocked == false)
                    {
                        hasLocked = clearMutex.WaitOne(1000);
                    }
                    if (hasLocked == false)
                    {
                        return false;
                    }
                    ownsClearMutex = true;

                    // Checked again after the locks are taken, because the field may have changed
                    // while waiting.
                    if (rows == null)
                    {
                        return false;
                    }

                    int rowCount = rows.Count;
                    for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                    {
                        MultiTagViewerRow row = rows[rowIndex];
                        row.subscribe(_engine, false);
                        row.Reset();
                        while (row.MoveNext())
                        {
                            KeyValuePair<Guid, MultiTagViewerRowItemWrapper> item = row.Current;
                            MultiTagViewerRowItemWrapper tagWrapper = item.Value;
                            int index = config.ColumnsFields.IndexOf(tagWrapper.MultiTagItem);
                            // Unsubscribing uses the same key (the column index as text) and the
                            // same absolute row index (rowIndex + StartIndex) that the finally
                            // block uses to subscribe, so each pair matches.
                            SubscribeTag(_engine, false, tagWrapper.MultiTagItem, this, index.ToString(), rowIndex + Config.StartIndex);
                            tagWrapper.UnregisterOnPropertyChanged(HandlePropertyChanged);
                            tagWrapper.UnregisterOnGetGridCellEvent(FindCellForItem);
                            tagWrapper.UnregisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                            tagWrapper.unhookOnPropertyChanged();
                        }
                    }

                    // The mutex covers only the teardown of the old subscriptions. Clearing the
                    // reference keeps the finally block from releasing it a second time.
                    clearMutex.ReleaseMutex();
                    clearMutex.Close();
                    clearMutex = null;

                    // From here on rows is a new list. The outer lock still holds the old list
                    // object, so the inner lock below guards the new one.
                    rows = new MultiTagViewerBindingList(config.ColumnsFields);

                    if (tagPropertiesByKey == null)
                    {
                        tagPropertiesByKey = new Dictionary<TagKey, ITagProperty>();
                    }
                    else
                    {
                        tagPropertiesByKey.Clear();
                    }

                    // The paths of all row configurations are gathered so that tag properties come
                    // from a single GetTagsProperties call, whose result replaces the dictionary
                    // just cleared.
                    var allPaths = new List<string>();
                    foreach (var rowConfig in tvrc)
                    {
                        allPaths.AddRange(rowConfig!.ColumnsTagPath);
                    }

                    tagPropertiesByKey = ViewerTagManager.GetTagsProperties(allPaths);

                    lock (rows)
                    {
                        for (int configIndex = 0; configIndex < tvrc.Length; configIndex++)
                        {
                            // Example: with StartIndex 2, UseCount true, Count 3 and ten
                            // configurations, entries 2, 3 and 4 become rows and the rest are
                            // skipped.
                            if (configIndex < Config.StartIndex)
                            {
                                continue;
                            }
                            if (Config.UseCount && rows.Count >= Config.Count)
                            {
                                continue;
                            }

                            ITagProperty[] tags = ResolveTags(tagPropertiesByKey, tvrc[configIndex]!.ColumnsTagPath);
                            rows.Add(tags, Config.StartIndex);
                            // Each configuration turned into a row is disposed, and its slot is
                            // set to null.
                            tvrc[configIndex]!.Dispose();
                            tvrc[configIndex] = null;
                        }
                    }

                    // Configurations existed but none became a row. The log gives the reason when
                    // StartIndex exceeds their count or when a non-positive Count is in use.
                    if (tvrc.Length != 0 && rows.Count == 0)
                    {
                        if (Config.StartIndex > tvrc.Length)
                        {
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Graphics, string.Format(StringTable.MTV_Info_StartIndexBiggerThanLength, Name.Text, tvrc.Length));
                        }
                        else if (Config.UseCount && Config.Count <= 0)
                        {
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, string.Format(StringTable.MTV_Info_ZeroCount, Name.Text));
                        }
                    }
                }

                return true;
            }
            finally
            {
                // Runs on every exit, including the returns before any rebuild. It subscribes the
                // tags of whichever list rows then refers to and registers the wrapper callbacks,
                // using the keys built for unsubscribing.
                if (rows != null)
                {
                    lock (rows)
                    {
                        foreach (MultiTagViewerRow row in rows)
                        {
                            row.Reset();
                            while (row.MoveNext())
                            {
                                MultiTagViewerRowItemWrapper tagWrapper = row.Current.Value;
                                int rowIndex = row.Index + Config.StartIndex;
                                int index = config.ColumnsFields.IndexOf(tagWrapper.MultiTagItem);
                                string key = index.ToString();
                                SubscribeTag(_engine, true, tagWrapper.MultiTagItem, this, key, rowIndex);
                                tagWrapper.RegisterOnPropertyChanged(HandlePropertyChanged);
                                tagWrapper.RegisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                                tagWrapper.RegisterOnGetGridCellEvent(FindCellForItem);
                            }
                        }
                    }
                }

                // A mutex is only still here after an early return or an exception. ReleaseMutex
                // is called only when ownership was obtained, since releasing a mutex the thread
                // does not own throws.
                if (clearMutex != null)
                {
                    if (ownsClearMutex)
                    {
                        clearMutex.ReleaseMutex();
                    }
                    clearMutex.Close();
                }
            }
        }
    }
}
