/*
 * Links history documents to tag subscriptions and turns stored history into text points. On
 * start, the trigger and time-frequency paths resolve a tag through its manager, create an
 * asynchronous event carrying the document, store it in a per-document dictionary and subscribe
 * it. On stop, they look up that stored event, remove it and pass it to the same subscribe call,
 * so a start must come before the stop for the same document. The time-frequency path also
 * replaces the default item's frequency with the tag's current value, which SyncTimeFrequency then
 * copies into the item. The formatting methods render each history point as
 * "[milliseconds,value]", either as one flat array or grouped by tag name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq;
using HistoryEditor;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        /// <summary>
        /// Keeps the event created for each document's time-frequency tag, so stopping can hand
        /// back the same instance that starting subscribed; Add throws if a document is started
        /// twice without a stop in between.
        /// </summary>
        private readonly Dictionary<HistoryDocument, ITagEvent> timeFrequencyEvents = new Dictionary<HistoryDocument, ITagEvent>();

        /// <summary>
        /// Calls ProcessTagTree only when the document is not single-table and the item names a
        /// tag. On start, a default item with IsOnTagChanged cleared also skips the call; on stop,
        /// that flag is not checked.
        /// </summary>
        private void ApplyTagChange(HistoryDocument doc, HistoryItem item, ITypeString tag, bool isFromStart)
        {
            if (doc == null)
                return;
            if (isFromStart && doc.DefaultItem != null && !doc.DefaultItem.IsOnTagChanged)
                return;
            if (doc.IsSingleTable)
                return;
            if (!string.IsNullOrEmpty(item.TagName))
            {
                ProcessTagTree(tag, isFromStart);
            }
        }

        private void SyncTimeFrequency(HistoryDocument doc, HistoryItem item, bool isFromStart)
        {
            if (doc == null)
                return;
            if (isFromStart && doc.DefaultItem != null && !doc.DefaultItem.IsTimeFrequency)
                return;
            // Only a frequency written as a tag reference (leading "@") changes the subscription.
            // Afterwards the item takes the default item's frequency, which after start holds the
            // tag's current value rather than the reference.
            if (item.TimeFrequency.StartsWith("@"))
            {
                UpdateTimeFrequencySubscription(doc, isFromStart);
                if (doc.DefaultItem != null)
                    item.TimeFrequency = doc.DefaultItem.TimeFrequency;
            }
        }

        private void UpdateTriggerSubscription(HistoryDocument doc, bool isFromStart)
        {
            if (isFromStart && doc.DefaultItem != null && !doc.DefaultItem.IsTrigger)
                return;
            if (string.IsNullOrEmpty(doc.Trigger))
                return;

            // A leading "@" is stripped and the enumerator gets exactly one back, so "@Pump" and
            // "Pump" both become "@Pump".
            string tagName = doc.Trigger;
            if (tagName.StartsWith("@"))
                tagName = tagName.Substring(1);

            GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagName, null);
            TagManager manager = null;
            // The first enumerated entry's main tag picks the manager; if nothing is enumerated or
            // no manager matches, the subscription is left unchanged.
            if (tagEnumerator.MoveNext())
                manager = TagManager.GetManagerFromTagName(tagEnumerator.Current.MainTag);

            if (manager != null)
            {
                ITag triggerTag = manager.GetTag(tagName, false);
                ITagEvent tagEvent = null;
                if (isFromStart)
                {
                    tagEvent = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                    tagEvent.Id = 3;
                    tagEvent.Tag = triggerTag;
                    tagEvent.Info = doc;
                    // Dictionary.Add throws if this document instance already has an event, so
                    // each start needs a matching stop first.
                    documentEvents.Add(doc, tagEvent);
                }
                else
                {
                    // On stop, the entry is matched by FullName rather than by reference, so a
                    // different instance of the same document still finds its event.
                    HistoryDocument foo = documentEvents.Keys.FirstOrDefault(v => v.FullName == doc.FullName);
                    if (foo != null)
                    {
                        tagEvent = documentEvents[foo];
                        documentEvents.Remove(foo);
                    }
                }

                // One call serves both directions, with isFromStart as its second argument.
                triggerTag.Value.Subscribe(tagEvent, isFromStart, false);
            }
            tagEnumerator.Dispose();
        }

        private void UpdateTimeFrequencySubscription(HistoryDocument doc, bool isFromStart)
        {
            if (isFromStart && doc.DefaultItem != null && !doc.DefaultItem.IsTimeFrequency)
                return;
            if (doc.DefaultItem == null || string.IsNullOrEmpty(doc.DefaultItem.TimeFrequency))
                return;

            string tagName = doc.DefaultItem.TimeFrequency;
            if (tagName.StartsWith("@"))
                tagName = tagName.Substring(1);

            GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagName, null);
            TagManager manager = null;
            if (tagEnumerator.MoveNext())
                manager = TagManager.GetManagerFromTagName(tagEnumerator.Current.MainTag);

            if (manager != null)
            {
                ITag triggerTag = manager.GetTag(tagName, false);
                ITagEvent tagEvent = null;
                if (isFromStart)
                {
                    tagEvent = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                    tagEvent.Id = 5;
                    tagEvent.Tag = triggerTag;
                    tagEvent.Info = doc;
                    timeFrequencyEvents.Add(doc, tagEvent);
                    // Overwrites the default item's frequency with the tag's current value as
                    // text, so the "@" reference is gone after start; stop therefore matches on
                    // the DefaultItem reference rather than on this string.
                    doc.DefaultItem.TimeFrequency = ((TagProperty)((AbstractTag)tagEvent.Tag).Value).Value.ToString();
                }
                else
                {
                    // Matching by DefaultItem reference lets a different document object that
                    // shares the same default item find the entry.
                    HistoryDocument foo = timeFrequencyEvents.Keys.FirstOrDefault(v => doc.DefaultItem == v.DefaultItem);
                    if (foo != null)
                    {
                        tagEvent = timeFrequencyEvents[foo];
                        timeFrequencyEvents.Remove(foo);
                    }
                }

                triggerTag.Value.Subscribe(tagEvent, isFromStart, false);
            }
            tagEnumerator.Dispose();
        }

        private string[] FormatHistoryPoints(string tagName, DateTime timeStart, DateTime timeEnd, long maxCount)
        {
            Kernel.History.HistoryItem[] resultArray = ReadTagHistory(tagName, timeStart, timeEnd, maxCount);

            // A null read yields an empty array rather than null, so callers can iterate without
            // checking.
            if (resultArray == null)
            {
                return new string[0];
            }

            // Timestamps are measured from the Unix epoch taken in local time, not UTC.
            DateTime epoche = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            long count;
            string[] rawDataArray = new string[count = resultArray.Length];
            for (int i = 0; i < count; i++)
            {
                Kernel.History.HistoryItem item = resultArray[i];
                TimeSpan ts = item.Timestamp - epoche;
                // Floor rounds toward the earlier time, so 1.5 ms after the epoch gives 1, and 0.5
                // ms before it gives -1 rather than 0.
                long epocheMillisecR = (long)System.Math.Floor(ts.TotalMilliseconds);
                // Commas in the value become dots so a decimal comma cannot split the pair: a
                // point 2500 ms after the epoch with value "3,75" becomes "[2500,3.75]".
                rawDataArray[i] = "[" + epocheMillisecR + "," + item.Value.Replace(",", ".") + "]";
            }
            return rawDataArray;

        }
        private Dictionary<string, List<string>> GroupHistoryByTag(List<string> tagNames, DateTime timeStart, DateTime timeEnd, long maxCount)
        {
            Kernel.History.HistoryItem[] resultArray = ReadTagsHistory(tagNames, timeStart, timeEnd, maxCount);

            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
            // A null read returns an empty dictionary, and a tag with no points gets no key.
            if (resultArray != null)
            {
                DateTime epoche = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
                foreach (var item in resultArray)
                {
                    TimeSpan ts = item.Timestamp - epoche;
                    long epocheMillisecR = (long)System.Math.Floor(ts.TotalMilliseconds);
                    
                    List<string> l;
                    if (!result.TryGetValue(item.TagName, out l))
                    {
                        l = new List<string>();
                        result.Add(item.TagName, l);
                    }

                    // Points are appended in the order the read returns them, so each tag's list
                    // keeps that order.
                    l.Add("[" + epocheMillisecR + "," + item.Value.Replace(",", ".") + "]");
                }
            }

            return result;
        }
    }
}
