/*
 * Reconciles the driver grid with the SNMP tag selection returned by a dialog. EditTagIntegrations
 * drops rows whose tag is no longer selected. For each selected tag, it finds or creates a runtime
 * tag through GetOrCreateTag, builds a driver communication URI, and replaces any existing row for
 * that tag. GetOrCreateTag saves a new tag sized from the item's Comm values and hands back the
 * first element when the tag is an array. Every change recorded in undoRedoHistory falls between
 * BeginCompoundDo and EndCompoundDo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel.Helpers.Drivers;
using WPFHelpers.Collections;
using Memento;
using MibBrowser.Dialogs;
using Kernel.Helpers;
using Editors;
using WPFHelpers.Controls;
using Kernel.Tag;
using DriverRemoval;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, System.ComponentModel.INotifyPropertyChanged
    {
        //-----------------------------------------------------------
        void EditTagIntegrations()
        {
            #region Variables

            ICommURI commUri;

            string itemText, tagName;

            IDriverItem driverItem;

            List<int> indexes;

            List<IDriverItem> removedItems;

            MibBrowser.Dialogs.SnmpTagIntegrationDlg dialog;

            List<TagIntegrationSnmpItem> tags;

            ITag tag;

            bool? result;

            IViewContainer viewContainer;

            Window mainWindow;
            #endregion

            #region Code

            #region Display the dialog box

            tags = null;

            dialog = new SnmpTagIntegrationDlg(Items.ToList<IDriverItem>());

            result = dialog.ShowDialog();

            // A cancelled or closed dialog (false or null) returns before anything is recorded in
            // the undo history.
            if (result != true)
                return;

            tags = dialog.Tags.ToList<TagIntegrationSnmpItem>();
            #endregion

            #region Create, modify or delete items

            if (tags == null)
                return;

            undoRedoHistory.BeginCompoundDo();

            removedItems = new List<IDriverItem>();

            foreach (IDriverItem item in Items)
            {
                // Rows with an empty Tag are kept; the others are matched against the dialog's
                // tags by exact tag name.
                if (!string.IsNullOrEmpty(item.Tag))
                {
                    //If no longer there
                    if (tags.FirstOrDefault(x => x.TagName == item.Tag) == null)
                    {
                        RemoveComm(item);
                        removedItems.Add(item);
                    }
                }
            }//foreach (IDriverItem item in Items)

            foreach (IDriverItem item in removedItems)
            {
                // A clone is stored, as RemoveItems does, so undo adds the row back.
                undoRedoHistory.Do(new DriverAddition.AddDriverAction(gridItems.IndexOf(gridTags), item.Clone() as IDriverItem));
                driverItems.Remove(item);
            }

            foreach (TagIntegrationSnmpItem snmpItem in tags)
            {
                tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(snmpItem.TagName) as ITag;
                // A dummy tag is treated like a missing one, so a real tag is created in the
                // dialog's tag document.
                if (tag == null || Kernel.Tag.TagManager.IsDummyTag(tag))
                    tag = GetOrCreateTag(snmpItem, dialog.TagDocument);

                // If the tag cannot be saved, the selection is skipped and no row is added for it.
                if (tag == null)
                    continue;

                commUri = new CommURI("");
                commUri.Server = ServerType.Driver.ToString();
                commUri.Group = m_oDocument.FullNameDocument;

                // Builds a separator-delimited item string in errorMessages key order: a leading
                // separator, then each key's Comm value (or nothing if absent) followed by a
                // separator. For example, keys A and B with only B = "x" give separator,
                // separator, x, separator.
                itemText = "\u00a8";
                foreach (string key in errorMessages)
                {
                    if (snmpItem.Comm.ContainsKey(key))
                        itemText += snmpItem.Comm[key];
                    itemText += "\u00a8";
                }
                commUri.Item = itemText;

                // Keeps only the text after the last '/', so "Folder/Pump1" becomes "Pump1". A
                // name without '/' stays whole, because LastIndexOf returns -1 and nothing is
                // removed.
                tagName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);

                driverItem = driverItems.FirstOrDefault(x => x.Tag == snmpItem.TagName);
                // An existing row for the same tag is removed and disposed first, so running the
                // dialog again replaces that row rather than adding a second one.
                if (driverItem != null)
                {
                    indexes = new List<int>();
                    indexes.Add(driverItems.IndexOf(driverItem));
                    RemoveSelectedItems(indexes, true);
                    driverItem.Dispose();
                }

                driverItem = new TagsGridDriverItem(commUri.Uri, tagName);
                driverItems.Add(driverItem);

                // Added rows are recorded as RemoveDriverAction, the counterpart of the
                // AddDriverAction recorded for removals above.
                undoRedoHistory.Do(new RemoveDriverAction(gridItems.IndexOf(gridTags), driverItem));
                m_oDocument.IsDirty = true;
            }

            // The main window is used only when it implements IViewContainer, so that its tag
            // count can be refreshed.
            if(Application.Current?.MainWindow==null)
            {
                mainWindow=null;
            }
            else
            {
                mainWindow=Application.Current.MainWindow;
            }

            viewContainer = mainWindow as Editors.IViewContainer;
            if (viewContainer != null)
                viewContainer.UpdateNumberOfTags();

            #endregion

            #region Recall everything to update the grid

            RemoveEmptyItems();
            RefreshItems(true);

            undoRedoHistory.EndCompoundDo();

            #endregion

            #endregion

        }

        ITag GetOrCreateTag(Kernel.Helpers.Drivers.TagIntegrationItem item,string tagDocument)
        {
            #region Variables

            int index, size;

            string error;

            string tagName;

            string key;

            ITypeString runtimeTag;

            Vector1Dim vector;

            #endregion

            #region Code

            // Brackets and dots become underscores, e.g. "ifTable[2].speed" becomes
            // "ifTable_2__speed".
            tagName = item.TagName.Replace('[', '_').Replace(']', '_').Replace('.', '_');

            error = "";

            size = 0;

            // A size is read only when the multi index is a valid position in errorMessages.
            // Otherwise, or when parsing fails, size stays 0.
            index = Kernel.Helpers.Drivers.JsonHelper.GetMultiIndex(m_oDocument.FullName);
            if (index >= 0 && errorMessages.Count > index)
            {
                key = errorMessages[index];
                if (item.Comm.ContainsKey(key))
                    int.TryParse(item.Comm[key], out size);
            }

            // A size above 1 passes 1 in the preceding argument and 0 otherwise. A failed save
            // returns null, and the error text is dropped.
            if (!Kernel.Tag.TagManager.SaveNewTag(tagName, item.TagType, tagDocument, size > 1 ? 1 : 0, size, 0, 0, false, ref error))
                return null;

            runtimeTag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName);

            // For an array tag, the first element is returned when the vector has a positive size.
            // Otherwise the runtime tag itself is cast to ITag.
            if (size > 1)
            {
                vector = runtimeTag as Vector1Dim;
                if (vector != null)
                {
                    if (vector.Size1.ValueInt > 0)
                        return vector[0] as ITag;
                }
            }

            return runtimeTag as ITag;
            #endregion
        }
    }
}
