/*
 * Refreshes one row of the data watcher tree. It works out the row's tag name and skips rows that
 * should show no live value. It then releases the row's earlier tag-event subscriptions and
 * subscribes new asynchronous events to the tag properties that fit the row type. Each event
 * carries the row's RowStruct as Info and this control as Handler, so change notifications come
 * back through DataWatcher's IEventHandler side linked to their row. The events are kept in
 * rowStruct.tagEvent so the next call for the same row can unsubscribe and dispose them first, and
 * any exception is logged rather than rethrown.
 */
using System.Windows.Controls;
using Aga.Controls.Tree;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ServiceCommonTypes.Tags;
using WPFHelpers.Converters;

namespace DataTreeViewer
{
    public partial class DataWatcher : UserControl, IEventHandler
    {
        public void UpdateTag(int row)
        {
            string tagName;
            ITagEvent tagEvent;
            string tmpTagFullName;
            ITagProperty tagValueProperty;
            ITagProperty mediaStatus;
            ITagProperty tagQualityProperty;

            // A negative row index means no row is selected or resolved, so the call does nothing.
            if (row < 0)
            {
                return;
            }

            try
            {
                // Any failure here, such as an index past the row count or a Tag of another type,
                // falls through to the outer catch.
                RowStruct rowStruct = (RowStruct)tree.Rows[row].Tag;

                // This copy has every "@" removed and is used only for the system-tag and
                // viewer-tag checks below; the raw name is reloaded afterwards.
                tagName = rowStruct.tagName.Replace("@", "");

                // A null or "Error" value clears the displayed text and returns before any
                // subscription is touched, so earlier events of this row stay as they were.
                if (rowStruct.value == null || rowStruct.value.Equals("Error"))
                {
                    rowStruct.value = "";
                    return;
                }

                if (rowStruct.tagName != null)
                {
                    // System tags are matched case-insensitively, so "Alarm" and "ALARM" count as
                    // the same tag; such rows show an empty value and get no subscription.
                    foreach (string systemTag in TagManager.ViewerSystemTags)
                    {
                        if (systemTag.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                        {
                            rowStruct.value = "";
                            return;
                        }
                    }
                }

                if (ViewerTagManager.IsViewerTag(tagName))
                {
                    // Viewer-scoped tags have no live value to subscribe to, so the row shows this
                    // fixed text instead.
                    rowStruct.value = "Viewer Tag Scope";
                    return;
                }

                tagName = rowStruct.tagName;

                // Property rows and names that start with "." or "[" are relative to their parent
                // nodes, so the full path is rebuilt from the tree. The tagFullName field is
                // cleared first.
                if (rowStruct.isProp || rowStruct.tagName.StartsWith(".") || rowStruct.tagName.StartsWith("["))
                {
                    tagFullName = "";
                    tagName = BuildTagFullName(tree.Rows[row]);
                }

                // Only the first character is dropped, so "@Motor.Speed" becomes "Motor.Speed".
                if (tagName.Contains("@"))
                    tagName = tagName.Substring(1);

                tmpTagFullName = TagKey.FormatTagName(tagName);

                // Release the previous subscriptions of this row
                if (rowStruct.tagEvent != null && rowStruct.tagEvent.Count > 0)
                {
                    for (int i = 0; i < rowStruct.tagEvent.Count; i++)
                    {
                        // Each old event is matched back to its property by the event's Tag text.
                        // Dynamic-vector rows were subscribed to the vector-size property, so that
                        // is the one looked up.
                        tagEvent = rowStruct.tagEvent[i];
                        ITagProperty oldProperty = null;

                        try
                        {
                            if (rowStruct.rowType == RowStructType.DynamicVector)
                                oldProperty = ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                            else
                                oldProperty = ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);

                            // The property is unsubscribed with the same Subscribe call that
                            // passes false where the new subscriptions below pass true, and this
                            // happens only while the runtime runs. Lookup or unsubscribe errors
                            // are logged per event so the loop continues.
                            if (oldProperty != null && IsRunTimeRunning())
                                oldProperty.Subscribe(tagEvent, false, false);
                        }
                        catch (Exception exc)
                        {
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DataWatcher, "Data Watcher - Tag Update -- ", exc);
                        }

                        // Dispose runs even when the lookup failed, so no old event survives this
                        // loop.
                        tagEvent.Dispose();
                    }

                    rowStruct.tagEvent.Clear();
                    // Setting the list to null means that if a later branch returns early, the row
                    // holds no subscriptions at all.
                    rowStruct.tagEvent = null;
                }

                // Enum rows subscribe to each tag in their expression rather than to the row's own
                // tag, and they return before the rowStruct.Tag check.
                if (rowStruct.rowType == RowStructType.Expression)
                {
                    // Without expression tags the row is left with no subscriptions.
                    if (rowStruct.expressionTags == null)
                        return;

                    rowStruct.tagEvent = new List<ITagEvent>();

                    foreach (var value in rowStruct.expressionTags)
                    {
                        tagName = value;
                        if (tagName.StartsWith("@"))
                            tagName = tagName.Substring(1);

                        tmpTagFullName = TagKey.FormatTagName(tagName);

                        Dictionary<int, ITagProperty> expressionProperties = ViewerTagManager.GetTagProperties(tmpTagFullName, connectionStateCodes.ToList());
                        // Key 0 is the tag's value property, and only that one is subscribed for
                        // expressions.
                        ITagProperty tag = expressionProperties[0];
                        // Reading keys 3 and 4 and discarding the results has one effect: a
                        // missing key throws KeyNotFoundException. That ends the loop in the outer
                        // catch, and the events already added stay in the list.
                        _ = expressionProperties[3];
                        _ = expressionProperties[4];

                        tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        tagEvent.Info = rowStruct;
                        tagEvent.Handler = this;

                        tagEvent.Tag = tag.Tag;
                        tag.Subscribe(tagEvent, true, false);

                        rowStruct.tagEvent.Add(tagEvent);
                    }
                    return;
                }

                if (rowStruct.Tag == null)
                    return;

                if (rowStruct.rowType == RowStructType.ITag)
                {
                    rowStruct.tagEvent = new List<ITagEvent>();

                    // The returned dictionary is keyed by property kind; the switch below reads 0
                    // as the value, 3 as media status and 4 as quality, and any other key is
                    // ignored.
                    Dictionary<int, ITagProperty> properties = ViewerTagManager.GetTagProperties(tmpTagFullName, connectionStateCodes.ToList());
                    tagValueProperty = null;
                    mediaStatus = null;
                    tagQualityProperty = null;

                    // Find the tag and its Properties
                    foreach (var kvp in properties)
                    {
                        switch (kvp.Key)
                        {
                            case 0:
                                tagValueProperty = kvp.Value;
                                break;
                            case 3:
                                mediaStatus = kvp.Value;
                                break;
                            case 4:
                                tagQualityProperty = kvp.Value;
                                break;
                        }
                    }

                    // A property whose key was absent stays null and gets no event, so a row can
                    // hold from zero to three subscriptions.
                    if (tagValueProperty != null)
                    {
                        tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        tagEvent.Info = rowStruct;
                        tagEvent.Handler = this;
                        tagEvent.Tag = tagValueProperty.Tag;
                        tagValueProperty.Subscribe(tagEvent, true, false);
                        rowStruct.tagEvent.Add(tagEvent);

                        var type = tagValueProperty.Type;
                        // Float values go through ExponentialToDoubleConverter with the current
                        // thread culture, so the number is formatted for the user's locale. Other
                        // types use their script value as text.
                        if (type.Equals(EnumTagType.Float))
                        {
                            ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                            rowStruct.value = converter.Convert(tagValueProperty.ValueReal, typeof(string), null, Thread.CurrentThread.CurrentCulture).ToString();
                        }
                        else
                        {
                            rowStruct.value = (string)tagValueProperty.ValueScript;
                        }
                    }

                    if (mediaStatus != null)
                    {
                        tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        tagEvent.Info = rowStruct;
                        tagEvent.Handler = this;

                        tagEvent.Tag = mediaStatus.Tag;
                        mediaStatus.Subscribe(tagEvent, true, false);
                        rowStruct.tagEvent.Add(tagEvent);
                    }

                    if (tagQualityProperty != null)
                    {
                        tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                        tagEvent.Info = rowStruct;
                        tagEvent.Handler = this;

                        tagEvent.Tag = tagQualityProperty.Tag;
                        tagQualityProperty.Subscribe(tagEvent, true, false);
                        rowStruct.tagEvent.Add(tagEvent);
                    }
                }
                else if (rowStruct.rowType == RowStructType.DynamicVector)
                {
                    rowStruct.tagEvent = new List<ITagEvent>();

                    // The dynamic vector row watches the vector's size property rather than its
                    // elements.
                    ITagProperty vectorSizeProperty = ViewerTagManager.GetDynamicVectorSize(tmpTagFullName);

                    tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                    tagEvent.Info = rowStruct;
                    tagEvent.Handler = this;

                    if (vectorSizeProperty != null)
                    {
                        tagEvent.Tag = vectorSizeProperty.Tag;
                        vectorSizeProperty.Subscribe(tagEvent, true, false);
                        // The list built before the lookup is replaced here. If the size property
                        // is null the row keeps an empty list and the new event is never
                        // subscribed.
                        rowStruct.tagEvent = new List<ITagEvent>();
                        rowStruct.tagEvent.Add(tagEvent);
                    }
                }
                else if (rowStruct.rowType == RowStructType.Property)
                {
                    if (!tmpTagFullName.Contains(";"))
                    {
                        // A name without ";" is first resolved to its property form by the viewer
                        // tag manager.
                        tmpTagFullName = ViewerTagManager.GetPropertyFromName(tmpTagFullName);
                    }

                    rowStruct.tagEvent = new List<ITagEvent>();

                    // The last dotted segment before the suffix is dropped, and the suffix is kept
                    // from the last ";" onward. For example "Tank.Level;Max" gives suffix ";Max",
                    // is cut at index 4 to "Tank" and becomes "Tank;Max".
                    if (tmpTagFullName.Contains('.'))
                    {
                        string suffix = tmpTagFullName.Substring(tmpTagFullName.LastIndexOf(';'));
                        int dotIndex = tmpTagFullName.LastIndexOf('.');
                        tmpTagFullName = tmpTagFullName.Substring(0, dotIndex);
                        tmpTagFullName += suffix;
                    }

                    try
                    {
                        // A failed lookup is logged here and leaves the row with an empty
                        // subscription list rather than aborting through the outer catch.
                        ITagProperty tagProperty = ViewerTagManager.GetTagProperty(tmpTagFullName, false);
                        if (tagProperty != null)
                        {
                            tagEvent = (ITagEvent)eventFactory.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                            tagEvent.Info = rowStruct;
                            tagEvent.Handler = this;

                            tagEvent.Tag = tagProperty.Tag;
                            tagProperty.Subscribe(tagEvent, true, false);
                            rowStruct.tagEvent.Add(tagEvent);
                        }
                    }
                    catch (Exception exc)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DataWatcher, "Data Watcher Tag Update -- ", exc);
                    }
                }
            }
            catch (Exception exc)
            {
                // This outer handler catches failures from every branch, including bad row indexes
                // and missing dictionary keys. It logs through Logger, while the inner handlers
                // use RuntimeLogger with the DataWatcher source.
                Logger.Log(LogLevel.MessageSeverity.Error, exc);
            }
        }
    }
}
