/*
 * Keeps a chart's tag subscriptions in two dictionaries keyed by the formatted tag name, one
 * holding each tag property and one holding the engine event registered with it. Activating
 * subscribes the historical start and end date tags, every vector index item and the pending
 * entries of m_dTagsToSubscribe, each through an asynchronous simple event carrying the given
 * handler. Deactivating unsubscribes each stored pair and empties both dictionaries. SendEvents
 * forwards a send request to every tag property still held.
 */
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig
    {
        #region public methods
        public virtual void Subscribe(IEngine eng, bool activate, IEventHandler evHandler)
        {
            string strEndDate;

            // The base subscription runs first in both directions, before any tag of this chart is
            // touched.
            base.Subscribe(eng, activate);

            // Only tags that also have a stored event can be unsubscribed, since the event
            // instance is needed to detach; tags without one are simply dropped by the Clear
            // below.
            if (activate == false)
            {
                // unsubscribe every tag and forget the events
                if (this.m_dSubscribedTags == null)
                    return;

                if (this.m_dSubscribedEvents == null)
                    return;

                foreach (KeyValuePair<string, ITagProperty> kvp in this.m_dSubscribedTags)
                {
                    if (this.m_dSubscribedEvents.ContainsKey(kvp.Key))
                    {
                        kvp.Value.Subscribe(this.m_dSubscribedEvents[kvp.Key], false, false);
                        this.m_dSubscribedEvents.Remove(kvp.Key);
                    }
                }

                // Both dictionaries end empty, so a later activation rebuilds every pair from
                // scratch.
                this.m_dSubscribedTags.Clear();
                this.m_dSubscribedEvents.Clear();
                return;
            }

            // Only the event dictionary is created here; m_dSubscribedTags is used as it already
            // is.
            if (this.m_dSubscribedEvents == null)
                this.m_dSubscribedEvents = new Dictionary<string, IEvent>();

            // An index of 1 in the start or end selector means the date comes from a tag. A
            // leading '#' is resolved through GetScreenTag, and a leading '@' is stripped, so
            // "@Start" is subscribed as "Start".
            if (this.HistoricalData.Value)
            {
                if (this.HistoricalDataDates.IndexCBStart == 1)
                {
                    string startDate = this.HistoricalDataDates.TagNameStartDate;
                    if (startDate.StartsWith('#'))
                    {
                        // this is a screen tag, so we pass it to GetScreenTag
                        startDate = GetScreenTag(startDate, false);
                    }

                    // An empty result, for example from an unresolved screen tag, skips the
                    // subscription.
                    if (!string.IsNullOrEmpty(startDate))
                    {
                        if (startDate.StartsWith('@'))
                            startDate = startDate.Substring(1);

                        this.SubscribeTag(eng, activate, evHandler, startDate);
                    }
                }

                if (this.HistoricalDataDates.IndexCBEnd == 1)
                {
                    strEndDate = this.HistoricalDataDates.TagNameEndDate;
                    if (strEndDate.StartsWith('#'))
                    {
                        // this is a screen tag, so we pass it to GetScreenTag
                        strEndDate = GetScreenTag(strEndDate, false);
                    }

                    if (!string.IsNullOrEmpty(strEndDate))
                    {
                        if (strEndDate.StartsWith('@'))
                            strEndDate = strEndDate.Substring(1);

                        this.SubscribeTag(eng, activate, evHandler, strEndDate);
                    }
                }
            }

            // subscribe for each tag with category
            if (this.m_vectorIndexItems != null)
            {
                foreach (ChartVectorIndexItem item in this.m_vectorIndexItems)
                {
                    // for each tag to subscribe:

                    string tagName = ServiceCommonTypes.Tags.TagKey.FormatTagName(item.TagIndex);

                    IEvent ev = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                    // The handler reads the tag name, the index type and the item itself from Info
                    // to route the value.
                    ev.Info = new object[] { tagName, item.IndexType, item };
                    ev.Handler = evHandler;

                    // Existing entries win: if the tag name is already present, the event created
                    // above is discarded and the stored event is the one subscribed again with the
                    // new activate flag.
                    if (this.m_dSubscribedEvents.ContainsKey(tagName) == false)
                        this.m_dSubscribedEvents.Add(tagName, ev);

                    if (this.m_dSubscribedTags.ContainsKey(tagName) == false)
                        this.m_dSubscribedTags.Add(tagName, item.PropToSubscribe);

                    this.m_dSubscribedTags[tagName].Subscribe(this.m_dSubscribedEvents[tagName], activate, false);
                }
            }

            // a subscription was requested, but no tag is configured => just exit
            if (this.m_dTagsToSubscribe == null)
                return;

            foreach (KeyValuePair<string, ITagProperty> kvp in this.m_dTagsToSubscribe)
            {
                // for each tag to subscribe:

                string tagName = ServiceCommonTypes.Tags.TagKey.FormatTagName(kvp.Key);

                // release a previous subscription of the same tag
                if (this.m_dSubscribedTags.ContainsKey(tagName))
                {
                    // A tag already subscribed is first detached with its old event and removed
                    // from both dictionaries, so the fresh event built below is the one that gets
                    // stored.
                    if (this.m_dSubscribedEvents.ContainsKey(tagName))
                    {
                        this.m_dSubscribedTags[tagName].Subscribe(this.m_dSubscribedEvents[tagName], false, false);
                        this.m_dSubscribedEvents.Remove(tagName);
                    }

                    this.m_dSubscribedTags.Remove(tagName);
                }

                // A null property therefore acts as a removal request: the old subscription is
                // released and nothing new is added.
                if (kvp.Value == null)
                    continue;

                // Calculated tags take the dynamic category ahead of any chart value entry; a tag
                // that is in neither list is skipped, though any previous subscription of it has
                // already been released.
                object category = null;
                if (this.m_strListCalculatedTags.Contains(tagName))
                    category = COLUMN_CATEGORY_DYNAMIC_TYPE;
                else if (this.m_SubscribedChartValues.ContainsKey(tagName))
                    category = this.m_SubscribedChartValues[tagName];

                if (category == null)
                    continue;

                IEvent ev = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                // Info here carries the category instead of an index type, with the tag property
                // as third element.
                ev.Info = new object[] { tagName, category, kvp.Value };
                ev.Handler = evHandler;

                if (this.m_dSubscribedEvents.ContainsKey(tagName) == false)
                    this.m_dSubscribedEvents.Add(tagName, ev);

                if (this.m_dSubscribedTags.ContainsKey(tagName) == false)
                    this.m_dSubscribedTags.Add(tagName, kvp.Value);

                this.m_dSubscribedTags[tagName].Subscribe(this.m_dSubscribedEvents[tagName], activate, false);
            }

            // The pending tags are consumed, so a second activation without new entries only
            // repeats the historical and vector index subscriptions.
            this.m_dTagsToSubscribe.Clear();
        }

        public void SubscribeTag(IEngine eng, bool activate, IEventHandler evHandler, string tagName)
        {
            string sTagNameForEngine;

            sTagNameForEngine = ServiceCommonTypes.Tags.TagKey.FormatTagName(tagName);

            // Tags the viewer tag manager does not know are silently ignored.
            ITagProperty tagProperty = ViewerTagManager.GetTagProperty(sTagNameForEngine, false);
            if (tagProperty != null)
            {
                IEvent ev = eng.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                // Unlike the chart events, this event gets an Id of 1 but no Info array.
                ev.Id = 1;
                ev.Handler = evHandler;
                if (this.m_dSubscribedEvents.ContainsKey(sTagNameForEngine) == false)
                {
                    this.m_dSubscribedEvents.Add(sTagNameForEngine, ev);
                }

                if (this.m_dSubscribedTags.ContainsKey(sTagNameForEngine) == false)
                {
                    this.m_dSubscribedTags.Add(sTagNameForEngine, tagProperty);
                }

                // As in Subscribe, an already stored event or property for this name is reused
                // rather than replaced.
                this.m_dSubscribedTags[sTagNameForEngine].Subscribe(this.m_dSubscribedEvents[sTagNameForEngine], activate, false);
            }
        }

        /// <summary>
        /// Has an effect only on tags still held in m_dSubscribedTags, which is empty after a
        /// deactivation.
        /// </summary>
        public void SendEvents()
        {
            foreach (KeyValuePair<string, ITagProperty> kvp in this.m_dSubscribedTags)
            {
                kvp.Value.SendEvents();
            }
        }
        #endregion
    }
}
