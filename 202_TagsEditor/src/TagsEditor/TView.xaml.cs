/*
 * Adds tags to a virtualizing tag list, routes menu command strings to actions, and saves the tags
 * document after a chain of checks. Both Insert overloads wrap each tag and register two
 * callbacks: OnCloneTag and GetItemIndex. OnCloneTag later links a cloned wrapper to its entry in
 * indexTagWrappers and then unregisters itself. TagNameSet is shared by both inserts and keeps tag
 * names unique. Save clears the undo history and ChangedTagNameSet only after the document reports
 * that it was saved.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.Collections.Concurrent;
using System.Diagnostics;
using Kernel;
using ConfigSuite.Internationalization;
using WPFHelpers.Dialogs;
using Memento;
using WPFHelpers.DataVirtualization;
using EditorSupport;

namespace TagsEditor
{
    public partial class TView : Grid, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Returns null only when newTag is null; otherwise the wrapper is returned even if it was
        /// neither added nor used as a replacement.
        /// </summary>
        public Controls.TagsList.TagWrapper Insert(object newTag)
        {
            VirtualizingCollection<Controls.TagsList.TagWrapper> collec;
            int index;
            DataWrapper<Controls.TagsList.TagWrapper> obj;
            Controls.TagsList.TagWrapper item = null;
            if (newTag != null)
            {
                item = new Controls.TagsList.TagWrapper(this, newTag, false);
                item.RegisterOnCloneTag(new Controls.TagsList.CloneTagDelegate(OnCloneTag));
                item.RegisterGetItemIndex(new Controls.TagsList.TagWrapper.GetItemIndexHandler(GetItemIndex));
                // The value is discarded; only the evaluation of the TagObject getter matters
                // here.
                _ = item.TagObject;
                collec = TagList.GetVirtualizingCollection();
                if (null != collec)
                {
                    // Add returns false for a name already in the set, so the set alone decides
                    // between appending and the overwrite path.
                    if (TagNameSet.Add(item.Name))
                    {
                        collec.ItemsProvider.AddElement(item);
                    }
                    else if (ImportExport.toOverWrite)
                    {
                        index = -1;
                        // The match ignores case, so "Motor1" finds an existing "MOTOR1".
                        obj = collec.FirstOrDefault((DataWrapper<Controls.TagsList.TagWrapper> wtg) => string.Equals(wtg.Data.Name, item.Name, StringComparison.OrdinalIgnoreCase));
                        if (null != obj)
                        {
                            index = collec.IndexOf(obj);
                        }
                        // index stays -1 when no element matched, so nothing is replaced.
                        if (0 <= index)
                        {
                            // The memento must capture collec[index] before RemoveAt, because
                            // afterwards that position holds a different element and undo could
                            // not restore the old tag.
                            PushTagMemento(new InsertTagMementos.InsertTagMemento(index, collec[index]));
                            collec.RemoveAt(index);
                            collec.ItemsProvider.InsertElement(index, item);
                        }
                    }
                }
            }
            return item;
        }
        /// <summary>
        /// Throws ArgumentException if either argument is null. Note that a_wtg.Index gets the
        /// position inside indexTagWrappers, not the position in ViewItems. For example, if newTag
        /// is at ViewItems position 5 and the entry with Index 5 sits at list position 2,
        /// a_wtg.Index becomes 2.
        /// </summary>
        private void OnCloneTag(Controls.TagsList.TagWrapper a_wtg, object newTag)
        {
            if (a_wtg == null || newTag == null)
            {
                throw new ArgumentException();
            }
            int index = ViewItems.IndexOf(newTag);
            if (0 <= index)
            {
                int num = indexTagWrappers.FindIndex((IndexTagWrapper idx) => idx.Index == index);
                if (0 <= num && null != indexTagWrappers[num])
                {
                    a_wtg.Index = num;
                    indexTagWrappers[num].Wrapper = a_wtg;
                }
            }
            // A new delegate to the same method on the same instance compares equal, so this
            // removes the handler registered in Insert, whether or not a match was found.
            a_wtg.UnregisterOnCloneTag(new Controls.TagsList.CloneTagDelegate(OnCloneTag));
        }
        /// <summary>
        /// When tag is null and sTagName is unused, this creates an "Integer" tag with that name
        /// and marks it new. It returns null if tag is null and the name is taken, or if the name
        /// is already in TagNameSet. Unlike the other overload, it never overwrites.
        /// </summary>
        public DataWrapper<Controls.TagsList.TagWrapper> Insert(object tag, string sTagName)
        {
            object tagObject = tag;
            bool isNew = false;
            if (tagObject == null && !TagNameSet.Contains(sTagName))
            {
                tagObject = Controls.TagsList.TagWrapper.Allocator.alloc("Integer");
                ((Kernel.Tag.ITypeString)tagObject).SetName(document.Manager, sTagName);
                isNew = true;
            }
            if (tagObject != null)
            {
                Controls.TagsList.TagWrapper tagWrapper = new Controls.TagsList.TagWrapper(this, tagObject, isNew);
                tagWrapper.RegisterOnCloneTag(new Controls.TagsList.CloneTagDelegate(OnCloneTag));
                tagWrapper.RegisterGetItemIndex(new Controls.TagsList.TagWrapper.GetItemIndexHandler(GetItemIndex));
                tagWrapper.IsNew = isNew;
                if (TagNameSet.Add(tagWrapper.Name))
                {
                    DataWrapper<Controls.TagsList.TagWrapper> dataWrapper = new DataWrapper<Controls.TagsList.TagWrapper>(0, tagWrapper);
                    // If the virtualizing collection is null, the wrapper is still returned and
                    // its name stays in TagNameSet, but it is not added to the list.
                    TagList.GetVirtualizingCollection()?.Add(dataWrapper);
                    return dataWrapper;
                }
            }
            return null;
        }
        public IDocument Document
        {
            get
            {
                return document;
            }
            set
            {
                // A value that is not a TDocument throws InvalidCastException; null is stored as
                // is.
                document = (TDocument)value;
            }
        }
        /// <summary>
        /// Unknown command strings are ignored. SaveAs runs only the HasTagErrors check, not the
        /// other checks in Save.
        /// </summary>
        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case "InsertTag":
                    InsertTag();
                    break;
                case "RemoveTag":
                    RemoveTag();
                    break;
                case "Import":
                    Import();
                    break;
                case "Export":
                    Export();
                    break;
                case "Save":
                case "SaveAll":
                    Save();
                    break;
                case "SaveAs":
                    if (HasTagErrors())
                    {
                        document.SaveAs(indexTagWrappers, ViewItems);
                    }
                    break;
            }
        }
        /// <summary>
        /// Steps run in order, and each one gates the next. The save proceeds only when
        /// HasTagErrors returns true. For DTE documents, the UDT deletion result (when the list is
        /// empty) and then CanSaveDocument must succeed. Finally, CanCreateTags must allow the tag
        /// count.
        /// </summary>
        private void Save()
        {
            string sText;
            DataWrapper<Controls.TagsList.TagWrapper> item;
            bool isSaved;
            try
            {
                // The progress popup is shown only for lists of 1000 or more items.
                if (TagList.Items.Count >= 1000)
                {
                    ProgressBarPopup.Start(StringTable.ProgressBar_SavingTags, 0d, 0d, true);
                }
                if (HasTagErrors())
                {
                    VerifyCrossReferences();
                    isSaved = true;
                    if (document.IsDTE)
                    {
                        // A DTE document with no tags first asks the tag manager to delete the UDT
                        // at its path; if that returns false, nothing is saved and no message is
                        // shown.
                        if (TagList.Items.Count == 0)
                        {
                            isSaved = Kernel.Tag.TagManager.OnDeleteUDT(document.Path);
                        }
                        if (isSaved)
                        {
                            isSaved = CanSaveDocument();
                            if (!isSaved)
                            {
                                CustomMessageBox.Show(string.Format(StringTable.TView_CanSaveDataType, document.FullNameDocument), StringTable.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                    }
                    if (isSaved)
                    {
                        if (!CanCreateTags())
                        {
                            sText = StringTable.EngineeringNumberOfTags_CantCreateMoreTags;
                            CustomMessageBox.Show(Window.GetWindow(this), sText, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // The alarm history document is updated only for non-DTE documents
                            // that are not named "SystemTags".
                            if (!document.IsDTE && Document.Name != "SystemTags")
                            {
                                UpdateAlarmHistoryDocument();
                            }
                            _ = TagList.SelectedIndex;
                            document.Save(indexTagWrappers, ViewItems, true);
                            // When the document does not report itself saved, the undo history and
                            // ChangedTagNameSet are kept, so the pending changes can still be
                            // undone.
                            if (document.IsSaved)
                            {
                                undoHistory.Clear();
                                item = (TagList.SelectedItem as DataWrapper<Controls.TagsList.TagWrapper>);
                                if (item != null)
                                {
                                    SetSelectedProperty(item.Data, true);
                                    TagList.Focus();
                                }
                                ChangedTagNameSet.Clear();
                                (System.Windows.Application.Current?.MainWindow as IViewContainer)?.UpdateNumberOfTags();
                            }
                        }
                    }
                }
            }
            catch (NamedException ex)
            {
                // NamedException carries the name of the member whose type refers back to this
                // data type. Any other exception is shown to the user and the popup is still closed.
                CustomMessageBox.Show(Window.GetWindow(this), string.Format("Member {0} cannot be of a type that referecences this DataType!", ex.Name));
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(Window.GetWindow(this), ex.Message, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // This line is reached on every path, because both catch blocks handle the exception
            // without rethrowing.
            ProgressBarPopup.Close();
        }
    }
}
