/*
 * Holds an observable collection of SmartItem entries, a content string and a modification time,
 * all serialized through data contract attributes. It relays every change inside the collection to
 * its own container as changing and changed notifications whose outer property name is
 * "SmartItems", and it carries the inner property name along. The constructor attaches no
 * handlers, so SetNotficationChanges has to run on each instance before any relay happens. Entries
 * added later are hooked as they arrive in OnPHIObservableCollectionChanged. The InUndoRedo flag
 * is pushed down to every entry and stops the collection-level changing relay, and Dispose
 * detaches the handlers and disposes each entry.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;

using WPFHelpers.Collections;
using WPFHelpers.Controls;

using Kernel.Collections;
using Kernel.Tag;
using Kernel.Messages;

using Editors;
using ConfigSuite.AttributeHelper;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
#endregion




namespace RecipeEditor.Objects.Properties
{
    #region SmartConfig Class

    /// <summary>
    /// Enthält alle SmartItems
    /// </summary>
    [DataContract(Name = "SmartConfig", Namespace = "RecipeEditor.Objects.Properties")]
    public class SmartConfig : AbstractPropertyContainer, ICloneable, IReferencedObject
    {
        #region Standardvariablen

        [DataMember(Name = "SmartItems")]
        PHIObservableCollectionWpf<SmartItem> smartItems;

        [DataMember(Name = "SmartContent")]
        string strSmartContent;

        [DataMember(Name = "ModifiedDate")]
        DateTime modifiedDate;

        /// <summary>
        /// Set at the end of Dispose so that a second call returns at once. It has no DataMember
        /// attribute, so it is not serialized.
        /// </summary>
        bool disposed;
        #endregion


        #region Konstruktor

        /// <summary>
        /// Passing false gives an empty collection, which Clone relies on so that a copy does not
        /// gain an extra default entry. For example, new SmartConfig() starts with one item and new
        /// SmartConfig(false) starts with none.
        /// </summary>
        public SmartConfig(bool addNewItem = true)
        {
            smartItems = new PHIObservableCollectionWpf<SmartItem>();
            strSmartContent = "";
            modifiedDate = DateTime.MinValue;
            if (addNewItem)
                SmartItems.Add(new SmartItem(true));
        }
        #endregion

        #region Properties.public

        /// <summary>
        /// Alle SmartItems
        /// </summary>

        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.General)]
        [AttributeDisplayName("DisplayName_SmartConfig")]
        [AttributeDescription("Description_SmartConfig")]
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [ExpandableObject()]
        public PHIObservableCollectionWpf<SmartItem> SmartItems
        {
            get { return smartItems; }
            // This setter only swaps the reference: it raises no notification and attaches no
            // handlers. SetItems is the path that announces the change and hooks the new entries.
            set { smartItems = value; }
        }

        [Browsable(false)]
        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
            set { modifiedDate = value; }
        }

        [Browsable(false)]
        public string SmartContent
        {
            get { return strSmartContent; }
            set { strSmartContent = value; }
        }
        #endregion

        public override bool InUndoRedo
        {
            get
            {
                return m_bInUndoRedo;
            }
            set
            {
                // Returning early on an unchanged value means the loop over entries only runs when
                // the flag actually toggles.
                if (m_bInUndoRedo == value)
                    return;

                m_bInUndoRedo = value;

                foreach (SmartItem item in SmartItems)
                    item.InUndoRedo = value;
            }
        }

        #region Events
        #region (Event)PropertyChanged

        /// <summary>
        /// Fängt PropertyChange Ereignisse ab und leitet diese nach 
        /// oben weiter
        /// </summary>
        /// <param name="sender">Quelle</param>
        /// <param name="e">Übergabeargument</param>
        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // "IsExp" changes are dropped before any other check, so they never mark the container
            // as changed.
            if (e.PropertyName == "IsExp")
                return;

            string Name;
            RENRIVANPropertyChangedEventArgs propChangedArg;


            switch (e.PropertyName)
            {
                case "IsUnique":
                    return;
                default:
                    // For the richer argument type coming from a nested level, a non-empty
                    // sub-property name takes the place of the property name. For example, an
                    // entry reporting property "A" with sub-property "B" is forwarded as
                    // ("SmartItems", "B", same child object, same change type).
                    propChangedArg = e as RENRIVANPropertyChangedEventArgs;

                    if (propChangedArg != null)
                    {
                        if (!string.IsNullOrEmpty(propChangedArg.SubPropertyName))
                            Name = propChangedArg.SubPropertyName;
                        else
                            Name = propChangedArg.PropertyName;

                        SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", Name, propChangedArg.ChildObject, propChangedArg.ChangedType));
                        return;
                    }
                    break;
            }

            // A plain argument from a SmartItem is forwarded as a child change of kind "Changed"
            // with the sender as the child object. Any other sender only marks "SmartItems" as
            // changed.
            if (sender is SmartItem)
            {
                SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", e.PropertyName, sender, "Changed"));
            }
            else
                SetChanged("SmartItems");
        }
        /// <summary>
        /// Fängt PropertyChanging Ereignisse ab und leitet diese nach 
        /// oben weiter
        /// </summary>
        /// <param name="sender">Quelle</param>
        /// <param name="e">Übergabeargument</param>
        void OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            string Name;
            PHIPropertyChangingEventArgs propChangedArg;


            // This mirrors OnPropertyChanged on the changing side, but it has no "IsExp" or
            // "IsUnique" filter, so those properties still announce a change.
            propChangedArg = e as PHIPropertyChangingEventArgs;

            if (propChangedArg != null)
            {
                if (!string.IsNullOrEmpty(propChangedArg.SubPropertyName))
                    Name = propChangedArg.SubPropertyName;
                else
                    Name = propChangedArg.PropertyName;

                SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", Name, propChangedArg.ChildObject, propChangedArg.ChangingType));
                return;
            }



            if (sender is SmartItem)
            {
                // The kind here is "Changed" even though this is the changing notification.
                SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, sender, "Changed"));
            }
            else
            {
                SetChanging("SmartItems");
            }
        }
        #endregion
        #endregion

        #region Funktionen.public
        /// <summary>
        /// Hooks this container to the collection and to every current entry. Each register call
        /// removes the same method first, so calling it twice still forwards each change once.
        /// </summary>
        public void SetNotficationChanges()
        {
            // Collection-level hooks. The changing handler receives the pre-edit announcements
            // named after the operation (Add, Remove and so on), and the changed handler receives
            // the resulting collection events.
            SmartItems.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(OnPHIObservableCollectionChanged));
            SmartItems.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSmartItemPropertyChanging));

            foreach (SmartItem item in SmartItems)
            {
                // Each present entry first sets up its own notifications and then gets three
                // callbacks: changed, changing, and the index lookup GetItemIndex.
                item.SetNotificationChanges();

                item.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnPropertyChanged));
                item.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnPropertyChanging));
                item.RegisterGetItemIndex(new SmartItem.GetItemIndexHandler(GetItemIndex));
            }
        }



        public void SetItems(PHIObservableCollectionWpf<SmartItem> collection)
        {
            // During undo or redo the changing announcement is skipped, but the changed
            // notification at the end is raised in every case.
            if (!InUndoRedo)
                SetChanging("SmartItems");

            SmartItems.SetCollection(collection);
            // Hooking runs after the contents are replaced so that the entries now in the
            // collection get the callbacks.
            SetNotficationChanges();

            SetChanged("SmartItems");
        }

        #region EventAbfangroutinen
        void OnPHIObservableCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A null argument is treated as a generic change of the whole property.
            if (e == null)
            {
                SetChanged("SmartItems");
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    // Each removed entry is reported as its own child change of kind "Remove",
                    // followed by the property-level notification below.
                    if (e.OldItems.Count > 0)
                        foreach (SmartItem item in e.OldItems)
                            SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", "SmartItems", item, "Remove"));
                    break;
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems.Count > 0)
                        foreach (SmartItem item in e.NewItems)
                        {
                            // The child change is raised before the new entry is hooked.
                            SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", "SmartItems", item, "Add"));
                            // A newly added entry gets its own notifications set up, and this
                            // container attaches its handlers to it here.
                            item.SetNotificationChanges();
                            item.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnPropertyChanged));
                            item.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnPropertyChanging));
                            item.RegisterGetItemIndex(new SmartItem.GetItemIndexHandler(GetItemIndex));
                        }
                    break;
            }

            // Every action ends here. For Replace, Move or Reset this is the only notification;
            // for Add and Remove it follows the per-item child notifications.
            SetChanged("SmartItems");
        }

        void OnSmartItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // No changing relay at all while undo or redo is running.
            if (InUndoRedo)
                return;

            PHINotifyCollectionChangingEventArgs realArgs;

            switch (e.PropertyName)
            {
                case "Remove":
                case "RemoveAt":
                    // Remove and RemoveAt can name the affected slot only when the argument is the
                    // collection-changing type. Otherwise only a generic changing notification is
                    // raised.
                    if (!(e is PHINotifyCollectionChangingEventArgs))
                    {
                        SetChanging("SmartItems");
                        return;
                    }
                    realArgs = e as PHINotifyCollectionChangingEventArgs;
                    // The child-object slot here carries ItemIndex, which is a position and not
                    // the item. The Add cases pass null in that slot.
                    SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, realArgs.ItemIndex, "Remove"));
                    break;
                case "Add":
                    SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, null, "Add"));
                    break;
                // AddRange and AddRemoveRange are both announced as "Add" and RemoveRange as
                // "Remove", none of them with a child object.
                case "AddRange":
                    SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, null, "Add"));
                    break;
                case "RemoveRange":
                    SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, null, "Remove"));
                    break;
                case "AddRemoveRange":
                    SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", e.PropertyName, null, "Add"));
                    break;
                default:
                    SetChanging("SmartItems");
                    break;
            }
        }
        #endregion

        public override string getIndex()
        {
            // Returns a fixed help page name whatever the contents are.
            return "SmartRecipeExamples.htm";
        }
        #endregion

        #region interface ICloneable

        /// <summary>
        /// Ermöglicht Clone
        /// </summary>
        /// <returns>Clone</returns>
        public object Clone()
        {
            // Built with false so that no default entry appears. The content and date are copied,
            // then each entry is cloned in order. The copy gets no handlers; SetNotficationChanges
            // has to be called on it.
            SmartConfig asignal = new SmartConfig(false);
            asignal.strSmartContent = strSmartContent;
            asignal.modifiedDate = modifiedDate;
            foreach (SmartItem item in SmartItems)
            {
                asignal.SmartItems.Add(item.Clone() as SmartItem);
            }
            return asignal;
        }
        #endregion

        public EditorReference GetEditorReference()
        {
            var i = SmartItems.FirstOrDefault();
            // The reference uses the Tag of the first entry. An empty collection yields an empty
            // tag, and the type name "SmartItem" is used in both cases.
            return i != null ? new RecipeEditorReference(i.Tag, typeof(SmartItem).Name) : new RecipeEditorReference("", typeof(SmartItem).Name);
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated call does nothing, so the entries are disposed only once.
            if (disposed)
                return;

            if (disposing)
            {
                if (smartItems != null)
                {
                    smartItems.UnregisterOnCollectionChanged(OnPHIObservableCollectionChanged);
                    smartItems.UnregisterOnPropertyChanging(OnSmartItemPropertyChanging);

                    // For each index the inner loop detaches the handlers from every still
                    // non-null entry, and then the entry at that index is detached, disposed and
                    // set to null. With 3 entries the inner loop skips 0, 1 and then 2 nulled
                    // slots on the successive passes.
                    for (int index = 0; index < smartItems.Count; index++)
                    {
                        foreach (SmartItem item in SmartItems)
                        {
                            if (item != null)
                            {
                                item.UnregisterOnPropertyChanged(OnPropertyChanged);
                                item.UnregisterOnPropertyChanging(OnPropertyChanging);
                            }
                        }

                        smartItems[index].UnregisterOnPropertyChanged(OnPropertyChanged);
                        smartItems[index].UnregisterOnPropertyChanging(OnPropertyChanging);
                        smartItems[index].Dispose();
                        smartItems[index] = null;
                    }

                    // The collection is emptied and dropped and the content is cleared. The base
                    // Dispose then runs for both values of disposing before the flag is set.
                    smartItems.Clear();
                    smartItems = null;
                }
                strSmartContent = null;
            }
            base.Dispose(disposing);
            disposed = true;
        }

        /// <summary>
        /// Handed to every hooked entry through RegisterGetItemIndex, so an entry can ask for its
        /// own position. The result comes straight from the collection's IndexOf.
        /// </summary>
        public int GetItemIndex(SmartItem item)
        {
            return SmartItems.IndexOf(item);
        }
    }
    #endregion
}
