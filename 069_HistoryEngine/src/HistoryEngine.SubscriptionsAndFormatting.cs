/*
 * Subscribes history documents to value-change events of tags that their trigger or their default
 * item's time frequency names with a leading "@", and formats history samples as "[epochMs,value]"
 * strings. Activation creates an event and stores it per document in documentTagEvents or
 * timeFrequencyEvents; deactivation finds that entry by FullName, removes it and unsubscribes it.
 * SyncTimeFrequency runs SubscribeTimeFrequency and then copies the default item's time frequency
 * onto the real item. The two formatting methods turn ReadHistoryItems results into strings,
 * either as one array or grouped per tag.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Kernel;
using Kernel.Engine;
using HistoryEditor;
using Kernel.Tag;
using WPFHelpers;

namespace HistoryEngine
{
    public partial class HistoryEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Holds one time-frequency event per document; Add throws if the same document instance is
        /// activated twice without a deactivation in between.
        /// </summary>
        private readonly Dictionary<HistoryDocument, ITagEvent> timeFrequencyEvents = new Dictionary<HistoryDocument, ITagEvent>();

        /// <summary>
        /// Acts only when the real item's time frequency is an "@" reference; on activation it is
        /// also skipped when the default item exists but is not flagged IsTimeFrequency.
        /// </summary>
        private void SyncTimeFrequency(HistoryDocument hist, HistoryItem realItem, bool activate)
        {
            if (hist == null)
                return;

            if (activate && hist.DefaultItem != null && !hist.DefaultItem.IsTimeFrequency)
                return;

            if (!realItem.TimeFrequency.StartsWith('@'.ToString()))
                return;

            SubscribeTimeFrequency(hist, activate);
            // After an activation this copies the tag's current value, which
            // SubscribeTimeFrequency wrote into the default item, so the real item loses its "@"
            // reference too.
            if (hist.DefaultItem != null)
                realItem.TimeFrequency = hist.DefaultItem.TimeFrequency;
        }

        /// <summary>
        /// On activation this is skipped when the default item exists but is not flagged IsTrigger;
        /// an empty trigger is never subscribed.
        /// </summary>
        void SubscribeTrigger(HistoryDocument divTrends, bool activate)
        {
            if (activate && divTrends.DefaultItem != null && !divTrends.DefaultItem.IsTrigger)
                return;

            if (string.IsNullOrEmpty(divTrends.Trigger))
                return;

            ITagEvent evt = null;
            String mask = "";
            mask += "@";

            String timeFrequency = divTrends.Trigger;
            // The leading "@" is stripped for the GetTag lookup and added back for the enumerator,
            // so "Speed" and "@Speed" both lead to the same lookups.
            if (timeFrequency.StartsWith(mask))
            {
                timeFrequency = timeFrequency.Substring(1);
            }

            GeneralTagEnumerator tagEnum = new GeneralTagEnumerator("@" + timeFrequency, null);
            TagManager manager = null;
            // Entries with no manager are skipped; the first one that has a manager is used and
            // the loop then ends at the break.
            while (tagEnum.MoveNext())
            {
                manager = TagManager.GetManagerFromTagName(tagEnum.Current.MainTag);
                if (manager == null)
                    continue;

                ITag tag = manager.GetTag(timeFrequency, false);

                if (activate)
                {
                    evt = CreateEvent(EngEventType.DisconnectChange, TagEventType.ValueChanged) as ITagEvent;
                    // Id 3 separates trigger events from the Id 5 used for time-frequency events.
                    evt.Id = 3;
                    evt.Tag = tag;
                    evt.Info = divTrends;
                    documentTagEvents.Add(divTrends, evt);
                }
                else
                {
                    // Matching is by FullName, so only this document's own entry is taken, also
                    // when another instance of the same document is passed in.
                    HistoryDocument hdFound = documentTagEvents.Keys.FirstOrDefault(d => d.FullName == divTrends.FullName);
                    if (hdFound != null)
                    {
                        evt = documentTagEvents[hdFound];
                        documentTagEvents.Remove(hdFound);
                    }
                }

                // The same call subscribes or unsubscribes, depending on activate.
                tag.Value.Subscribe(evt, activate, false);
                break;
            }

            tagEnum.Dispose();
        }

        /// <summary>
        /// Unlike SubscribeTrigger, only the first enumerator entry is tried; if it has no manager,
        /// nothing is subscribed.
        /// </summary>
        private void SubscribeTimeFrequency(HistoryDocument hist, bool activate)
        {
            if (activate && hist.DefaultItem != null && !hist.DefaultItem.IsTimeFrequency)
                return;

            // Needs a default item with a non-empty time frequency, for activation and
            // deactivation alike.
            if (hist.DefaultItem == null || string.IsNullOrEmpty(hist.DefaultItem.TimeFrequency))
                return;

            ITagEvent evt = null;
            String mask = "";
            mask += "@";

            string timeFrequency = hist.DefaultItem.TimeFrequency;
            if (timeFrequency.StartsWith(mask))
            {
                timeFrequency = timeFrequency.Substring(1);
            }

            GeneralTagEnumerator tagEnum = new GeneralTagEnumerator("@" + timeFrequency, null);
            TagManager manager = null;
            if (tagEnum.MoveNext())
            {
                manager = TagManager.GetManagerFromTagName(tagEnum.Current.MainTag);
                if (manager != null)
                {
                    ITag tag = manager.GetTag(timeFrequency, false);

                    if (activate)
                    {
                        evt = CreateEvent(EngEventType.DisconnectChange, TagEventType.ValueChanged) as ITagEvent;
                        evt.Id = 5;
                        evt.Tag = tag;
                        evt.Info = hist;
                        timeFrequencyEvents.Add(hist, evt);

                        // Overwrites the "@tag" reference with the tag's current value. After
                        // this, the default item holds that value rather than the reference.
                        hist.DefaultItem.TimeFrequency = ((TagProperty)((AbstractTag)evt.Tag).Value).Value.ToString();
                    }
                    else
                    {
                        HistoryDocument hdFound = timeFrequencyEvents.Keys.FirstOrDefault(d => d.FullName == hist.FullName);
                        if (hdFound != null)
                        {
                            evt = timeFrequencyEvents[hdFound];
                            timeFrequencyEvents.Remove(hdFound);
                        }
                    }

                    tag.Value.Subscribe(evt, activate, false);
                }
            }

            tagEnum.Dispose();
        }

        /// <summary>
        /// Returns one "[ms,value]" string per sample, or an empty array when ReadHistoryItems
        /// returns null.
        /// </summary>
        private String[] FormatHistoryValues(String tagName, DateTime startTime, DateTime endTime, long intervalMs)
        {
            Kernel.History.HistoryItem[] items = ReadHistoryItems(tagName, startTime, endTime, intervalMs);

            string[] itemsString = new string[items == null ? 0 : items.Length];
            if (items != null)
            {
                //Convert the value time to epoch format
                DateTime epoch = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Local);

                for (int k = 0; k < items.Length; k++)
                {
                    var itemTmp = items[k];
                    // Both times are taken as local times, so the offset counts from local
                    // midnight on 1970-01-01 rather than from UTC.
                    TimeSpan timeSpan = itemTmp.Timestamp - epoch;

                    // Floor rounds toward earlier times: 1500.7 ms gives 1500, and -0.5 ms gives
                    // -1.
                    long UnixEpoch = (long)Math.Floor(timeSpan.TotalMilliseconds);
                    // Commas in the value become dots, so "3,14" at 1500 ms gives "[1500,3.14]"
                    // and the pair keeps only one comma.
                    itemsString[k] = "[" + UnixEpoch.ToString() + "," + itemTmp.Value.Replace(",", ".") + "]";
                }
            }

            return itemsString;
        }


        /// <summary>
        /// Uses the same "[ms,value]" format as FormatHistoryValues, grouped by TagName. Each list
        /// keeps the order in which ReadHistoryItems returned its samples.
        /// </summary>
        private Dictionary<string, List<string>> GroupHistoryByTag(List<string> tagNameList, DateTime startTime, DateTime endTime, long intervalMs)
        {
            Kernel.History.HistoryItem[] items = ReadHistoryItems(tagNameList, startTime, endTime, intervalMs);

            Dictionary<string, List<string>> itemsString;

            if ((items != null) && (items.Length > 0))
            {
                itemsString = new Dictionary<string, List<string>>();

                foreach (var item in items)
                {
                    DateTime epoch = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Local);
                    TimeSpan timeSpan = item.Timestamp - epoch;
                    long UnixEpoch = (long)Math.Floor(timeSpan.TotalMilliseconds);


                    List<string> lst;
                    // The first sample of a tag creates its list, and later samples of that tag
                    // are added to the same list.
                    if (!itemsString.TryGetValue(item.TagName, out lst))
                    {
                        lst = new List<string>();
                        itemsString.Add(item.TagName, lst);
                    }

                    lst.Add("[" + UnixEpoch.ToString() + "," + item.Value.Replace(",", ".") + "]");
                }
            }
            else
            {
                // A null or empty read gives an empty dictionary rather than null.
                itemsString = new Dictionary<string, List<string>>();
            }

            return itemsString;
        }
    }
}
