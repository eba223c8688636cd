using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using ConfigSuite;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Kernel.Logic;    
using Kernel.Messages;
using Kernel.Collections;
using WPFHelpers.Collections;
using System.Xml.Serialization;
using TunnelingEditor.FakeEditors;

namespace TunnelingEditor
{
    [DataContract(Name = "Tunneling", Namespace = "TunnelingEditor")]
    [KnownType(typeof(Kernel.Logic.LogicalExpr))]
    public class TunDocument : Editors.AbstractDocument, Kernel.Tag.IReferencedObject
    {
        #region Fields

        #region Fields grouping of tags

        PHIObservableCollectionWpf<TunItem> items;

        [DataMember(Name = "Items")]
        List<TunItem> _items;

        #endregion

        #region Local fields

        List<TunItem> itemsToAdd;
        volatile bool insertingItems = false;

        [DataMember(Name = "Enable")]
        string enable;
        
        [DataMember(Name = "EnableLogic")]
        Kernel.Logic.ILogicalExpr enableLogic = null;

        bool isOpening = false;

        private bool inUndoRedo = false;

        private static Kernel.Logic.LogicalFactory factory;
        private Kernel.Logic.ILogicalCompiler compiler;

        bool disposed = false;

        #endregion
        #endregion

        #region Properties

        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set { inUndoRedo = value; }
        }

        public List<TunItem> ItemsToAdd
        {
            get { return this.itemsToAdd; }
        }

        #region Constructors
        public TunDocument()
        {
            _items = new List<TunItem>();
            items = new PHIObservableCollectionWpf<TunItem>();
            this.itemsToAdd = new List<TunItem>();
            this.enable = "TRUE";
            this.SetNotificationChange();
        }
        #endregion Constructors

        #region Event Handling
        /// <summary>
        /// Handles notification for insert / remove events from the base collection
        /// </summary>
        /// <param name="sender">Original sender</param>
        /// <param name="e">Notification arguments</param>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int index;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // single additions to the children list
                    foreach (TunItem child in e.NewItems)
                    {
                        /* verify if it already exists in the child collection */
                        if (this.InternalItems.Contains(child))
                        {
                            child.RegisterOnPropertyChanged(ItemChangeNotify);
                            child.RegisterOnPropertyChanging(ItemChangingNotify);
                            continue;
                        }

                        // An insert index past the end of the stored list is clamped to its count,
                        // so a filtered view with fewer rows cannot insert out of range.
                        if (e is PHINotifyCollectionChangedEventArgs)
                        {
                            /* calculate the new insertion index */
                            index = (((PHINotifyCollectionChangedEventArgs)e).ItemIndex > this.InternalItems.Count) ? this.InternalItems.Count : ((PHINotifyCollectionChangedEventArgs)e).ItemIndex;
                            this.InternalItems.Insert(index, child);
                        }
                        else
                            this.InternalItems.Add(child);

                        /* register notification events */
                        child.RegisterOnPropertyChanged(ItemChangeNotify);
                        child.RegisterOnPropertyChanging(ItemChangingNotify);

                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    // While the document is opening, removals from the displayed list leave the
                    // stored list untouched.
                    if (!this.IsOpening)
                    {
                        foreach (TunItem child in e.OldItems)
                        {
                            if (this.InternalItems.Contains(child))
                            {
                                this.InternalItems.Remove(child);
                            }
                        }
                    }
                    break;
            }
            if (!this.insertingItems)
                base.SetChanged("Items");
        }

        /// <summary>
        /// OnPropertyChanging notification of the item collection
        /// </summary>
        /// <param name="sender">Collection Object</param>
        /// <param name="e">Event Argument</param>
        void CollectionChangingNotify(object sender, PropertyChangingEventArgs e)
        {
            // During undo or redo no changing notice is raised, so the replayed step is not
            // recorded as a new one.
            if (this.InUndoRedo)
                return;

            if (e is PHINotifyCollectionChangingEventArgs)
                this.SetChanging((PHINotifyCollectionChangingEventArgs)e);
            else
                this.SetChanging(e.PropertyName);
        }

        #endregion Event Handling

        #region Observable Collection

        public void SetNotificationChange()
        {
            this.items.RegisterOnPropertyChanging(CollectionChangingNotify);
            /* propagate the notification registration procedure */
            foreach (TunItem child in this.items)
            {
                child.RegisterOnPropertyChanged(ItemChangeNotify);
                child.RegisterOnPropertyChanging(ItemChangingNotify);
            }
            this.items.RegisterOnCollectionChanged(Items_CollectionChanged);            
        }

        #endregion

        #region Constructor Finalization
        /// <summary>
        /// Called after the deserialization of the object
        /// </summary>
        /// <param name="context">Serialization Streaming Context place holder</param>
        [OnDeserialized()]
        protected void Deserialized(StreamingContext context)
        {
            // After deserialization only the stored list is filled, so every stored item is queued
            // for batched insertion into the displayed collection, which starts empty.
            this.itemsToAdd = new List<TunItem>(this._items);
            // The displayed collection is rebuilt here and not read from the stream, so its
            // notification handlers must be registered again before it is shown.
            this.items = new PHIObservableCollectionWpf<TunItem>();
        }
        #endregion Constructor Finalization

        #region IDocument

        /// <summary>
        /// Inserts the non added items for them to show on the grid only their item row and not all of them
        /// </summary>
        public bool InsertNonAddedItems()
        {
            if (this.itemsToAdd == null)
                return true;

            // The list reference is captured before locking so that Enter and Exit work on the
            // same object even if the field is replaced meanwhile.
            List<TunItem> lockItens = this.itemsToAdd;
            bool lockTaken = false;
            bool finishedItems = false;
            try
            {
                Monitor.Enter(lockItens, ref lockTaken);

                int count = 0, currentItems;
                TunItem item;
                
                if (this.itemsToAdd.Count == 0)
                {
                    finishedItems = true;
                }
                else
                {
                    // At most 200 items are moved per call, so a large document fills the grid
                    // over several calls. For example, 450 queued items take three calls: 200,
                    // 200, then 50. The method returns true only when the queue is empty.
                    currentItems = System.Math.Min(this.itemsToAdd.Count, 200);
                    // While this flag is set, the collection-changed handler skips raising "Items"
                    // as changed, so a batched insert does not mark the document as edited.
                    this.insertingItems = true;

                    for (count = 0; count < currentItems; count++)
                    {
                        item = this.itemsToAdd[count];
                        this.items.Add(item);
                        item.ValidateTunnellingItem();
                    }
                    this.insertingItems = false;
                    // Inserted items are removed from the front of the queue only after the loop,
                    // so the indices read inside the loop stay valid.
                    this.itemsToAdd.RemoveRange(0, currentItems);
                    
                    finishedItems = this.itemsToAdd.Count == 0;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockItens);
                }
            }            
            return finishedItems;
        }
               
        /// <summary>
        /// Notification of child container, it will release a parent notification, allowing control over this document
        /// </summary>
        /// <param name="sender">Any child</param>
        /// <param name="e">Event Arguments</param>
        void ItemChangeNotify(object sender, PropertyChangedEventArgs e)
        {
            // Validation feedback properties are ignored, so showing warnings or errors never
            // marks the document as changed.
            if (e.PropertyName != "Warning" && e.PropertyName != "WarningVisibility" 
                && e.PropertyName != "ErrorRight" && e.PropertyName != "ErrorLeft")
            {
                this.SetChanged(e.PropertyName);
            }
        }
        #endregion
        #region Public Access

        void ItemChangingNotify(object sender, PropertyChangingEventArgs e)
        {
            // Only items currently displayed raise a changing notice; hidden items filtered out of
            // the view are ignored.
            if ((sender is TunItem)
                && Items.Contains((TunItem)sender))
                    this.SetChanging("ChangeItem");
        }

        public PHIObservableCollectionWpf<TunItem> Items
        {
            get { return items; }
        }
        public List<TunItem> InternalItems
        {
            get { return _items; }
        }
        /// <summary>
        /// Provides access to the enabled expression for editing
        /// </summary>
        public string Enable
        {
            get
            {
                if (this.enable != null)
                {
                    return enable;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (this.enable != value)
                {
                    if (!this.InUndoRedo)
                        this.SetChanging("Enable");

                    this.enable = value;

                    this.GetEnableLogic();                    

                    this.SetChanged("Enable");
                }
            }
        }        

        private void GetEnableLogic()
        {
            Boolean bVar;
            /* create the logic unit to be used while editing */
            if (this.enableLogic == null)
            {
                // The expression is created once and named after the compiled group name with an
                // "_Enable" suffix; later calls only update its source code.
                string compiledGroupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(this.FullName, this.Editor.DocDirectory) + "_Enable";

                this.enableLogic = factory.CreateExpr(compiledGroupName, false);
            }

            // A boolean literal in any casing, such as "True", is passed to the logic unit in
            // lower case; any other expression is passed unchanged.
            if (bool.TryParse(this.Enable, out bVar))
                // Hardcoded for case insensitive
                this.enableLogic.SourceCode = this.Enable.ToLower();
            else
                this.enableLogic.SourceCode = this.Enable;
        }

        /// <summary>
        /// Logic expression conversion for the enabled logic
        /// </summary>
        public Kernel.Logic.ILogicalExpr EnableLogic
        {
            get { return enableLogic; }
        }
        #endregion Public Access

        #region File Support

        /// <summary>
        /// Flag indicating the object is being opened
        /// This is necessary because the empty collections build default children
        /// </summary>
        public bool IsOpening
        {
            get { return isOpening; }
            set { isOpening = value; }
        }

        public override void Save()
        {
            // The runtime library is built before the base save runs, so every save also
            // recompiles the items.
            this.BuildDll(false);
            base.Save();            
        }

        #endregion File Support
        #endregion Properties
                
        #region Item control

        public void AddItem(TunItem item)
        {
            if (!InUndoRedo)
                SetChanging("Add");

            this.InternalItems.Add(item);

            this.Items.Add(item);
        }

        /// <summary>
        /// Changes an item on the collection
        /// </summary>
        /// <param name="oldItem">Old Item</param>
        /// <param name="newItem">New Item</param>
        public bool ChangeItem(TunItem oldItem, TunItem newItem)
        {
            int internalIndex, externalIndex;

            // Replacing an item with an equal one is a no-op and records no change.
            if (oldItem.Equals(newItem))
                return false;

            if (!InUndoRedo)
            {
                SetChanging("ChangeItem");
            }

            internalIndex = this.InternalItems.IndexOf(oldItem);
            externalIndex = this.Items.IndexOf(oldItem);

            // The change notice has already been raised when either index is missing, yet nothing
            // is replaced and false is returned.
            if (internalIndex < 0 || externalIndex < 0)
                return false;

            this.InternalItems[internalIndex] = newItem;
            this.Items[externalIndex] = newItem;

            return true;
        }

        public void RemoveItem(TunItem item)
        {
            if (!InUndoRedo)
            {
                SetChanging("Remove");                
            }
            this.InternalItems.Remove(item);
            this.Items.Remove(item);
        }

        /// <summary>
        /// The same index is used for both lists, which assumes the displayed and stored lists are
        /// in the same order, as in an unfiltered view.
        /// </summary>
        public void RemoveItemAt(int index)
        {
            this.InternalItems.RemoveAt(index);
            this.Items.RemoveAt(index);

        }

        public void RemoveAll()
        {
            if (!InUndoRedo)
            {
                SetChanging("RemoveAll");            
            }
            this.InternalItems.Clear();
            this.Items.Clear();
        }

        #endregion Item control

        #region filtering

        /// <summary>
        /// Method to Filter and adapt the tunneling document to a display
        /// 1. Legacy Mode always goes to the All Editor
        /// 2. Display the corresponding group if from All Editor
        /// </summary>
        /// <param name="editorFrom">Editor originally to be displayed - Warning: STD or ADV or ALL can be passed</param>
        /// <param name="sGroupFrom">Group than contained the document - null if the first time editing</param>
        /// <param name="editorTo">Editor to be displayed - Warning: STD or ADV or ALL can be passed</param>
        /// <param name="sGroupTo">Group that will contain the document - null to save in the global group</param>
        public void Filter(Editors.IEditor editorFrom, string sGroupFrom, Editors.IEditor editorTo, string sGroupTo)
        {
            // The dirty flag is saved and put back at the end, because refiltering the view is not
            // an edit of the document.
            bool bDirty = this.IsDirty;
            IList<TunItem> internalItems;

            // From Legacy or AllEditor - take all existing items
            if (editorFrom == null || editorFrom is TunnelingEditor.FakeEditors.AllEditor)
            {
                // From a legacy or all-items view every stored item is kept without filtering.
                internalItems = this.InternalItems;
            }
            else
            {
                // From Filtered View - keep the compatible items
                internalItems = this.EvaluateContent(this.InternalItems, true, editorFrom, sGroupFrom);
            }

            if (editorTo != null && !(editorTo is TunnelingEditor.FakeEditors.AllEditor))
            {                
                // To Filtered View - keep only the items of the target editor and group
                internalItems = this.EvaluateContent(internalItems, false, editorTo, sGroupTo);                
            }

            /*
            ** Remove current content
            */
            this.Items.Clear();
            // The old queue is cleared before it is replaced, so no item from the previous view is
            // inserted later.
            this.itemsToAdd.Clear();

            /*
            ** Input new items
            */
            this.itemsToAdd = new List<TunItem>(internalItems);
            // Only the first batch of up to 200 items is inserted here; the rest stay queued for
            // later calls.
            this.InsertNonAddedItems();

            items.RegisterOnCollectionChanged(Items_CollectionChanged);
            items.RegisterOnPropertyChanging(CollectionChangingNotify);

            this.SetChanged("Items");
            this.IsDirty = bDirty;
        }

        /// <summary>
        /// Method to evaluate the EDITED content. 
        /// - Used on the Filter, when the Editor changes to delete to hide referencies
        /// - Used on the Editor, for verifying compatible items to populate the grid
        /// </summary>
        /// <param name="source">List of items to be verified</param>
        /// <param name="seeEditorAndGroup">Flag indicating that the left side of the items is verified, otherwise the right side</param>
        /// <param name="editorData">Editor to be verified, default all</param>
        /// <param name="group">Group to verify, default null</param>
        /// <returns></returns>
        private IList<TunItem> EvaluateContent(IList<TunItem> source, bool seeEditorAndGroup, Editors.IEditor editorData, string group)
        {
            Kernel.Tag.GeneralTagEnumerator tagEnum;

            Dictionary<string, List<Kernel.Tag.ITag>> lstTags = new Dictionary<string, List<Kernel.Tag.ITag>>();

            // When true, the left tag of each item is checked; otherwise the right tag is checked.
            bool invert = seeEditorAndGroup;
            foreach (TunItem item in source)
            {
                string side = invert ? item.TagLeft : item.TagRight;

                if (!string.IsNullOrEmpty(side))
                {
                    // Fetch All tags from the source code - Tunelling editor available for both STD and ADV editors
                    tagEnum = new Kernel.Tag.GeneralTagEnumerator(side, null);

                    // Enumeration stops at the first tag with a parse error, so tags after it in
                    // the same text are not considered.
                    while (tagEnum.MoveNext()
                        && tagEnum.Current.ErrorCode.Key == Kernel.Tag.EnumTagStringErrors.NoError)
                    {
                        Kernel.Tag.ITag tagParse = tagEnum.FindTag(tagEnum.Current) as Kernel.Tag.ITag;
                        if (tagParse != null)
                        {
                            // Tags are grouped by the full side text, so items with identical text
                            // share one entry and are kept or dropped together.
                            if (!lstTags.ContainsKey(side))
                                lstTags.Add(side, new List<Kernel.Tag.ITag>());
                            lstTags[side].Add(tagParse);
                        }
                    }
                    tagEnum.Dispose();
                    tagEnum = null;
                }
            }

            IList<Kernel.Tag.ITag> lstTagsTemp = new List<Kernel.Tag.ITag>();
            // In the all-editor group only the server must match; otherwise a non-empty group must
            // also match the tag's group.
            if (group == ConfigSuite.Internationalization.StringTable.AllEditor_Name)
            {
                // A row displays a line of item if AT LEAST ONE referenced tag IS valid
                foreach (KeyValuePair<string, List<Kernel.Tag.ITag>> pair in lstTags)
                {
                    foreach (Kernel.Tag.ITag tag in pair.Value)
                    {
                        if (tag.CommUri != null 
                            && tag.CommUri.Server == editorData.Server)
                        {
                            lstTagsTemp.Add(tag);
                        }
                    }
                }
            }
            else
            {
                // A row displays a line of item if AT LEAST ONE referenced tag IS valid and in the same group
                foreach (KeyValuePair<string, List<Kernel.Tag.ITag>> pair in lstTags)
                {
                    foreach (Kernel.Tag.ITag tag in pair.Value)
                    {
                        if (tag.CommUri != null 
                            && tag.CommUri.Server == editorData.Server)
                        {
                            if (string.IsNullOrEmpty(group))
                                lstTagsTemp.Add(tag);
                            else if (!string.IsNullOrEmpty(group) && tag.CommUri.Group == group)
                                lstTagsTemp.Add(tag);
                        }
                    }
                }
            }

            List<string> consideredTags = new List<string>();
            List<TunItem> returnList;
            // An item is kept when at least one tag on the checked side matches; with no match the
            // result is empty.
            if (lstTagsTemp.Count > 0)
            {
                foreach (KeyValuePair<string, List<Kernel.Tag.ITag>> pair in lstTags)
                {
                    foreach (Kernel.Tag.ITag tag in pair.Value)
                    {
                        if (lstTagsTemp.Contains(tag))
                        {
                            consideredTags.Add(pair.Key);
                        }
                    }
                }

                returnList = new List<TunItem>();
                returnList = new List<TunItem>(source.Cast<TunItem>().Where(item => consideredTags.Contains(invert ? item.TagLeft : item.TagRight)));
            }
            else
            {
                returnList = new List<TunItem>();
            }

            // Return new reference list
            consideredTags.Clear();
            consideredTags = null;
            lstTags.Clear();
            lstTags = null;
            return returnList;
        }
        #endregion filtering

        #region Referencies

        /// <summary>
        /// Method that obtain all the references made in this editor given the selected property
        /// </summary>
        /// <param name="searchEntry">Text to search as a reference</param>
        /// <param name="isCaseSensitive">Flag for case sensitive search</param>
        /// <param name="isMatchWholeWord">Flag for whole searches</param>
        /// <param name="replace">Flag for replacing the references found for a new one</param>
        /// <param name="newName">The new name for the reference</param>
        /// <returns>The list of found references to be displayed in the OutputDock</returns>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> referenceList = new List<MessageData>();
            bool edited = false;
            int count = 0;

            // Enable search and replace
            if (Enable != null && Enable.Contains('@'))
            {
                count = referenceList.Count;
                SearchTags(searchEntry, Enable, referenceList, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
                if (replace)
                {
                    if (referenceList.Count > count)
                    {
                        edited = true;

                        // Only the last reference found is replaced, so one rename call changes
                        // one occurrence in each text.
                        TunnelingEditorReference tRef = (TunnelingEditorReference)referenceList.Last().m_Reference;

                        // The leading '@' at the reported column is kept and, outside whole-word
                        // mode, only the matched text inside the tag is swapped.
                        Enable = ReplaceTagMatch(Enable, tRef.Column, tRef.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                    }
                }
            }

            foreach (TunItem item in this.InternalItems)
            {
                count = referenceList.Count;
                SearchTags(searchEntry, item.TagLeft, referenceList, GetEditorReference("Left Item"), isCaseSensitive, isMatchWholeWord);

                if (referenceList.Count > count)   //Validate if returned count is > than current count before processing
                {
                    if (replace)
                    {
                        item.InReplaceAction = true;
                        edited = true;

                        TunnelingEditorReference tRef = (TunnelingEditorReference)referenceList.Last().m_Reference;

                        item.TagLeft = ReplaceTagMatch(item.TagLeft, tRef.Column, tRef.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                        item.InReplaceAction = false;
                    }
                    ((TunnelingEditorReference)referenceList.Last().m_Reference).Line = this.Items.IndexOf(item);
                }

                count = referenceList.Count;
                SearchTags(searchEntry, item.TagRight, referenceList, GetEditorReference("Right Item"), isCaseSensitive, isMatchWholeWord);
                if (referenceList.Count > count)
                {
                    if (replace)
                    {
                        item.InReplaceAction = true;
                        edited = true;

                        TunnelingEditorReference tRef = (TunnelingEditorReference)referenceList.Last().m_Reference;

                        item.TagRight = ReplaceTagMatch(item.TagRight, tRef.Column, tRef.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                        item.InReplaceAction = false;
                    }

                    ((TunnelingEditorReference)referenceList.Last().m_Reference).Line = this.Items.IndexOf(item);
                }
            }

            if (edited)
            {
                // A rename is saved at once, which also rebuilds the runtime library.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(() => { this.Save(); }));
            }

            return referenceList;
        }

        /// <summary>
        /// Search method that selects the references into the tunneling document
        /// </summary>
        /// <param name="searchEntry">The text to be found</param>
        /// <param name="property">The editor property where the text is being search</param>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1,
            int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            string targetValue = searchEntry;
            string[] lines;
            Kernel.Tag.TagEnumerator tagEnum;
            string TargetTag, searchString;
            string actualValue;

            if (string.IsNullOrEmpty(property))
                return;

            lines = property.Split('\n').ToList().ToArray();

            foreach (string l in lines)
            {
                tagEnum = new Kernel.Tag.TagEnumerator(l);

                while (tagEnum.MoveNext())
                {
                    // Spaces are stripped from both the found tag and the search text before
                    // comparing.
                    TargetTag = tagEnum.Current?.TagFull?.Replace(" ", "");
                    actualValue = searchEntry?.Replace(" ", "");

                    searchString = TargetTag ?? "";
                    actualValue = actualValue ?? "";
                    String strValue = actualValue;

                    /* check case sensitive search */
                    if (!isCaseSensitive)
                    {
                        searchString = searchString.ToUpper();
                        strValue = strValue.ToUpper();
                    }

                    // A leading '@' is dropped from both sides, so "@Tag" and "Tag" compare equal.
                    if (searchString.StartsWith('@'.ToString()))
                        searchString = searchString.Substring(1, searchString.Length - 1);

                    if (strValue.StartsWith('@'.ToString()))
                        strValue = strValue.Substring(1, strValue.Length - 1);
                    /* valid if should be a whole search look for the whole word without any special character */
                    if (isMatchWholeWord)
                    {
                        // A whole-word match needs the texts to be equal after those steps; the
                        // entry "*" matches every tag.
                        if (searchString.Equals(strValue) || searchEntry == "*")
                            list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, tagEnum.Current.TagFull.Length, ed.GetReferenceInfo() != "Enable")));
                    }
                    else if (strValue.StartsWith('@'.ToString()))
                    {
                        // Enable search with @ start condition
                        strValue = strValue.Substring(1, strValue.Length - 1);

                        if (searchString.StartsWith(strValue) || searchEntry == "@*")
                            list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, searchEntry.Length + 1, ed.GetReferenceInfo() != "Enable")));
                    }
                    else if (strValue.StartsWith("*") && strValue.EndsWith("*"))
                    {
                        // "*text*" matches any tag containing the text, "*text" matches a suffix,
                        // "text*" matches a prefix.
                        strValue = strValue.Replace("*", "");
                        if (searchString.Contains(strValue))
                            list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, searchEntry.Length + 1, ed.GetReferenceInfo() != "Enable")));
                    }
                    else if (strValue.StartsWith("*"))
                    {
                        strValue = strValue.Substring(1, strValue.Length - 1);

                        if (searchString.EndsWith(strValue))
                            list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, searchEntry.Length + 1, ed.GetReferenceInfo() != "Enable")));
                    }
                    else if (strValue.EndsWith("*"))
                    {
                        strValue = strValue.Replace("*", "");

                        if (searchString.StartsWith(strValue))
                            list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, searchEntry.Length + 1, ed.GetReferenceInfo() != "Enable")));
                    }
                    /* perform a not-whole search */
                    else if (searchString.Contains(strValue) || searchEntry == "*")
                        list.Add(CreateTagReference(TargetTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), tagEnum.Current.Position, searchEntry.Length + 1, ed.GetReferenceInfo() != "Enable")));
                }
                tagEnum.Dispose();
                tagEnum = null;
            }
        }

        /// <summary>
        /// User control Editor reference definition
        /// </summary>
        /// <returns>The reference for the edited tag</returns>
        public override EditorReference GetEditorReference()
        {
            return new TunnelingEditorReference();
        }

        /// <summary>
        /// Method to obtain an editor reference given a specific target on the editor
        /// </summary>
        /// <param name="info">Other information about the signal usage</param>
        /// <returns></returns>
        public EditorReference GetEditorReference(string info)
        {
            return new TunnelingEditorReference(info);
        }
        #endregion Referencies

        #region ILogicalUNIT role

        /// <summary>
        /// Reads the source code of this document
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.IList<object> getLogicalObjects()
        {
            List<Object> returnList = new List<object>();

            if (this.InternalItems != null)
            {
                foreach (TunItem item in this.InternalItems)
                {
                    if (!item.IsBlankItem)
                        returnList.Add(item);
                }
            }
            return returnList;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            return logicalObject.ToString();
        }


        public string getLogicalObjectDescription(object logicalObject, string TagSide)
        {
            if (logicalObject is TunItem)
            {
                if (TagSide == "Left Item")
                {
                    return ((TunItem)logicalObject).TagLeft;
                }
                return ((TunItem)logicalObject).TagRight;
            }
            return logicalObject.ToString();
        }

        public override System.Uri getLogicalObjectIconUri(object logicalObject)
        {
            return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/TunDoc.ico", "TunnelingEditor");
        }

        #endregion

        #region Validate

        /// <summary>
        /// Document to be valid, evaluate the master enable and validate each item in the grid
        /// </summary>
        /// <param name="errors">List of errors</param>
        /// <returns></returns>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool result = base.Validate(ref errors, detailedValition);

            Kernel.Tag.TagEnumerator tagEnum = null;     

            /* a constant enable has no tags to be verified */
            if (!string.IsNullOrEmpty(this.enable)
                && !this.enable.ToUpper().Equals("TRUE")
                && !this.enable.ToUpper().Equals("FALSE"))
            {
                tagEnum = new Kernel.Tag.TagEnumerator(this.enable);

                while (tagEnum.MoveNext())
                {
                    if (tagEnum.Current == null)
                        continue;

                    KeyValuePair<Kernel.Tag.EnumTagStringErrors, string> errorCode = tagEnum.Current.ErrorCode;
                    if (errorCode.Key != Kernel.Tag.EnumTagStringErrors.NoError)
                    {
                        errors.Add(new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error,
                            string.Format("{0} - {1}", errorCode.Key, errorCode.Value),
                            Name,
                            "Enable"),
                            this.FullNameDocument,
                            GetEditorReference("Enable")));
                        result = false;
                    }
                }
                tagEnum.Dispose();
                tagEnum = null;
            }

            // validate each item in the grid evaluating the possible paths
            foreach (TunItem item in InternalItems)
            {
                item.ValidateTunnellingItem();

                if (!string.IsNullOrEmpty(item.Warning))
                {
                    // The reported side is left when the left side has an error, otherwise right.
                    string errorSide = !string.IsNullOrEmpty(item.ErrorLeft) ? "Left Item" : "Right Item";
                    int length = !string.IsNullOrEmpty(item.ErrorLeft) ? item.TagLeft.Length : item.TagRight.Length;

                    errors.Add(new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, 
                        item.Warning,
                         string.Format("Item {0}", this.InternalItems.IndexOf(item) + 1),
                         "Items"),
                         this.FullNameDocument, 
                         new TunnelingEditorReference(errorSide, 0, length, this.InternalItems.IndexOf(item), true)));
                    result = false;
                }
            }
            return result;
        }
        #endregion Validate

        #region BuildDLL

        public override bool BuildDll(bool isRuntime = false)
        {
            string sDocName = Kernel.Helpers.Paths.ReturnCompiledGroupName(Name, this.Editor.DocDirectory);
            int count = 0;
            bool leftSource, rightSource;

            // A fresh compiler is made on every build and the previous one is replaced.
            this.compiler = factory.CreateCompiler(true);
            // The enable unit is first compiled without writing a library; the full library is
            // written only after all item units are added.
            this.compiler.GenerateDll = false;

            GetEnableLogic();

            // add the enabling logic
            compiler.Units.Add(enableLogic);

            this.compiler.Name = sDocName;
            this.compiler.Path = Folder;
            this.compiler.Compile(false);

            foreach (TunItem item in InternalItems)
            {
                // Blank items are skipped and do not advance the row counter, so ItemRow counts
                // only non-blank items.
                if (item.IsBlankItem)
                    continue;

                item.ItemRow = count;
                item.ValidateTunnellingItem();

                // Items without a direction or with validation errors are left out of the library
                // but are still stored in the document.
                if (item.Direction == TunDirection.None
                    || item.HasError)
                    continue;

                // Associate with the Document for access
                item.GenerateExpression(factory, sDocName);

                try
                {
                    // FromTo uses the left side as source, ToFrom the right, and Both compiles
                    // both expressions.
                    leftSource = item.Direction == TunDirection.FromTo
                        || item.Direction == TunDirection.Both;
                    rightSource = item.Direction == TunDirection.ToFrom
                        || item.Direction == TunDirection.Both;

                    if (!leftSource && !rightSource)
                    {
                        item.HasError = true;
                        continue;
                    }

                    // add the logic units to build the unit
                    if (leftSource)
                        this.compiler.Units.Add(item.TagExpressionLeft);

                    if (rightSource)
                        this.compiler.Units.Add(item.TagExpressionRight);
                }
                catch (Exception)
                {
                    item.HasError = true;
                    continue;
                }

                count++;
            }

            this.compiler.GenerateDll = true;

            return this.compiler.Compile(false);
        }
        #endregion BuildDLL

        #region private helpers
        /// <summary>
        /// Method to verify if the current node contains the item passed by reference
        /// </summary>
        /// <param name="tunItem">Verifiable item</param>
        /// <returns>true if the document contains the item, false otherwise</returns>
        public bool ContainsItem(TunItem tunItem)
        {
            foreach (TunItem item in this.InternalItems)
            {
                if (item.Equals(tunItem))
                    return true;
            }
            return false;
        }
        #endregion private helpers

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    /* 1) Displayed items cleanup */
                    if (this.items != null)
                    {
                        this.items.UnregisterOnCollectionChanged(Items_CollectionChanged);
                        this.items.UnregisterOnPropertyChanging(CollectionChangingNotify);

                        foreach (TunItem child in this.items)
                        {
                            child.UnregisterOnPropertyChanged(ItemChangeNotify);
                            child.UnregisterOnPropertyChanging(ItemChangingNotify);
                            child.Dispose();
                        }

                        this.items.Clear();
                        // Displayed items are disposed here, and those also in the stored list are
                        // disposed again below.
                        this.items = null;
                    }

                    /* 2) Stored items cleanup */
                    if (this._items != null)
                    {
                        foreach (TunItem child in this._items)
                        {
                            child.Dispose();
                        }

                        this._items.Clear();
                        this._items = null;
                    }

                    /* 3) cache items should be disposed and set to null */
                    if (this.itemsToAdd != null)
                    {
                        foreach (TunItem child in this.itemsToAdd)
                        {
                            child.Dispose();
                        }

                        this.itemsToAdd.Clear();
                        this.itemsToAdd = null;
                    }

                    /* 4) Local fields cleanup */
                    if (this.enableLogic != null)
                    {
                        this.enableLogic.Dispose();
                        this.enableLogic = null;
                    }

                    if (this.compiler != null)
                    {
                        this.compiler.Dispose();
                        this.compiler = null;
                    }

                    this.enable = null;
                }
                base.Dispose(disposing);
                // The flag is set after the base dispose, so repeated calls do nothing.
                disposed = true;
            }
        }
        #endregion IDisposable
                    
        #region BMD Work-around

        static TunDocument()
        {
            // Create the logic fabric for logic expressions
            factory = new LogicalFactory();
        }
        #endregion BMD Work-around
    }
}
