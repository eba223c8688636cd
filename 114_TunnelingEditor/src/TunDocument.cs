/*
 * Holds a tunneling document: a list of TunItem links between a left tag and a right tag, plus an
 * Enable condition, all compiled into logical expressions. InternalItems is the full serialized
 * list, and Items is the observable collection the view binds to; OnItemsChanged mirrors changes
 * from Items back into InternalItems, and item property events feed SetChanging and SetChanged.
 * Items move into the bound collection in batches of up to 200 from the pending ItemsToAdd list
 * through InsertNonAddedItems, and Filter refills that list with the items whose tags resolve to a
 * chosen server and group. GetTagReferences and SearchTags find, and optionally rewrite, tag text
 * in Enable and in both sides of each item, while BuildDll compiles Enable and each valid item's
 * expressions for its direction. InUndoRedo, IsOpening and an internal updating flag decide which
 * of these events record a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using Kernel;
using ConfigSuite;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Editors;
using TunnelingEditor.FakeEditors;

namespace TunnelingEditor
{
    /// <summary>
    /// Serialized by DataContractSerializer under this name and namespace; the KnownType entry lets
    /// the concrete LogicalExpr be read back into the interface-typed EnableLogic field.
    /// </summary>
    [DataContract(Namespace="TunnelingEditor", Name = "Tunneling")]
    [KnownType(typeof(Kernel.Logic.LogicalExpr))]
    public class TunDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        /// <summary>
        /// Full, serialized list of items and the one that BuildDll, getLogicalObjects and
        /// GetTagReferences walk; the bound collection may hold only part of it.
        /// </summary>
        [DataMember(Name = "Items")]
        private List<TunItem> m_Items;

        /// <summary>
        /// Collection exposed as Items; after Filter or during batched loading it holds a subset of
        /// m_Items, and its order can differ from theirs.
        /// </summary>
        private PHIObservableCollection<TunItem> m_BindableItems;
        /// <summary>
        /// Items still waiting to enter the bound collection; InsertNonAddedItems takes them from
        /// the front, and Filter replaces the whole list.
        /// </summary>
        private List<TunItem> m_ItemsSource;
        /// <summary>
        /// True while InsertNonAddedItems is adding a batch, so OnItemsChanged does not report
        /// every added item as a document change.
        /// </summary>
        private bool m_UpdatingItems;

        [DataMember(Name = "Enable")]
        private string m_Enable;

        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr m_EnableLogic;

        /// <summary>
        /// While set, Remove events from the bound collection are not mirrored into InternalItems.
        /// </summary>
        private bool m_IsOpening;
        /// <summary>
        /// While set, the mutators and the Enable setter skip SetChanging, so replaying undo or
        /// redo records no new change point.
        /// </summary>
        private bool m_InUndoRedo;

        /// <summary>
        /// One factory is shared by every document; it creates both the Enable expression and the
        /// compilers.
        /// </summary>
        private static LogicalFactory m_LogicFactory = new LogicalFactory();
        /// <summary>
        /// Holds the compiler from the last BuildDll call, kept so that Dispose can release it.
        /// </summary>
        private ILogicalCompiler m_LogicalCompiler;
        bool m_IsDisposed=false;

        public bool InUndoRedo
        {
            get
            {
                return m_InUndoRedo;
            }
            set
            {
                m_InUndoRedo = value;
            }
        }

        public System.Collections.Generic.List<TunItem> ItemsToAdd
        {
            get { return m_ItemsSource; }
        }

        public TunDocument()
        {
            m_Items = new List<TunItem>();
            m_BindableItems = new PHIObservableCollection<TunItem>();

            m_ItemsSource = new List<TunItem>();

            // A new document is enabled unconditionally; GetLogicalExpression turns this literal
            // into lowercase "true".
            m_Enable = "TRUE";

            // The bound collection is still empty here, so this only hooks the collection-level
            // events.
            SetNotificationChange();
        }

        /// <summary>
        /// Mirrors changes made to the bound collection into InternalItems and hooks the property
        /// events of added items. Only Remove and Add change InternalItems; any other action, such
        /// as a reset, only reports Items as changed.
        /// </summary>
        void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TunItem newItem;
            int index;

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // While a document is opening, removals from the view are not treated as deletions
                // from the document.
                if (!IsOpening)
                {
                    foreach (TunItem item in e.OldItems)
                    {
                        if (InternalItems.Contains(item))
                        {
                            InternalItems.Remove(item);
                        }
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (TunItem item in e.NewItems)
                {
                    newItem = (TunItem)item;

                    // AddItem and batches from ItemsToAdd put the item into InternalItems first,
                    // so this branch only hooks its events and does not mirror it a second time.
                    if (InternalItems.Contains(newItem))
                    {
                        newItem.RegisterOnPropertyChanged(OnItemChanged);
                        newItem.RegisterOnPropertyChanging(OnItemChanging);
                        continue;
                    }

                    if (e is PHINotifyCollectionChangedEventArgs)
                    {
                        index = ((PHINotifyCollectionChangedEventArgs)e).ItemIndex;

                        // The view index is clamped to the internal list; for example, ItemIndex 7
                        // with 5 internal items inserts at 5, which is the same as appending.
                        if (index > InternalItems.Count)
                            index = InternalItems.Count;

                        InternalItems.Insert(index, newItem);
                    }
                    else
                    {
                        InternalItems.Add(newItem);
                    }

                    // Newly mirrored items are hooked here; items already in InternalItems
                    // were hooked above.
                    newItem.RegisterOnPropertyChanged(OnItemChanged);
                    newItem.RegisterOnPropertyChanging(OnItemChanging);
                }
            }

            // Batch loads skip this, so filling the view does not mark the document as changed.
            if (!m_UpdatingItems)
                SetChanged("Items");
        }

        /// <summary>
        /// Forwards the bound collection's changing notice to SetChanging, passing the detailed
        /// collection arguments when they are available; during undo or redo nothing is recorded.
        /// </summary>
        void OnBindableItemsChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (InUndoRedo)
                return;

            if (e is PHINotifyCollectionChangingEventArgs)
                SetChanging((PHINotifyCollectionChangingEventArgs)e);
            else
                SetChanging(e.PropertyName);
        }

        /// <summary>
        /// Hooks every item already in the bound collection and then the collection itself.
        /// Deserialized creates a fresh collection without hooks, so that collection is only
        /// tracked once this method has run on it.
        /// </summary>
        public void SetNotificationChange()
        {
            foreach (TunItem item in m_BindableItems)
            {
                item.RegisterOnPropertyChanged(OnItemChanged);
                item.RegisterOnPropertyChanging(OnItemChanging);
            }

            m_BindableItems.RegisterOnCollectionChanged(OnItemsChanged);
            m_BindableItems.RegisterOnPropertyChanging(OnBindableItemsChanging);
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so the non-serialized collections
        /// are rebuilt here. Every loaded item is queued in ItemsToAdd, and the view starts out
        /// empty.
        /// </summary>
        [OnDeserialized()]
        protected void Deserialized(StreamingContext context)
        {
            m_ItemsSource = new List<TunItem>(m_Items);
            m_BindableItems = new PHIObservableCollection<TunItem>();
        }

        /// <summary>
        /// Moves the next batch of at most 200 pending items into the bound collection and
        /// validates each one. Returns true when nothing is left to add, so 450 pending items take
        /// three calls that return false, false and then true.
        /// </summary>
        public bool InsertNonAddedItems()
        {
            bool lockWasTaken = false;
            int numberOfItemsToAdd;
            bool bRet = false;
            int index;
            TunItem item;

            if (m_ItemsSource == null)
                return true;

            // The lock is taken on the list instance itself, kept in a local so the same object is
            // released even if Filter swaps m_ItemsSource in the meantime.
            var temp = m_ItemsSource;

            try
            {
                Monitor.Enter(temp, ref lockWasTaken);

                if (m_ItemsSource.Count == 0)
                {
                    return true;
                }

                numberOfItemsToAdd = Math.Min(m_ItemsSource.Count, 200);

                // First fill an empty Bindable List
                m_UpdatingItems = true;

                for (index = 0; index < numberOfItemsToAdd; index++)
                {
                    item = m_ItemsSource[index];
                    // Each added item raises Add in OnItemsChanged. Queued items already come from
                    // InternalItems, so that handler only hooks their events.
                    m_BindableItems.Add(item);
                    item.ValidateTunnellingItem();
                }

                m_UpdatingItems = false;

                // Remove the added items from the list
                m_ItemsSource.RemoveRange(0, numberOfItemsToAdd);

                bRet = m_ItemsSource.Count == 0;
            }
            finally
            {
                if (lockWasTaken) Monitor.Exit(temp);
            }

            return bRet;
        }


        /// <summary>
        /// Marks the document changed for any item property change except the four warning and
        /// error display properties, which validation updates without editing the document.
        /// </summary>
        void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "WarningVisibility")
            {
                return;
            }
            if (e.PropertyName == "Warning")
            {
                return;
            }
            if (e.PropertyName == "ErrorRight")
            {
                return;
            }
            if (e.PropertyName == "ErrorLeft")
            {
                return;
            }

            SetChanged(e.PropertyName);
        }

        /// <summary>
        /// Records a change point only for items currently in the bound collection; edits to items
        /// that are not shown record nothing.
        /// </summary>
        void OnItemChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender is TunItem && Items.Contains((TunItem)sender))
                SetChanging("ChangeItem");
        }

        [Browsable(false)]
        public PHIObservableCollection<TunItem> Items
        {
            get
            {
				return m_BindableItems;
            }
        }

		[Browsable(false)]
		public System.Collections.Generic.List<TunItem> InternalItems
		{
			get
			{
				return m_Items;
			}
		}

        public string Enable
        {
            get
            {
                // A null value reads as an empty string, so callers such as GetTagReferences can
                // use string methods on it without a null check.
                return m_Enable == null ? "" : m_Enable;
            }

            // Only a real change records a change point, rebuilds the expression source and raises
            // the change notice; assigning the same text does nothing.
            set
            {
                if (m_Enable != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Enable");
                    }

                    m_Enable = value;

                    this.GetLogicalExpression();
                    SetChanged("Enable");
                }
            }
        }

        /// <summary>
        /// Builds the Enable expression on first use and names it from the compiled group name of
        /// FullName plus "_Enable". Text that parses as a boolean is lowercased, so "TRUE" becomes
        /// "true"; any other text is used as it is.
        /// </summary>
        private void GetLogicalExpression()
        {
            if (m_EnableLogic == null)
            {
                m_EnableLogic = m_LogicFactory.CreateExpr(Paths.ReturnCompiledGroupName(this.FullName, Editor.DocDirectory) + "_Enable", false);
            }

            bool boolEnable;

            if (bool.TryParse(Enable, out boolEnable))
            {
                m_EnableLogic.SourceCode = Enable.ToLower();
                return;
            }

            m_EnableLogic.SourceCode = Enable;
        }

        [Browsable(false)]
        public ILogicalExpr EnableLogic
        {
            get { return m_EnableLogic; }
        }

		[Browsable(false)]
		public bool IsOpening
		{
			get { return m_IsOpening; }
			set { m_IsOpening = value; }
		}

        /// <summary>
        /// The expressions are compiled before the base class saves the document.
        /// </summary>
        public override void Save()
        {
            BuildDll(false);
            base.Save();
        }

        /// <summary>
        /// Adding to InternalItems first means OnItemsChanged finds the item already there, does
        /// not mirror it again, and hooks its handlers once.
        /// </summary>
        public void AddItem(TunItem item)
        {
            if (InUndoRedo == false)
            {
                SetChanging("Add");
            }
            // Adding to InternalItems before Items is what the summary above relies on.
            InternalItems.Add(item);
            Items.Add(item);
        }

		/// <summary>
		/// Replaces oldItem with newItem in both lists, each at its own index, since a filtered
		/// view does not share positions with InternalItems. Returns false when the two items are
		/// equal or when oldItem is missing from either list, and then neither list is changed.
		/// </summary>
		public bool ChangeItem(TunItem oldItem, TunItem newItem)
		{
			int iInternalIndex,iBindableIndex;

            if (oldItem.Equals(newItem))
                return false;

            if (!InUndoRedo)
                SetChanging("ChangeItem");

			iInternalIndex = InternalItems.IndexOf(oldItem);
            iBindableIndex = Items.IndexOf(oldItem);

            if (iInternalIndex < 0)
			{
				return false;
			}

            if (iBindableIndex < 0)
            {
                return false;
            }

			InternalItems[iInternalIndex] = newItem;
            Items[iBindableIndex] = newItem;

            return true;
        }

        public void RemoveItem(TunItem item)
        {
            if (!InUndoRedo)
                SetChanging("Remove");

            // InternalItems is updated first, so the Remove event raised by Items finds nothing
            // left to remove there.
            InternalItems.Remove(item);
            Items.Remove(item);
        }

        /// <summary>
        /// The same index is used for both lists, so this assumes they hold the same items in the
        /// same order, as when the view is unfiltered and fully loaded.
        /// </summary>
        public void RemoveItemAt(int index)
        {
            InternalItems.RemoveAt(index);
            Items.RemoveAt(index);
        }

        /// <summary>
        /// Both lists are cleared explicitly because OnItemsChanged removes items from
        /// InternalItems only on a Remove event.
        /// </summary>
        public void RemoveAll()
        {
            if (!InUndoRedo)
                SetChanging("RemoveAll");

            InternalItems.Clear();
            Items.Clear();
        }

		/// <summary>
		/// Rebuilds the view from InternalItems. The "from" editor filters on left tags and the
		/// "to" editor on right tags, and a null or AllEditor side applies no filter. Only the
		/// first 200 matches are shown at once; the rest stay in ItemsToAdd.
		/// </summary>
		public void Filter(IEditor editorFrom, string sGroupFrom, IEditor editorTo, string sGroupTo)
		{
			bool bWasDirty = IsDirty; // if the document was dirty, it's gonna remain dirty after this filtering.
			IList<TunItem> tunnelingList;

            if ((object)editorFrom == null || editorFrom is FakeEditors.AllEditor)
                tunnelingList = InternalItems; // without filtering
            else
                // filter
                tunnelingList = FilterList(InternalItems, true, editorFrom, sGroupFrom);

            // The right-tag filter narrows the result of the left-tag filter, so an item has to
            // pass both.
            if ((object)editorTo != null && !(editorTo is FakeEditors.AllEditor))
                tunnelingList = FilterList(tunnelingList, false, editorTo, sGroupTo);

            // Clearing the view does not send a Remove event, so InternalItems keeps every item
            // while the view is rebuilt.
            m_BindableItems.Clear();
            m_ItemsSource.Clear();

            m_ItemsSource = new List<TunItem>(tunnelingList);

            InsertNonAddedItems();

            m_BindableItems.RegisterOnCollectionChanged(OnItemsChanged);
            m_BindableItems.RegisterOnPropertyChanging(OnBindableItemsChanging);

            SetChanged("Items");

            // Filtering only changes the view, so the dirty flag set by the change notice above is
            // put back as it was.
            IsDirty = bWasDirty;
		}

        IList<TunItem> FilterList(IList<TunItem> source, bool bFromList, IEditor editor, string sGroup)
        {
            IList<TunItem> retVal;

            Dictionary<string, List<ITag>> dicTags = new Dictionary<string, List<ITag>>();

            foreach (TunItem tunnelItem in source)
            {
                string tag;
                if (bFromList)
                    tag = tunnelItem.TagLeft;
                else
                    tag = tunnelItem.TagRight;
                if (!string.IsNullOrEmpty(tag))
                {
                    GeneralTagEnumerator enumerator = new GeneralTagEnumerator(tag, null);

                    // Tags in the text are resolved until the first one the enumerator reports
                    // with an error code; tags after it are not considered.
                    while (enumerator.MoveNext() && enumerator.Current.ErrorCode.Key == default(EnumTagStringErrors))
                    {
                        ITag itag = enumerator.FindTag(enumerator.Current) as ITag;

                        if (itag != null)
                        {
                            if (!dicTags.ContainsKey(tag))
                                dicTags.Add(tag, new List<ITag>());

                            dicTags[tag].Add(itag);
                        }
                    }

                    enumerator.Dispose();
                }
            }

            List<ITag> list = new List<ITag>();

            // With the all-editors group name, only the server is compared.
            if (sGroup == ConfigSuite.Internationalization.StringTable.AllEditor_Name)
            {
                foreach (KeyValuePair<string, List<ITag>> pair in dicTags)
                {
                    foreach (ITag tag in pair.Value)
                    {
                        if (tag.CommUri != null)
                        {
                            if (tag.CommUri.Server == editor.Server)
                                list.Add(tag);
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, List<ITag>> pair in dicTags)
                {
                    foreach (ITag tag in pair.Value)
                    {
                        if (tag.CommUri != null)
                        {
                            // The condition reads as (sGroup not empty and group equal) or sGroup
                            // empty, so an empty group matches any group on the server.
                            if (tag.CommUri.Server == editor.Server)
                                if (!string.IsNullOrEmpty(sGroup) && tag.CommUri.Group == sGroup || string.IsNullOrEmpty(sGroup))
                                    list.Add(tag);
                        }
                    }
                }
            }

            // Collects the tag texts that have at least one accepted tag; a text may appear more
            // than once, which does not change the result.
            List<string> res = new List<string>();
            if (list.Count > 0)
            {   
                foreach (KeyValuePair<string, List<ITag>> pair in dicTags)
                {
                    foreach (ITag tag in pair.Value)
                    {
                        if (list.Contains(tag))
                        {
                            res.Add(pair.Key);
                        }
                    }
                }

                retVal = new List<TunItem>();

                // Items are matched by their whole tag text, so two items with identical text on
                // the chosen side are kept or dropped together.
                retVal = new List<TunItem>(
                    from item in source.Cast<TunItem>()
                    where res.Contains(bFromList ? item.TagLeft : item.TagRight)
                    select item);
            }
            else
            {
                retVal = new List<TunItem>();
            }
            res.Clear();
            res = null;
            dicTags.Clear();
            dicTags = null;

            return retVal;
        }
        
        /// <summary>
        /// Searches Enable and both sides of every item in InternalItems and, when replace is set,
        /// rewrites the match through ReplaceTagMatch. For replacing, only the reference added last
        /// for a property is used, so one call rewrites at most one match per property.
        /// </summary>
        public override List<MessageData> GetTagReferences(String searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> resultList = new List<MessageData>();
            int oldLength = 0;

            // Enable is searched only when it contains an '@', meaning it holds at least one tag
            // reference.
            if (Enable.Contains('@'))
            {
                oldLength = resultList.Count;
                this.SearchTags(searchEntry, Enable, resultList, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);

                // A replace is attempted only when this search added a reference, which keeps the
                // cast on the last entry pointing at this property's match.
                if (replace && resultList.Count > oldLength)
                {
                    //modify it
                    //if it is enable
                    TunnelingEditorReference reference = (TunnelingEditorReference)resultList[resultList.Count - 1].m_Reference;
                    // The reference column points at the tag's '@', which is kept; outside
                    // whole-word mode only the matched text inside the tag is replaced.
                    Enable = ReplaceTagMatch(Enable, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
                }
            }

            foreach (TunItem item in InternalItems)
            {
                oldLength = resultList.Count;
                this.SearchTags(searchEntry, item.TagLeft, resultList, GetEditorReference("Left Item"), isCaseSensitive, isMatchWholeWord);

                if (resultList.Count > oldLength)
                {
                    if (replace)
                    {
                        // Setting InReplaceAction to true is telling the 
                        // ViewModel_TagLeft property not to set to error or warning validation.
                        item.InReplaceAction = true;

                        //modify it
                        //if it is left item
                        TunnelingEditorReference reference = (TunnelingEditorReference)resultList[resultList.Count - 1].m_Reference;
                        item.TagLeft = ReplaceTagMatch(item.TagLeft, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);

                        item.InReplaceAction = false;
                    }

                    //Row is not zero based
                    ((TunnelingEditorReference)resultList[resultList.Count - 1].m_Reference).Line = Items.IndexOf(item);
                }

                oldLength = resultList.Count;
                this.SearchTags(searchEntry, item.TagRight, resultList, GetEditorReference("Right Item"), isCaseSensitive, isMatchWholeWord);

                if (resultList.Count > oldLength)
                {
                    if (replace)
                    {
                        // Setting InReplaceAction to true is telling the 
                        // ViewModel_TagRight property not to set to error or warning validation.
                        item.InReplaceAction = true;

                        //modify it
                        //if it is right item
                        TunnelingEditorReference reference = (TunnelingEditorReference)resultList[resultList.Count - 1].m_Reference;
                        item.TagRight = ReplaceTagMatch(item.TagRight, reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);

                        item.InReplaceAction = false;
                    }

                    //Row is not zero based
                    ((TunnelingEditorReference)resultList[resultList.Count - 1].m_Reference).Line = Items.IndexOf(item);
                }

            }

            return resultList;
        }

        /// <summary>
        /// Adds a reference to list for each tag in property that matches searchEntry. Spaces are
        /// removed and, unless the search is case-sensitive, both sides are uppercased. One leading
        /// '@' is also stripped from each side.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {            
            if (string.IsNullOrEmpty(property))
                return;

            // Each line is enumerated separately, so a reported position is a column within its
            // own line.
            foreach (string subExpr in property.Split('\n').ToList())
            {
                TagEnumerator senum = new TagEnumerator(subExpr, null);
                string currTag;

                while (senum.MoveNext()) //go foreach
                {
                    currTag = senum.Current?.TagFull?.Replace(" ", "");
                    string currTagNoPrefix = currTag ?? "";
                    string searchTextNoPrefix = searchEntry?.Replace(" ", "") ?? "";
                    
                    if (!isCaseSensitive)
                    {
                        currTagNoPrefix = currTagNoPrefix.ToUpper(); 
                        searchTextNoPrefix = searchTextNoPrefix.ToUpper();
                    }

                    // After stripping, "@Motor1" and "Motor1" compare the same way.
                    if (currTagNoPrefix.StartsWith('@'.ToString()))
                        currTagNoPrefix = currTagNoPrefix.Substring(1, currTagNoPrefix.Length - 1);
                    if (searchTextNoPrefix.StartsWith('@'.ToString()))
                        searchTextNoPrefix = searchTextNoPrefix.Substring(1, searchTextNoPrefix.Length - 1);

                    // In whole-word mode the reported length is the full tag text; every other
                    // mode reports the search text's length plus one.
                    if (isMatchWholeWord)
                    {
                        if (currTagNoPrefix.Equals(searchTextNoPrefix) || searchEntry == "*")
                        {
                            list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, senum.Current.TagFull.Length, ed.GetReferenceInfo() != "Enable")));
                        }
                    }
                    else if (searchTextNoPrefix.StartsWith('@'.ToString()))
                    {
                        // This branch is reached only when the search text began with two '@'; it
                        // then matches tag names that start with what remains.
                        searchTextNoPrefix = searchTextNoPrefix.Substring(1, searchTextNoPrefix.Length - 1);              
                        if (currTagNoPrefix.StartsWith(searchTextNoPrefix) || searchEntry == "@*")
                        {
                            list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, searchEntry.Length+1, ed.GetReferenceInfo() != "Enable")));
                        }
                    }
                    else if (searchTextNoPrefix.StartsWith("*") && searchTextNoPrefix.EndsWith("*"))
                    {
                        // A search written as *x* matches any tag containing x.
                        searchTextNoPrefix = searchTextNoPrefix.Replace("*", "");
                        if (currTagNoPrefix.Contains(searchTextNoPrefix))
                        {
                            list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, searchEntry.Length+1, ed.GetReferenceInfo() != "Enable")));
                        }
                    }
                    else if (searchTextNoPrefix.StartsWith("*"))
                    {
                        // A search written as *x matches tags ending in x.
                        searchTextNoPrefix = searchTextNoPrefix.Substring(1, searchTextNoPrefix.Length - 1);                      
                        if (currTagNoPrefix.EndsWith(searchTextNoPrefix))
                        {
                            list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, searchEntry.Length+1, ed.GetReferenceInfo() != "Enable")));
                        }
                    }
                    else if (searchTextNoPrefix.EndsWith("*"))
                    {
                        // A search written as x* matches tags starting with x. For example,
                        // "@Motor*" without case sensitivity becomes "MOTOR" and matches
                        // "@Motor1.Speed".
                        searchTextNoPrefix = searchTextNoPrefix.Replace("*", "");
                        if (currTagNoPrefix.StartsWith(searchTextNoPrefix))
                        {
                            list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, searchEntry.Length+1, ed.GetReferenceInfo() != "Enable")));
                        }
                    }
                    else if (currTagNoPrefix.Contains(searchTextNoPrefix) || searchEntry == "*")
                    {
                        // Without wildcards, a plain search matches any tag that contains the
                        // text.
                        list.Add(CreateTagReference(currTag, new TunnelingEditorReference(((TunnelingEditorReference)ed).GetReferenceInfo(), senum.Current.Position, searchEntry.Length+1, ed.GetReferenceInfo() != "Enable")));
                    }
                }

                senum.Dispose();
                senum = null;
            }
        }

        public override EditorReference GetEditorReference()
        {
            return new TunnelingEditorReference();
        }

        public EditorReference GetEditorReference(string info)
        {
            return new TunnelingEditorReference(info);
        }

        /// <summary>
        /// Returns the non-blank items of the full list, or an empty list once Dispose has cleared
        /// it.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> retVal = new List<object>();

            if (m_Items != null)
            {
                foreach (TunItem item in m_Items)
                {
                    if (item.IsBlankItem == false)
                        retVal.Add(item);
                }
            }

            return retVal;
        }

        public override string getLogicalObjectDescription(object logicalObject)
        {
            return logicalObject.ToString();
        }

        /// <summary>
        /// TagSide "Left Item" returns the left tag, and any other value returns the right tag.
        /// Objects that are not TunItem fall back to ToString.
        /// </summary>
        public string getLogicalObjectDescription(object logicalObject, string TagSide)
        {
            if (logicalObject is TunItem)
            {
                if (TagSide == "Left Item")
                    return ((TunItem)logicalObject).TagLeft;
                else
                    return ((TunItem)logicalObject).TagRight;
            }
            return logicalObject.ToString();
        }

        /// <summary>
        /// Compiles Enable and then every usable item into one group named from Name. Items that
        /// are blank, have no direction or already have errors add no expressions. The return value
        /// is the result of the final compile.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            int counter;
            string GroupName = Paths.ReturnCompiledGroupName(this.Name, Editor.DocDirectory);
            bool addLeftExpression;
            bool addRightExpression;

            // The first compile runs with GenerateDll false and only the Enable unit; the same
            // compiler then receives the item units, and the final compile runs with GenerateDll
            // true.
            m_LogicalCompiler = m_LogicFactory.CreateCompiler(true);
            m_LogicalCompiler.GenerateDll = false;

            this.GetLogicalExpression();

            m_LogicalCompiler.Units.Add(m_EnableLogic);
            m_LogicalCompiler.Name = GroupName;
            m_LogicalCompiler.Path = this.Folder;
            m_LogicalCompiler.Compile(false);

            counter = 0;

            foreach (TunItem item in InternalItems)
            {
                if (item.IsBlankItem)
                    continue;

                // ItemRow counts only items that contributed expressions. With items A (valid), B
                // (direction None) and C (valid), the rows are 0, 1 and 1, because B does not
                // advance the counter.
                item.ItemRow = counter;

                if (item.Direction == TunDirection.None || item.HasError)
                    continue;

                item.GenerateExpression(m_LogicFactory, GroupName);

                try
                {
                    // FromTo compiles the left expression, ToFrom the right one, and Both compiles
                    // both.
                    addLeftExpression = item.Direction == TunDirection.FromTo ||
                                        item.Direction == TunDirection.Both;

                    addRightExpression = item.Direction == TunDirection.ToFrom ||
                                         item.Direction == TunDirection.Both;

                    // An item that points to no side is an error
                    if (!addLeftExpression && !addRightExpression)
                    {
                        item.HasError = true;
                        continue;
                    }

                    if (addLeftExpression)
                        m_LogicalCompiler.Units.Add(item.TagExpressionLeft);

                    if (addRightExpression)
                        m_LogicalCompiler.Units.Add(item.TagExpressionRight);
                }
                catch (Exception)
                {
                    item.HasError = true;
                    continue;
                }

                counter++;
            }

            m_LogicalCompiler.GenerateDll = true;

            return m_LogicalCompiler.Compile(false);
        }

        /// <summary>
        /// Compares with TunItem.Equals over the full list, so the result depends on that type's
        /// equality and not on reference identity.
        /// </summary>
        public bool ContainsItem(TunItem tunItem)
        {
            foreach (TunItem item in InternalItems)
            {
                if (item.Equals(tunItem))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unhooks every handler from the bound collection and its items, disposes the items in all
        /// three lists and releases the Enable expression and the compiler. The flag set at the end
        /// makes later calls return at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (m_IsDisposed)
                return;

            if (disposing)
            {
                if (m_BindableItems != null)
                {
                    m_BindableItems.UnregisterOnCollectionChanged(OnItemsChanged);
                    m_BindableItems.UnregisterOnPropertyChanging(OnBindableItemsChanging);

                    // Handlers are removed before each item is disposed, so events raised during
                    // disposal do not reach this document.
                    foreach (TunItem item in m_BindableItems)
                    {
                        item.UnregisterOnPropertyChanged(OnItemChanged);
                        item.UnregisterOnPropertyChanging(OnItemChanging);
                        item.Dispose();
                    }

                    m_BindableItems.Clear();
                    this.m_BindableItems = null;
                }

                if (m_Items != null)
                {
                    foreach (TunItem item in m_Items)
                    {
                        item.Dispose();
                    }

                    m_Items.Clear();
                    m_Items = null;
                }

                if (m_ItemsSource != null)
                {
                    foreach (TunItem item in m_ItemsSource)
                    {
                        item.Dispose();
                    }

                    m_ItemsSource.Clear();
                    m_ItemsSource = null;
                }

                if (m_EnableLogic != null)
                {
                    m_EnableLogic.Dispose();
                    m_EnableLogic = null;
                }

                if (m_LogicalCompiler != null)
                {
                    m_LogicalCompiler.Dispose();
                    m_LogicalCompiler = null;
                }

                this.m_Enable = null;
            }

            base.Dispose(disposing);

            // Set only after the base class has run, so a base Dispose that throws leaves the
            // document able to be disposed again.
            m_IsDisposed = true;
        }
    }
}
