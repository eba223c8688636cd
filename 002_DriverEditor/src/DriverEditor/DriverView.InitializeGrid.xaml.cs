/*
 * Rebuilds the driver grid's rows from the tag definitions that TagManager returns, keeping only
 * entries whose communication group matches this document and whose server is the driver server.
 * Three sources are read in turn: plain tags, dynamic vectors and dynamic vector members. Each one
 * becomes a TagsGridDriverItem only when the document type is Siemens. New rows are queued in
 * pendingItems with property-change handlers attached before the view is refreshed. The
 * collection-changed handler is detached while Items is cleared and refilled, and attached again
 * afterwards. A warning is logged for each tag that was shown before the rebuild but is missing
 * after it.
 */
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using ConfigSuite.ProjectSettings;
using Kernel.Exceptions;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : IView, ICommunicationView
    
    {
        /// <summary>
        /// Initialize Grid Component
        /// </summary>
        public void InitializeGrid(string docName)
        {
            try
            {
                // Names of the tags currently shown, with "@" removed and spaces trimmed ("
                // @Motor1 " becomes "Motor1"), so that rows which disappear in the rebuild can be
                // reported at the end.
                var previousTags = new List<string>();

                foreach (var item in Items)
                {
                    if (string.IsNullOrEmpty(item.Tag)) continue;

                    previousTags.Add(item.Tag.Replace("@", "").Trim());
                }

                // Detached so that clearing and refilling Items does not run
                // OnItemsCollectionChanged for each change; it is registered again after the rows
                // are rebuilt.
                Items.UnregisterOnCollectionChanged(OnItemsCollectionChanged);

                Items.Clear();

                // pendingItems collects the rows built below; an existing list is emptied rather
                // than replaced.
                if (pendingItems != null)
                {
                    pendingItems.Clear();
                }
                else
                {
                    pendingItems = new List<IDriverItem>();
                }

                // Retrieve All Tags
                var xmlValue = TagManager.RetrieveAllTagsBeforeSerializing();

                var xmlAllDynamicTags = TagManager.RetrieveAllDynamicsTagsBeforeSerializing();
                var xmlAllDynamicTagsWithMember = TagManager.RetrieveAllDynamicsMembersBeforeSerializing();

                IDriverItem newItem;

                if (xmlValue != null)
                {
                    foreach (var tag in xmlValue)
                    {
                        // Retrieve driver name
                        var driverName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);

                        // The group is compared case-insensitively, both as stored and with '/'
                        // turned into '\', so a group "drivers/S7" matches a document named
                        // "DRIVERS\S7".
                        if (Document.FullNameDocument.ToUpper() != tag.CommUri.Group.ToUpper() && Document.FullNameDocument.ToUpper() != tag.CommUri.Group.ToUpper().Replace("/", "\\")) continue;

                        ServerType server = ServerType.Driver;

                        // Only entries bound to the driver server are kept.
                        if (server.ToString() != tag.CommUri.Server) continue;

                        newItem = null;

                        // Only Siemens documents produce a row; for any other type newItem stays
                        // null and the tag is skipped.
                        if (m_oDocument.Type == DriverTypes.Siemens)
                        {
                            if (m_oDocument.NeedRecompileDll)
                            {
                                // The first two tab-separated fields of Comm are kept and the rest
                                // is replaced by UpdateOldCommunication's result, so "A\tB\tC"
                                // becomes "A\tB\t" plus the new string; a Comm with fewer than two
                                // fields throws here and lands in the catch below.
                                var variablesValues = tag.Comm.ValueString.Split('\t');
                                var newCommunicationString = m_oDocument.UpdateOldCommunication(tag);
                                newItem = new TagsGridDriverItem(variablesValues[0] + '\t' + variablesValues[1] + '\t' + newCommunicationString , driverName);
                            }
                            else
                            {
                                newItem = new TagsGridDriverItem(tag.Comm.ValueString, driverName);
                            }
                        }

                        if (newItem == null) continue;

                        ((TagsGridDriverItem)newItem).DisabledValues = disabledColumnValues;

                        // Rows are queued rather than added to Items, and both handlers are
                        // attached so that edits to each row reach the view.
                        pendingItems.Add(newItem);

                        newItem.RegisterOnPropertyChanged(OnItemPropertyChanged);

                        newItem.RegisterOnPropertyChanging(OnItemPropertyChanging);
                    }
                }

                if (xmlAllDynamicTags != null)
                {
                    foreach (var dynamicVector in xmlAllDynamicTags)
                    {
                        // Unlike plain tags, a vector's group is matched only in its stored form,
                        // without the slash conversion, and the row is named by AtomicName.
                        if (Document.FullNameDocument.ToUpper() == dynamicVector.CommUri.Group.ToUpper())
                        {
                            ServerType server = ServerType.Driver;

                            if (server.ToString() != dynamicVector.CommUri.Server) continue;

                            newItem = null;

                            if (m_oDocument.Type == DriverTypes.Siemens)
                            {
                                newItem = new TagsGridDriverItem(dynamicVector.Comm, dynamicVector.AtomicName);
                            }

                            if (newItem == null) continue;

                            pendingItems.Add(newItem);

                            newItem.RegisterOnPropertyChanged(OnItemPropertyChanged);

                            newItem.RegisterOnPropertyChanging(OnItemPropertyChanging);
                        }
                    }
                }

                if (xmlAllDynamicTagsWithMember != null)
                {
                    foreach (var tag in xmlAllDynamicTagsWithMember)
                    {
                        if (Document.FullNameDocument.ToUpper() != tag.CommUri.Group.ToUpper()) continue;

                        ServerType server = ServerType.Driver;

                        if (server.ToString() != tag.CommUri.Server) continue;

                        // Retrieve vector name
                        var vectorName = Kernel.Tag.TagManager.GetVectorFullName(tag);

                        newItem = null;

                        if (m_oDocument.Type == DriverTypes.Siemens)
                        {
                            newItem = new TagsGridDriverItem(tag.Comm, vectorName);
                        }

                        if (newItem == null) continue;

                        pendingItems.Add(newItem);

                        newItem.RegisterOnPropertyChanged(OnItemPropertyChanged);

                        newItem.RegisterOnPropertyChanging(OnItemPropertyChanging);
                    }
                }

                // Options are emptied and then rebuilt by UpdateItemOptions for each row that
                // Items holds at this point.
                if (ItemOptions != null && ItemOptions.Count > 0)
                {
                    ItemOptions.Clear();
                }

                foreach (var item in Items)
                {
                    UpdateItemOptions(item);
                }

                // Register the event
                Items.RegisterOnCollectionChanged(OnItemsCollectionChanged);

                // A non-empty queue is shown through RefreshDisplayedItems; otherwise
                // RefreshItems(true) is called instead.
                if (pendingItems.Count > 0)
                {
                    RefreshDisplayedItems();
                }
                else
                {
                    RefreshItems(true);
                }

                // Each earlier tag is looked up in the rebuilt Items with the same "@"-stripping,
                // trimming and case-insensitive comparison; one with no match is logged as
                // removed, shown with a leading "@".
                foreach (var previousTag in previousTags)
                {
                    var found = false;

                    foreach (var item in Items)
                    {
                        if (previousTag.ToUpper() == item.Tag.Replace("@", "").Trim().ToUpper())
                        {
                            found = true;
                        }
                    }

                    if (found) continue;

                    Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.DriverView_TagHasBeenRemoved, "@" + previousTag, Document.Name), Document.Name));
                }
            }
            catch (Exception ex)
            {
                // Keep collection-change handling active even when the rebuild did not complete.
                Items.UnregisterOnCollectionChanged(OnItemsCollectionChanged);
                // Unregistering first means the handler ends up attached once, whether the failure
                // came before or after it was registered again.
                Items.RegisterOnCollectionChanged(OnItemsCollectionChanged);

                // The error is only logged as a warning for this document and is not rethrown, so
                // Items may be left partly rebuilt.
                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(ex.Message, Document.Name));
            }
        }
    }
}
