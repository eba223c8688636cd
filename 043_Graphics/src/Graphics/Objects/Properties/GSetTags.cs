/*
 * Holds an editable list of tag/value rows for a graphic property, kept in an observable
 * collection that is serialized as TagsAndValues. Edits are reported through SetChanging and
 * SetChanged. SetNotificationChanges hooks the collection and every existing row, and
 * Items_CollectionChanged hooks rows added later. Row edits report as "Items", while list changes
 * report as "TagsAndValues". The InUndoRedo flag suppresses SetChanging during internal rewrites,
 * and isValidating also hides the blank-row append from SetChanged.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GSetTags", Namespace = "Graphics.Objects.Properties")]
    [KnownType(typeof(Kernel.Logic.LogicalExpr))]
    public class GSetTags : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        [Browsable(false)]
        [DataMember(Name = "TagsAndValues")]
        private PHIObservableCollectionWpf<TagToSet> _tagsAndValues;
        /// <summary>
        /// Set only while ValidateEmptyItem appends its blank row, so Items_CollectionChanged skips
        /// SetChanged for that one add.
        /// </summary>
        private bool isValidating;
        public PHIObservableCollectionWpf<TagToSet> TagsAndValues
        {
            get { return _tagsAndValues; }
            set
            {
                if (_tagsAndValues != value)
                {
                    // SetChanging is skipped while InUndoRedo is set, but SetChanged is still
                    // raised whenever a different instance is assigned.
                    if (!InUndoRedo)
                        SetChanging("TagsAndValues");
                    _tagsAndValues = value;
                    SetChanged("TagsAndValues");
                }
            }
        }
        /// <summary>
        /// Returns the localized tooltip text only when tooltips are enabled in project settings;
        /// otherwise it returns null.
        /// </summary>
        public string TooltipGSetTags { get
            {
                if (ProjectSettingsHandler.ShowTooltip)
                {
                    return StringTable.PropertyGrid_SetTags;
                }

                return null;
            } }

        public GSetTags()
            : base()
        {
            this._tagsAndValues = new PHIObservableCollectionWpf<TagToSet>();
            m_bIsCommonPropertyEqual = true;


            if (TagsAndValues == null)
            {
                TagsAndValues = new PHIObservableCollectionWpf<TagToSet>();
            }
            SetChanged("TagsAndValues");
        }

        /// <summary>
        /// Builds a new collection of fresh TagToSet rows from each row's Tag and Value, so the
        /// result shares no row instances with this object.
        /// </summary>
        public PHIObservableCollectionWpf<TagToSet> CloneItems()
        {
            var clonedItems = new PHIObservableCollectionWpf<TagToSet>();
            foreach (var p in TagsAndValues)
            {
                clonedItems.Add(new TagToSet(p.Tag, p.Value));
            }

            return clonedItems;
        }

        public void UpdateItems(PHIObservableCollectionWpf<TagToSet> newItems)
        {
            // The clear runs before InUndoRedo is raised, so it is reported like an ordinary edit.
            // The adds that follow skip SetChanging but still pass through Items_CollectionChanged
            // if it is hooked.
            TagsAndValues.Clear();

            bool iORI = InUndoRedo;
            InUndoRedo = true;
            foreach (var p in newItems)
            {
                TagsAndValues.Add(new TagToSet(p.Tag, p.Value));
            }
            // Restores the caller's flag instead of clearing it, so a call made during undo/redo
            // keeps InUndoRedo set.
            InUndoRedo = iORI;
        }

        public void ValidateEmptyItem()
        {
            if (_tagsAndValues == null)
                return;

            //Validate last record in the collection
            if (_tagsAndValues.Count > 0 && string.IsNullOrEmpty(_tagsAndValues.Last().Tag) && string.IsNullOrEmpty(_tagsAndValues.Last().Value))
                return;

            // Reached when the list is empty or its last row has a Tag or a Value. For example,
            // rows [(T1,5)] gain a trailing blank row, while [(T1,5),("","")] is left as it is.
            bool iORI = InUndoRedo;
            isValidating = true;
            // The finally block restores both flags even if the add throws, so later edits are not
            // left silenced.
            try
            {
                InUndoRedo = true;

                _tagsAndValues.Add(new TagToSet());
            }
            finally
            {
                isValidating = false;
                InUndoRedo = iORI;
            }
        }

        /// <summary>
        /// Row-level edits are reported as "Items", apart from list-level "TagsAndValues" changes.
        /// </summary>
        private void Items_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!InUndoRedo)
                SetChanging("Items");
        }

        private void Items_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged("Items");
        }

        private void Items_CollectionChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!InUndoRedo)
                SetChanging("TagsAndValues");
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!isValidating)
                SetChanged("TagsAndValues");

            // Only additions carry rows that need hooks; removals, resets and moves return after
            // the notification.
            if ((e.Action != NotifyCollectionChangedAction.Add) || (e.NewItems.Count <= 0))
            {
                return;
            }

            // Only the first new entry is hooked; rows added one at a time each arrive here as
            // that first entry.
            TagToSet myItem = e.NewItems[0] as TagToSet;
            if (myItem != null)
            {
                myItem.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Items_PropertyChanged));
                myItem.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Items_PropertyChanging));
            }
        }

        /// <summary>
        /// With no argument, hooks every current row to the per-item handlers; otherwise it hooks
        /// only the given item.
        /// </summary>
        public void SetItemsNotificationChanges(GAlarmItem item = null)
        {
            if (item == null)
            {
                foreach (var r in TagsAndValues)
                {
                    r.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Items_PropertyChanged));
                    r.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Items_PropertyChanging));
                }
                return;
            }

            item.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Items_PropertyChanged));
            item.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Items_PropertyChanging));
        }

        /// <summary>
        /// Must run before edits are tracked. It attaches the collection-level handlers and hooks
        /// every row already present, while rows added afterwards are hooked by
        /// Items_CollectionChanged.
        /// </summary>
        public void SetNotificationChanges()
        {
            TagsAndValues.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Items_CollectionChanging));
            TagsAndValues.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(Items_CollectionChanged));

            foreach (var p in TagsAndValues)
            {
                p.RegisterOnPropertyChanged(new PropertyChangedEventHandler(Items_PropertyChanged));
                p.RegisterOnPropertyChanging(new PropertyChangingEventHandler(Items_PropertyChanging));
            }
        }

        /// <summary>
        /// Copies rows by Tag and Value into a new instance. No handlers are attached to the copy
        /// here, so SetNotificationChanges must be called on it for its edits to be tracked.
        /// </summary>
        public object Clone()
        {
            var item = new GSetTags();
            var clonedItems = new PHIObservableCollectionWpf<TagToSet>();
            foreach (var p in TagsAndValues)
            {
                clonedItems.Add(new TagToSet(p.Tag, p.Value));
            }
            item.TagsAndValues = clonedItems;

            return item;
        }

        /// <summary>
        /// Returns only 0 or 1, never a negative value, so it signals equality rather than an
        /// order. Rows are matched as Tag+Value strings, ignoring order and multiplicity. With
        /// equal counts, [(A,1),(B,2)] against [(A,1),(A,1)] gives 0, and Tag "A1" with Value ""
        /// matches Tag "A" with Value "1".
        /// </summary>
        public int CompareTo(object obj)
        {
            var object2Compare = obj as GSetTags;
            if (object2Compare == null)
                return 1;

            if (TagsAndValues.Count != object2Compare.TagsAndValues.Count)
                return 1;

            bool isDifferent = false;
            List<string> tempTagsValues = new List<string>();
            foreach (var p in TagsAndValues)
            {
                tempTagsValues.Add(p.Tag + p.Value);
            }

            foreach (var p in object2Compare.TagsAndValues)
            {
                if (!tempTagsValues.Contains(p.Tag + p.Value))
                {
                    isDifferent = true;
                    break;
                }
            }

            if (!isDifferent)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// The propertyName argument is ignored, and any value that is not a GSetTags leaves this
        /// object unchanged.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GSetTags newObject = newValue as GSetTags;
            if (newObject != null)
            {
                UpdateItems(newObject.TagsAndValues);
                SetChanged("TagsAndValues");
            }
        }

        private bool m_bIsCommonPropertyEqual = true;
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                // Raises SetChanged only on an actual change, so assigning the same value again is
                // silent.
                if (m_bIsCommonPropertyEqual == value)
                    return;
                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }
        [Browsable(false)]
        public bool HasError { get { return false; } }

        /// <summary>
        /// Accepts any text and adds nothing to errors.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }
    }
}
