/*
 * Binds tag-change events to the items of a multi-tag viewer and reacts to them when they fire.
 * When subscribing, BindTagEvents resolves the item's tag path and creates one event for each tag
 * returned for that path, plus one for the dynamic vector size tag. It stores these events under a
 * key built from the item id and the format number; when unsubscribing, it looks up that stored
 * list. CreateTagEvent packs the tag, the normalized path and the item into each event's Info,
 * with this object as handler. ProcessEvent unpacks that list and dispatches by event id and by
 * the item's graphic object type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Graphics.Objects.ItemObjects;

using Kernel.Tag;

using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// Both paths key the shared eventsByItemKey dictionary by the item id text followed by the
        /// format number text, so item 4 with format 2 uses "42". Subscribe and unsubscribe must
        /// pass the same pair to reach the same list.
        /// </summary>
        private void BindTagEvents(string format, bool subscribed, MultiTagViewerItem item, IEventHandler handler, string itemTooltipTag, int eventId, int formatNumber)
        {
            List<IEvent> lstEvents = new List<IEvent>();

            if (subscribed)
            {
                if (eventsByItemKey == null)
                    eventsByItemKey = new Dictionary<string, List<IEvent>>();

                var screenenumerator = new ScreenTagEnumerator(format);

                // Only the first token of the path is inspected. If it reports an invalid dynamic
                // vector, the path is cut to the text before the first '.' or '[', so "Vec[3].X"
                // yields "Vec" before being normalized.
                if (screenenumerator.MoveNext())
                {
                    if (screenenumerator.Current.ErrorCode.Key == EnumTagStringErrors.InvalidDynamicVector)
                    {
                        string[] callToken = screenenumerator.Current.OriginalCall.Split('.', '[');

                        format = NormalizeTagPath(callToken[0]);
                    }
                }

                // Drops the index placeholder and everything after it, so "Steps[index].Name"
                // becomes "Steps".
                if (format.Contains("[index]"))
                {
                    format = format.Substring(0, format.IndexOf("[index]"));
                }

                string[] formatvalues = ViewerTagManager.GetTagValues(format, "");

                for (int i = 0; i < formatvalues.Length; i++)
                {
                    var mytag = ViewerTagManager.GetTagProperty(ServiceCommonTypes.Tags.TagKey.FormatTagName(formatvalues[i]), true);

                    // Each resolved tag gets the fixed id 7, which ProcessEvent routes to
                    // rebuilding combo box items; the size tag below uses the caller's eventId.
                    CreateTagEvent(format, subscribed, item, itemTooltipTag, 7, ref lstEvents, mytag);
                }

                var vectorsize = ViewerTagManager.GetDynamicVectorSize(ServiceCommonTypes.Tags.TagKey.FormatTagName(format));

                if (vectorsize != null)
                    CreateTagEvent(format, subscribed, item, itemTooltipTag, eventId, ref lstEvents, vectorsize);

                // With no tags and no size tag the list is empty and the dictionary is left
                // untouched; under an existing key the new events are appended.
                if (lstEvents.Count > 0)
                {
                    if (eventsByItemKey.ContainsKey(item.ItemID.ToString() + formatNumber.ToString()))
                    {
                        eventsByItemKey[item.ItemID.ToString() + formatNumber.ToString()].AddRange(lstEvents);
                    }
                    else
                    {
                        eventsByItemKey.Add(item.ItemID.ToString() + formatNumber.ToString(), lstEvents);
                    }
                }

                screenenumerator.Dispose();
                return;
            }

            // Unsubscribing an item that has no stored events returns without effect.
            if (eventsByItemKey == null)
                return;

            if (!eventsByItemKey.ContainsKey(item.ItemID.ToString() + formatNumber.ToString()))
                return;

            lstEvents = eventsByItemKey[item.ItemID.ToString() + formatNumber.ToString()];

            // Entries whose Info is not a list are skipped; the tag is read from position 0, where
            // CreateTagEvent put it.
            foreach (IEvent tagev in lstEvents)
            {
                if (tagev.Info is List<object>)
                {
                    ((tagev.Info as List<object>)[0] as ITagProperty).Subscribe(tagev, subscribed, false);
                }
            }
        }

        private void CreateTagEvent(string format, bool subscribed, MultiTagViewerItem item, string itemTooltipTag, int eventId, ref List<IEvent> lstEvents, ITagProperty tag)
        {
            // A missing tag produces no event, so the list can end up shorter than the number of
            // tag values.
            if (tag == null)
                return;

            format = ServiceCommonTypes.Tags.TagKey.FormatTagName(format);

            IEvent tagEvent = _engine.CreateEvent(Kernel.Engine.EngEventType.Simple, TagEventType.Asynchronous);

            // The order matters: ProcessEvent and the unsubscribe path read the tag at 0, the path
            // at 1 and the item at 2.
            var eventInfo = new List<object> { tag, format, item };

            tagEvent.Id = eventId;
            tagEvent.Info = eventInfo;
            // Aux carries the tooltip tag text, which ProcessEvent parses as the row index.
            tagEvent.Aux = itemTooltipTag;
            tagEvent.Handler = this;

            tag.Subscribe(tagEvent, subscribed, false);

            lstEvents.Add(tagEvent);
        }

        public void ProcessEvent(IEvent ev)
        {
            if (ev.Id == 5)
            {
                // Id 5 only marks the viewer dirty; the flag makes an id-5 event that arrives
                // while IsDirty is being set return at once.
                if (isHandlingEvent)
                    return;

                isHandlingEvent = true;
                IsDirty = true;
                isHandlingEvent = false;
                return;
            }

            var tag = (ev.Info as List<object>)[0] as ITagProperty;
            var format = (ev.Info as List<object>)[1] as string;
            var item = (ev.Info as List<object>)[2] as MultiTagViewerItem;

            int index;
            // A non-numeric or null Aux leaves index at 0.
            int.TryParse(ev.Aux, out index);

            // Colors are applied for ids 1 and 8 before the type checks, so every item kind
            // receives them.
            if (ev.Id == 1 || ev.Id == 8)
            {
                ApplyCellColors(item, index);
            }

            // Each branch below handles one graphic object type and then returns, so later checks
            // see only items that matched none of the earlier types.
            if (item.GraphicObject is GItemText)
            {
                if (ev.Id == 0)
                    ClearChangedItemsFor((GItemText)item.GraphicObject);

                return;
            }

            if (item.GraphicObject is GItemButton)
            {
                if (ev.Id == 0)
                    ClearChangedItemsFor((GItemButton)item.GraphicObject);

                return;
            }

            if (item.GraphicObject is GItemImage)
            {
                if (ev.Id == 1 && tag != null)
                    SetRowImages((GItemImage)item.GraphicObject, index);

                return;
            }

            if (item.GraphicObject is GItemCheckBox)
            {
                if (tag != null && ev.Id == 0)
                    ClearChangedItemsFor((GItemCheckBox)item.GraphicObject);

                return;
            }

            if (!(item.GraphicObject is GItemComboBox))
                return;

            var comboBox = (GItemComboBox)item.GraphicObject;

            // Combo boxes react to four ids: 6 populates items, 7 rebuilds them, 2 pushes the tag
            // value into the grid and 3 reads grid values back; any other id does nothing.
            if (ev.Id == 6)
            {
                if (tag != null)
                    PopulateComboBoxItems(format, comboBox, index);

                return;
            }

            if (ev.Id == 7)
            {
                if (tag != null)
                    RebuildComboBoxItems(format, comboBox, index);

                return;
            }

            if (ev.Id == 2)
            {
                ApplyTagValueToGrid(tag, comboBox, index);
                return;
            }

            if (ev.Id == 3)
            {
                ReadGridValuesIntoTags(comboBox, index);
                return;
            }
        }
    }
}
