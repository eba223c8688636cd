/*
 * Loads a document's alarms into a virtualized list box, routes menu commands (insert, remove,
 * import, export, undo, redo and the save variants) and reacts to document property changes.
 * FillView must run first. It builds the items list and a parallel list of index wrappers. It
 * binds a VirtualizingCollection whose provider calls back into this view to fetch, unload and
 * track changed alarms. It also creates the undo history over a list holding that collection and
 * the two combo boxes. Saving hands the collection, the raw items and the index wrappers to the
 * document and clears the undo history, while FindError and GetAllAlarmItemsName gather tag names
 * for conflict checks.
 */
using AlarmsEditor.Controls;
using AlarmsEditor.UndoAppendAlarm;
using Editors;
using Kernel.Tag;
using Memento;
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor
{
	/// <summary>
	/// Interaction logic for AlarmView.xaml
	/// </summary>
	public partial class AlarmView : ScrollViewer, IView
	{
		#region Properties

        /// <summary>
        /// Rebuilds all view state from doc; earlier items, wrappers, bound collection and undo
        /// history are replaced, not merged.
        /// </summary>
        public void FillView(ADocument doc)
        {
            //need to create VirtualizingCollection to fill listbox with data
            items = new List<object>();

            foreach (var alarm in doc.Alarms)
            {
                Insert(alarm);
            }

            // One wrapper per item, each holding its position: with 3 alarms the wrappers carry 0,
            // 1 and 2. The count is taken after the Insert loop, so both lists start with the same
            // length.
            indexWrappers = new List<IndexAlarmWrapper>(items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                indexWrappers.Add(new IndexAlarmWrapper(i));
            }

            // The provider starts with the current item count and gets delegates back into this
            // view for fetching ranges of wrappers, detaching unloaded pages, and adding,
            // inserting or removing index wrappers.
            AlarmWrapperItemProvider itemProvider = new AlarmWrapperItemProvider(items.Count, new FetchRangeDelegate(GetAlarmWrappers),
                                                                                  new UnloadPageDelegate(DetachWrappers), new AddChangedAlarmDelegate(AddIndexWrapper),
                                                                                  new InsertChangedAlarmDelegate(InsertIndexWrapper), new RemoveChangedAlarmDelegate(RemoveIndexWrapper));
            // The collection is stored as the list box DataContext, which the Items property casts
            // back, so Items only works after this line.
            AlarmsListBox.DataContext = new VirtualizingCollection<AlarmItemWrapper>(itemProvider, 5, 5000);

            connectionItems2 = new ArrayList();

            // The history is built over connectionItems2 while it is still empty; the three
            // entries are added afterwards to the same list object, and the first of them, Items,
            // depends on the DataContext set above.
            undoHistory = new UndoRedoHistory<ArrayList>(connectionItems2);

            connectionItems2.Add(Items);
            connectionItems2.Add(cbAlarmType);
            connectionItems2.Add(cbConnItem);
        }

        /// <summary>
        /// Returns null before FillView has set the DataContext, and throws InvalidCastException if
        /// the DataContext holds any other type.
        /// </summary>
        public VirtualizingCollection<AlarmItemWrapper> Items
        {

            get { return (VirtualizingCollection<AlarmItemWrapper>)AlarmsListBox.DataContext; }
        }

        /// <summary>
        /// Exposes the view's own indexWrappers list, so changes made through it change the view's
        /// list.
        /// </summary>
        public List<IndexAlarmWrapper> ListChangedAlarms
        {
            get { return indexWrappers; }
        }

        public void UpdateConnectionItems()
        {
            // The source is assigned before the selection so the selected connection can be
            // matched within the new list.
            cbConnItem.ItemsSource = document.ConnectionItems;
            cbConnItem.SelectedItem = document.DatabaseConnection;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only AlarmType and DatabaseConnection are acted on; other property names are ignored.
        /// PropertyName must not be null, since Equals is called on it.
        /// </summary>
        private void OnDocumentPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("AlarmType"))
            {
                ChangeAlarmsType();
            }
            else if (e.PropertyName.Equals("DatabaseConnection"))
            {
                ChangeConnectionItem();
            }
        }

        private void OnDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("AlarmType"))
            {
                // Index 1 of the alarm-type combo hides both the connection combo and its label.
                // Hidden keeps their layout space, so the rest of the layout does not shift.
                cbConnItem.Visibility = (cbAlarmType.SelectedIndex == 1) ? Visibility.Hidden : Visibility.Visible;
                lbConnItem.Visibility = (cbAlarmType.SelectedIndex == 1) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Dispatches on exact, case-sensitive command strings; an unknown string only reaches the
        /// list refresh at the end.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            if (cmd == "InsertAlarm")
            {
                InsertAlarm();
            }
            else if (cmd == "RemoveAlarm")
            {
                RemoveAlarm();
            }
            else if (cmd == "ImportAlarm")
            {
                ImportAlarm();
            }
            else if (cmd == "ExportAlarm")
            {
                ExportAlarm();
            }
            else if (cmd == "Undo")
            {
                Undo();
            }
            else if (cmd == "Redo")
            {
                Redo();
            }
            else if (cmd == "SaveAll")
            {
                // CanSave returns true unconditionally, so this branch always saves.
                if(CanSave())
                {
                    // Order: update data, save, clear the undo history so nothing from before the
                    // save can be undone, then notify the refresh handler with the list box as
                    // sender and null arguments.
                    UpdateData();
                    document.Save(Items, items, indexWrappers);
                    undoHistory.Clear();

                    if (refreshHandler != null)
                    {
                        refreshHandler.Invoke(AlarmsListBox, null);
                    }
                }
            }
            else if (cmd == "Save")
            {
                if(CanSave())
                {
                    // Same sequence as SaveAll.
                    UpdateData();
                    document.Save(Items, items, indexWrappers);
                    undoHistory.Clear();

                    if (refreshHandler != null)
                    {
                        refreshHandler.Invoke(AlarmsListBox, null);
                    }
                }
            }

            else if (cmd == "SaveAs")
            {
                if (CanSave())
                {
                    UpdateData();
                    // Only the document call differs from Save; the same three collections are
                    // passed.
                    document.SaveAs(Items, items, indexWrappers);
                    undoHistory.Clear();

                    if (refreshHandler != null)
                    {
                        refreshHandler.Invoke(AlarmsListBox, null);
                    }
                }

            }
            // Runs after every branch, so even an unknown command refreshes the list box items.
            AlarmsListBox.Items.Refresh();
        }

        public bool CanSave()
        {
            return true;
        }

        
        #endregion


        public List<string> FindError(string lh, string item, List<ITag> tagsList, ref List<string> tagsWithErrors)
        {
            List<ITag> tagsDB = new List<ITag>();
            ITypeString tagString = null;
            // The name is prefixed with '@' before enumeration. Only the first enumerated entry is
            // used, and only when its error code is NoError; otherwise tagString stays null and
            // tagsDB stays empty.
            GeneralTagEnumerator tagEnumerator = new GeneralTagEnumerator("@"+lh, null);
            if (tagEnumerator.MoveNext())
            {
                if (tagEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    tagString = tagEnumerator.FindTag(tagEnumerator.Current);
                }
            }

            tagEnumerator.Dispose();
            tagEnumerator = null;

            // All three type branches make the same call; any other ITypeString type, or null,
            // leaves tagsDB empty.
            if (tagString is ITag)
            {
                TagManager.GetAllITags(tagString, tagsDB);
            }
            else if (tagString is AbstractVector)
            {
                TagManager.GetAllITags(tagString, tagsDB);
            }
            else if (tagString is TagManager)
            {
                TagManager.GetAllITags(tagString, tagsDB);
            }

            // Compares tagsList against lh by short name, so a tag named "Area/Motor" matches lh
            // "Motor". Here temp equals lh, so the second Contains check never adds a second
            // entry.
            for (int i = 0; i < tagsList.Count; i++)
            {
                string temp = GetTagShortName(((AbstractTag)tagsList[i].Value.Tag).Name.ValueString);
                if (temp == lh)
                {
                    if (!tagsWithErrors.Contains(lh))
                    {
                        tagsWithErrors.Add(lh);
                    }
                    if (!tagsWithErrors.Contains(temp))
                    {
                        tagsWithErrors.Add(temp);
                    }

                }
            }

            // Same check for the tags found under lh, this time against item.
            for (int o = 0; o < tagsDB.Count; o++)
            {
                string temp = GetTagShortName(((AbstractTag)tagsDB[o].Value.Tag).Name.ValueString);
                
                if (temp == item)
                {
                    if (!tagsWithErrors.Contains(item))
                    {
                        tagsWithErrors.Add(item);
                    }
                    if (!tagsWithErrors.Contains(temp))
                    {
                        tagsWithErrors.Add(temp);
                    }
                        
                }
            }
            // Any short name shared between tagsList and tagsDB flags both item and lh; every pair
            // of the two lists is compared.
            foreach (var tagl in tagsList)
            {
                foreach (var tago in tagsDB)
                {
                    string lht = GetTagShortName(((AbstractTag)tagl.Value.Tag).Name.ValueString);
                    string itemt = GetTagShortName(((AbstractTag)tago.Value.Tag).Name.ValueString);
                    if (lht == itemt)
                    {
                        if (!tagsWithErrors.Contains(item))
                        {
                            tagsWithErrors.Add(item);
                        }
                        if (!tagsWithErrors.Contains(lh))
                        {
                            tagsWithErrors.Add(lh);
                        }
                    }
                }
            }

            // When item equals lh, that single name is added once.
            if (item == lh)
            {
                if (!tagsWithErrors.Contains(item))
                {
                    tagsWithErrors.Add(item);
                }
                if (!tagsWithErrors.Contains(lh))
                {
                    tagsWithErrors.Add(lh);
                }
            }

            
            // Returns the same list passed by reference, with entries added and none removed; the
            // Contains checks keep each name from appearing twice through this call.
            return tagsWithErrors;
        }

        /// <summary>
        /// Loads every document through a new AEditor and skips the one whose FullName equals
        /// docName as well as anything that is not an ADocument. Collects the upper-cased,
        /// non-empty alarm tags and keeps duplicates.
        /// </summary>
        public List<string> GetAllAlarmItemsName(string docName)
        {
            List<string> alarmItemsName = new List<string>();
            IList<IDocument> docList = new AEditor().LoadAllDocuments();
            
            foreach(var doc in docList)
            {
                ADocument aDoc = doc as ADocument;
                if (aDoc != null && aDoc.FullName != docName)
                {
                    foreach(var alarm in aDoc.Alarms)
                    {
                        if (!string.IsNullOrEmpty(alarm.Tag))
                        {
                            alarmItemsName.Add((alarm.Tag).ToUpper());
                        }
                    }
                }
                
            }
            return alarmItemsName;
        }

        /// <summary>
        /// Returns the part after the last '/': "A/B/C" gives "C", "A/" gives an empty string, and
        /// a name without '/' is returned unchanged. The argument is cast to string, so a
        /// non-string object throws InvalidCastException.
        /// </summary>
        private static string GetTagShortName(object tags)
        {
            if (((string)tags).Contains('/'))
            {
                return ((string)tags).Split('/').Last();
            }

            return (string)tags;
        }

        #region Methods


        private void InsertAlarm()
        {
            var wrapper = Insert();
            // Subscribes the clone handler on the new wrapper before it is selected.
            wrapper.OnCloneAlarm += new CloneAlarmDelegate(HandleCloneAlarm);
            // InUndoRedo is set only while SetSelectedItem runs and cleared right after it.
            wrapper.InUndoRedo = true;
            SetSelectedItem(wrapper);
            wrapper.InUndoRedo = false;
            // The append is recorded only after the alarm is inserted and selected, and the
            // document is then flagged dirty.
            undoHistory.Do(new AppendAlarmMemento());
            
            document.IsDirty = true;
        }


        #endregion
    }
}
