/*
 * Builds and refreshes the rows of a tag-watching tree and keeps them live by binding events to
 * tag properties. Tag lists come from ViewerTagManager in two ways: from the named zero-level rows
 * already in the tree, or from the full list when the system-tag checkbox changes. Both paths call
 * LimparEvents and then AddTagRows. AddTagRows fetches value, quality and timestamp properties or
 * a size property for each item, appends rows, and passes each row to SubscribeTagEvents or
 * SubscribeSizeEvent. Those methods store the row's events in its tagEvent list, with this
 * instance as handler. The always-on-top toggle flips the isAlwaysOnTop field and copies it to the
 * hosting window and the menu check.
 */
using Aga.Controls.Tree;
using ConfigSuite;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFHelpers;
using ProjectSettings = ConfigSuite.ProjectSettings;


namespace DataTreeViewer
{
    public partial class DataWatcher : IEventHandler
    {
        /// <summary>
        /// Reloads only the top-level tags currently shown and appends fresh rows for them. A tree
        /// with zero or one row returns before anything is cleared or loaded.
        /// </summary>
        private void ReloadTagRows()
        {
            if (tree.Rows.Count == 0)
            {
                return;
            }

            if (tree.Rows.Count == 1)
            {
                return;
            }

            List<string> tagNames = new List<string>();

            foreach (TreeNode currentNode in tree.Rows)
            {

                // The cast requires every row's Tag to be a RowStruct; another type throws
                // InvalidCastException, and a null Tag fails at the tagName read below.
                RowStruct rowStruct = (RowStruct)currentNode.Tag;
                if (String.IsNullOrEmpty(rowStruct.tagName))
                {
                    continue;
                }
                if (!rowStruct.IsZeroLevel)
                {
                    continue;
                }
                tagNames.Add(rowStruct.tagName);
            }

            // Runs before AddTagRows creates its subscriptions, so nothing it clears can include
            // the events made in this reload.
            LimparEvents();
            // The collected names limit the load; the checkbox handler passes null here instead.
            List<DataWatcherItem> items = Kernel.Tag.ViewerTagManager.LoadAllTagsDataWatcher(true, false, tagNames);
            AddTagRows(items);
            tree.RefreshItens();

            // New rows are appended beneath the last row, so scrolling to the end brings them into
            // view.
            tree.ScrollIntoView(tree.Rows.Last());
        }

        private void OnShowHideSystemTagsChanged(object o, RoutedEventArgs e)
        {
            // A missing checkbox or an indeterminate (null) check state is treated as unchecked.
            bool? isChecked = null;
            if (cbShowHideSystemTags != null)
            {
                isChecked = cbShowHideSystemTags.IsChecked;
            }
            bool showSystemTags;

            if (isChecked != null)
            {
                showSystemTags = isChecked.Value;
            }
            else
            {
                showSystemTags = false;
            }

            List<DataWatcherItem> items = Kernel.Tag.ViewerTagManager.LoadAllTagsDataWatcher(showSystemTags, true, null);

            // The system-tag names are removed only when showSystemTags is true; with the box
            // unchecked, the loaded list passes through unfiltered. List.Contains compares names
            // exactly, so "Foo" does not exclude "FOO".
            if (showSystemTags)
            {
                if (items != null)
                {
                    if (items.Count > 0)
                    {
                        List<string> excludedTags = TagManager.ViewerSystemTags;
                        if (excludedTags != null)
                        {
                            if (excludedTags.Count > 0)
                            {
                                items = items.Where(item => !excludedTags.Contains(item.TagName)).ToList();
                            }
                        }
                    }
                }
            }
            LimparEvents();
            // Writes the resolved value back, so an indeterminate state becomes an explicit false.
            cbShowHideSystemTags.IsChecked = showSystemTags;
            AddTagRows(items);
        }


        void AddTagRows(List<DataWatcherItem> o)
        {
            if (o == null)
            {
                return;
            }

            // Items are keyed by upper-cased name, which makes later property matching
            // case-insensitive and adds rows in sorted key order. A duplicate name overwrites the
            // earlier item, so the last one wins.
            SortedDictionary<string, DataWatcherItemRT> itemsByName = new SortedDictionary<string, DataWatcherItemRT>();
            List<string> propertyKeys = new List<string>();

            foreach (DataWatcherItem order in o)
            {
                string tagName = order.TagName;
                DataWatcherItemRT itemRT = new DataWatcherItemRT(order.TagName, order.RowType, order.Type, order.Index);

                // A plain tag requests three properties as "name;Property"; for example, tag Pump1
                // yields "Pump1;Quality", "Pump1;Timestamp" and "Pump1;Value".
                if (order.RowType == RowStructType.ITag)
                {
                    propertyKeys.Add(tagName + ";" + PropArrayNames.Quality.ToString());
                    propertyKeys.Add(tagName + ";" + PropArrayNames.Timestamp.ToString());
                    propertyKeys.Add(tagName + ";" + PropArrayNames.Value.ToString());
                }
                else
                {
                    // Other rows get a display index built from Index and Type. For example, Index
                    // "2" with Type Int32 gives "{ 2, Int32 }", and an empty Index gives "{ Int32
                    // }".
                    string index = order.Index;

                    if (!String.IsNullOrEmpty(index))
                    {
                        index += ", ";
                    }
                    index += order.Type;

                    index = "{ " + index + " }";
                    itemRT.Index = index;
                }
                itemsByName[tagName.ToUpper()] = itemRT;

            }

            // Each returned property is matched back by its key name. Its Index, cast to
            // PropArrayNames, picks the slot it fills, and unknown names or indexes are ignored.
            var properties = Kernel.Tag.ViewerTagManager.GetTagsProperties(propertyKeys);

            if (properties != null)
            {
                foreach (KeyValuePair<TagKey, ITagProperty> pair in properties)
                {
                    string name = pair.Key.Name;
                    DataWatcherItemRT item;
                    if (name != null && itemsByName.TryGetValue(name.ToUpper(), out item))
                    {
                        ITagProperty property = pair.Value;

                        switch ((PropArrayNames)property.Index)
                        {
                            case PropArrayNames.Timestamp:
                                item.TagTimestamp = property;
                                break;

                            case PropArrayNames.Value:
                                item.TagValue = property;
                                break;

                            case PropArrayNames.Quality:
                                item.TagQuality = property;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }


            // Only size properties whose Tag is a TagKey naming a loaded item are used, and only
            // the first one for each name is kept.
            List<ITagProperty> sizeProperties = Kernel.Tag.ViewerTagManager.SubscribeDynamicVectorsSizes(true, false);

            if (sizeProperties != null)
            {
                foreach (ITagProperty sizeProperty in sizeProperties)
                {
                    if (sizeProperty.Tag is TagKey tagKey)
                    {
                        string sizeName = tagKey.Name;
                        if (sizeName != null && itemsByName.TryGetValue(sizeName.ToUpper(), out DataWatcherItemRT sizeItem))
                        {
                            if (sizeItem.TagSize1 == null)
                            {
                                sizeItem.TagSize1 = sizeProperty;
                            }
                        }
                    }
                }
            }
            // Each item becomes one of three row kinds. With all three properties it becomes a
            // level-0 row with three events. With a size property only, it becomes a typed row
            // with one event. Otherwise it becomes a row with no subscription, so a tag missing
            // even one of value, quality or timestamp falls to the later branches.
            foreach (DataWatcherItemRT dataWatcherItemRT in itemsByName.Values)
            {
                // The parent is read on every pass from the current end of tree.Rows rather than
                // fixed before the loop.
                TreeNode last = tree.Rows[tree.Rows.Count - 1];
                if (dataWatcherItemRT.TagValue != null && dataWatcherItemRT.TagQuality != null && dataWatcherItemRT.TagTimestamp != null)
                {
                    TreeNode tnode = tree.AddChildren(last, dataWatcherItemRT.TagName, dataWatcherItemRT.TagValue, 0, dataWatcherItemRT.TagValue.Type.ToString(), dataWatcherItemRT.TagValue.ValueString, dataWatcherItemRT.TagQuality.ValueString, dataWatcherItemRT.TagTimestamp.ValueString);

                    RowStruct row = tnode.Tag as RowStruct;
                    if (row != null)
                    {
                        SubscribeTagEvents(row, dataWatcherItemRT);
                    }
                }
                else if (dataWatcherItemRT.TagSize1 != null)
                {
                    TreeNode tnode = tree.AddChildren(last, dataWatcherItemRT.TagName, dataWatcherItemRT.TagSize1, (int)dataWatcherItemRT.RowType, dataWatcherItemRT.Type, dataWatcherItemRT.Index, "", "");

                    RowStruct row = tnode.Tag as RowStruct;

                    if (row != null)
                    {
                        SubscribeSizeEvent(row, dataWatcherItemRT);
                    }
                }
                else
                {
                    tree.AddChildren(last, dataWatcherItemRT.TagName, null, (int)dataWatcherItemRT.RowType, dataWatcherItemRT.Type, dataWatcherItemRT.Index, "", "");
                }
            }
        }

        /// <summary>
        /// Replaces the row's event list with one asynchronous event per non-null property. Each
        /// event carries the row as Info, this instance as Handler and the property's Tag. When
        /// called from AddTagRows, all three properties are non-null, so the list holds three
        /// events.
        /// </summary>
        private void SubscribeTagEvents(RowStruct o, DataWatcherItemRT dataWatcherItemRT)
        {
            ITagProperty value, quality, timestamp;

            ITagEvent tagEvent;

            if (o == null)
            {
                return;
            }
            if (dataWatcherItemRT == null)
            {
                return;
            }
            // Assigning a new list drops any events the row held before from that list.
            o.tagEvent = new List<ITagEvent>();

            value = dataWatcherItemRT.TagValue;
            quality = dataWatcherItemRT.TagQuality;
            timestamp = dataWatcherItemRT.TagTimestamp;

            if (value != null)
            {
                tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                tagEvent.Info = o;
                tagEvent.Handler = this;
                tagEvent.Tag = value.Tag;
                value.Subscribe(tagEvent, true, false);
                o.tagEvent.Add(tagEvent);
            }

            if (quality != null)
            {
                tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                tagEvent.Info = o;
                tagEvent.Handler = this;
                tagEvent.Tag = quality.Tag;
                quality.Subscribe(tagEvent, true, false);
                o.tagEvent.Add(tagEvent);
            }

            if (timestamp != null)
            {
                tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                tagEvent.Info = o;
                tagEvent.Handler = this;
                tagEvent.Tag = timestamp.Tag;
                timestamp.Subscribe(tagEvent, true, false);
                o.tagEvent.Add(tagEvent);
            }
        }
        /// <summary>
        /// Gives the row a fresh list holding a single event bound to its size property.
        /// </summary>
        private void SubscribeSizeEvent(RowStruct o, DataWatcherItemRT dataWatcherItemRT)
        {
            ITagEvent tagEvent;

            if (o == null)
            {
                return;
            }
            if (dataWatcherItemRT == null)
            {
                return;
            }
            o.tagEvent = new List<ITagEvent>();

            tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            tagEvent.Info = o;
            tagEvent.Handler = this;
            // The event is created before this check, so a null size property leaves the row with
            // an empty list and the event is discarded.
            if (dataWatcherItemRT.TagSize1 == null)
            {
                return;
            }
            tagEvent.Tag = dataWatcherItemRT.TagSize1.Tag;
            dataWatcherItemRT.TagSize1.Subscribe(tagEvent, true, false);
            o.tagEvent.Add(tagEvent);
        }
        private void OnAlwaysOnTopChanged(object o, RoutedEventArgs e)
        {
            // Starts from the window that hosts this control, but a direct Window parent takes
            // precedence. If no window is found, nothing changes, including the field.
            Window parentWindow = WPFHelpers.MockHelper.Mock.GetWindow(this);
            if (base.Parent != null)
            {
                if (this.Parent is Window)
                {
                    parentWindow = this.Parent as Window;
                }
            }
            if (parentWindow != null)
            {
                try
                {
                    // The field is toggled instead of being read from the menu item, and both
                    // Topmost and IsChecked are then set from it. If an exception is logged, the
                    // field stays flipped.
                    isAlwaysOnTop = !isAlwaysOnTop;

                    if (isAlwaysOnTop)
                    {
                        parentWindow.Topmost = true;
                        AlwaysOnTop.IsChecked = true;
                    }
                    else
                    {
                        parentWindow.Topmost = false;
                        AlwaysOnTop.IsChecked = false;
                    }
                }
                catch (Exception Exp)
                {
                    Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, Exp);
                }
            }
        }
    }
}
