/*
 * Keeps the list of screen tag items read from the graphics document named by Target, plus a
 * collection of pairs whose ScreenTag values refer to those items by name. When Target changes
 * from one non-empty name to another, PopulateScreenTags loads that document's .gra file, takes
 * its tag list if the names differ, and removes pairs that point at tags no longer present.
 * Changes to either collection are passed on as PropertyChanging and PropertyChanged events named
 * after the property, through handlers the constructor attaches with SetNotificationChanges.
 * Dispose detaches those handlers and empties both collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using WPFHelpers.Collections;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Helpers;
using System.Collections.Specialized;

namespace Graphics.Objects.Properties
{
    using ScreenTags = PHIObservableCollectionWpf<ScreenTagItem>;
    using PairScreenTags = PHIObservableCollectionWpf<PairTagScreenTag>;

    /// <summary>
    /// Only the two collections are data members, so Target, Enabled and the flags are not
    /// serialized. DataContractSerializer does not run the constructor, so a deserialized instance
    /// has a null target, Enabled false and no collection handlers until SetNotificationChanges is
    /// called.
    /// </summary>
    [DataContract(Name = "GScreenTagsPicker", Namespace = "Graphics.Objects.Properties")]
    public class GScreenTagsPicker : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
    {
        #region Members

        /// <summary>
        /// Tag items of the target document, kept in that document's order so PopulateScreenTags
        /// can compare them by index.
        /// </summary>
        [DataMember(Name = "ScreenTags")]
        private ScreenTags screenTags;
        [DataMember(Name = "ScreenTagsDictionary")]
        private PairScreenTags screenTagsDictionary;

        /// <summary>
        /// Only consulted by the ScreenTagsDictionary setter, where it suppresses the
        /// PropertyChanging event.
        /// </summary>
        private bool inUndoRedo;
        private string target;

        bool enabled;
     #endregion

     #region Properties

      /// <summary>
      /// Assigning a new collection raises PropertyChanged but no PropertyChanging, unlike
      /// SetScreenTags, which raises both.
      /// </summary>
      public ScreenTags ScreenTags
      {
         get { return screenTags; }
         set
         {
                screenTags = value;
                SetChanged("ScreenTags");
         }
      }

      /// <summary>
      /// Setting this while InUndoRedo is true raises only PropertyChanged, so listeners that react
      /// to PropertyChanging are not told about the change.
      /// </summary>
      public PairScreenTags ScreenTagsDictionary
      {
         get { return screenTagsDictionary; }
         set
         {
            if (!InUndoRedo)
                SetChanging("ScreenTagsDictionary");

            screenTagsDictionary = value;

            SetChanged("ScreenTagsDictionary");
         }
      }

      public bool InUndoRedo
      {
         get { return inUndoRedo; }
         set { inUndoRedo = value; }
      }

      public string Target
      {
            get { return target; }
            set
            {
                // PopulateScreenTags runs only when the previous target was non-empty. The first
                // move away from the empty constructor value therefore only stores the name. In
                // that case target is set before the call because PopulateScreenTags reads it
                // through Target.
                if (target != value)
                {
                    if (!string.IsNullOrEmpty(target))
                    {
                        target = value;
                        PopulateScreenTags();
                    }

                    target = value;
                    SetChanged("Target");
                }
            }
        }

      public bool Enabled
      {
         get { return enabled; }
         set
         {
            if (enabled != value)
            {
               enabled = value;
               SetChanged("Enabled");
            }
         }
      }

    #endregion

    #region Constructors

        public GScreenTagsPicker()
        {
            screenTags = new PHIObservableCollectionWpf<ScreenTagItem>();
            screenTagsDictionary = new PHIObservableCollectionWpf<PairTagScreenTag>();

            target = "";
            enabled = true;
            IsCommonPropertyEqual = true;

            SetNotificationChanges(false);
        }

        /// <summary>
        /// Records the last argument given to SetNotificationChanges and is not read anywhere else.
        /// </summary>
        bool cscribed = false;
        /// <summary>
        /// With false, both collections' PropertyChanging events are forwarded as well.
        /// CollectionChanged is forwarded in either case. The constructor calls this with false.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            cscribed = subscribed;
            if (!cscribed)
            {
                screenTags.RegisterOnPropertyChanging(new PropertyChangingEventHandler(screenTags_PropertyChanging));
                screenTagsDictionary.RegisterOnPropertyChanging(new PropertyChangingEventHandler(screenTagsDictionary_PropertyChanging));
            }

            screenTags.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ScreenTags_CollectionChanged));
            screenTagsDictionary.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ScreenTagsDictionary_CollectionChanged));
        }


        public void PopulateScreenTags()
        {
            // With no target nothing is loaded. A null list is replaced by one holding a single
            // empty item, and an existing list is left unchanged.
            if (string.IsNullOrEmpty(Target))
            {
                if (screenTags == null)
                {
                    ScreenTags = new ScreenTags();
                    ScreenTags.Add(new ScreenTagItem("", "", null));
                }
                return;
            }

            bool changed = false;
            // The document path is Paths.GraphicsPath followed by the target name and ".gra", so
            // Target holds a bare name with no folder or extension. If CreateDocument yields no
            // GDocument, both collections stay as they were.
            GDocument oDocument = new GEditor().CreateDocument(Kernel.Helpers.Paths.GraphicsPath + Target + ".gra") as GDocument;
            if (oDocument != null)
            {
                // The lists count as unchanged only when they have the same length and the same
                // Name at every index. A reordered list with the same names counts as changed.
                if (ScreenTags.Count != oDocument.ScreenTags.Items.Count)
                    changed = true;

                if (!changed)
                {
                    for (int i = 0; i < ScreenTags.Count; i++)
                    {
                        if (ScreenTags[i].Name != oDocument.ScreenTags.Items[i].Name)
                        {
                            changed = true;
                            break;
                        }
                    }
                }

                if (!changed)
                    return;

                List<string> screenNames = new List<string>();
                // ScreenTags now refers to whatever collection the document's Items returns, and
                // the setter raises PropertyChanged for it.
                ScreenTags = oDocument.ScreenTags.Items;
                foreach (var screenTagItem in ScreenTags)
                    screenNames.Add(screenTagItem.Name);

                // The loop walks backward so that a removal never shifts an entry not yet visited.
                // Example with names {A, B} and pairs [A, "", C]: j=2 removes C, j=1 keeps the
                // empty entry, and j=0 keeps A.
                int j = ScreenTagsDictionary.Count - 1;//remove pairs whose screen tag no longer exists
                while (j >= 0)
                {
                    // Pairs with no screen tag are kept on purpose, whatever the tag list holds.
                    if (string.IsNullOrEmpty(ScreenTagsDictionary[j].ScreenTag) || screenNames.Contains(ScreenTagsDictionary[j].ScreenTag))
                    {
                        j--;
                        continue;
                    }

                    ScreenTagsDictionary.Remove(ScreenTagsDictionary[j]);
                    j--;
                }
            }
        }

        /// <summary>
        /// Turns a change on a single tag item into a PropertyChanging event for the whole
        /// ScreenTags property. Dispose detaches it from every item.
        /// </summary>
        void screenTagItem_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ScreenTags");
        }

        void screenTags_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged("ScreenTags");
        }

        void screenTags_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ScreenTags");
        }

        void screenTagsDictionary_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ScreenTagsDictionary");
        }

        /// <summary>
        /// Any add, remove, replace or reset in the list is reported as a change of ScreenTags.
        /// </summary>
        void ScreenTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("ScreenTags");
        }

        void ScreenTagsDictionary_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("ScreenTagsDictionary");
        }

        /// <summary>
        /// Items are compared with the != operator, so unless ScreenTagItem overloads it, two lists
        /// are equal only when they hold the same item objects in the same order. A null argument
        /// throws when its Count is read.
        /// </summary>
        public bool IsScreenTagsEqual(ScreenTags oFiels)
        {
            if (oFiels.Count != screenTags.Count)
                return false;

            for (int i = 0; i < oFiels.Count; i++)
                if (oFiels[i] != screenTags[i])
                    return false;

            return true;
        }

        /// <summary>
        /// The existing screenTags instance is filled through SetCollection instead of the field
        /// being replaced, so the collection handlers stay attached. If the lists are already
        /// equal, no event is raised.
        /// </summary>
        public void SetScreenTags(ScreenTags collection)
        {
            if (!IsScreenTagsEqual(collection))
            {
                SetChanging("ScreenTags");
                screenTags.SetCollection(collection);
                SetChanged("ScreenTags");
            }
        }

        #endregion

    #region INotifyPropertyChanged

        protected void SetChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// While the application is being validated, handlers are not registered at all. Any
        /// existing handler with the same method is removed before the new one is added, whatever
        /// object it belongs to. Registering the same method twice therefore leaves one
        /// subscription, and registering it for a second instance drops the first instance's
        /// subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }

            foreach (Delegate d in PropertyChanged.GetInvocationList())
            {
                if (d.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)d;
            }
            PropertyChanged += handler;
        }

        /// <summary>
        /// Removes every subscribed delegate whose method matches, not only the one whose target
        /// matches the handler.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;

            foreach (Delegate d in PropertyChanged.GetInvocationList())
            {
                if (d.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)d;
            }
        }

        #endregion

    #region INotifyPropertyChanging

        protected void SetChanging(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Works the same way as RegisterOnPropertyChanged, including the skip during validation
        /// and the replacement by method.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (PropertyChanging == null)
            {
                PropertyChanging += handler;
                return;
            }

            foreach (Delegate d in PropertyChanging.GetInvocationList())
            {
                if (d.Method == handler.Method)
                    PropertyChanging -= (PropertyChangingEventHandler)d;
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
                return;

            foreach (Delegate d in PropertyChanging.GetInvocationList())
            {
                if (d.Method == handler.Method)
                    PropertyChanging -= (PropertyChangingEventHandler)d;
            }
        }

        #endregion

    #region IGraphicDataProperty

        /// <summary>
        /// Method createt to return a real "clone" of the class.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The new instance gets fresh handlers from its constructor. Only the two collections
            // are copied, so Target stays "", Enabled stays true and InUndoRedo stays false in the
            // clone.
            GScreenTagsPicker oFields = new GScreenTagsPicker();
            
            oFields.ScreenTags = (PHIObservableCollectionWpf<ScreenTagItem>)ScreenTags.Clone();
            oFields.ScreenTagsDictionary = (PHIObservableCollectionWpf<PairTagScreenTag>)ScreenTagsDictionary.Clone();

            return oFields;
        }

        #endregion

        #region IComparable

        /// <summary>
        /// Returns 0 only for another picker whose ScreenTags equals this one's under
        /// IsScreenTagsEqual. Every other case, including null or another type, returns 1, never a
        /// negative value. ScreenTagsDictionary and Target are not compared.
        /// </summary>
        public int CompareTo(object obj)
        {
            GScreenTagsPicker oProp = obj as GScreenTagsPicker;
            if (oProp == null)
                return 1;

            if (oProp.IsScreenTagsEqual(ScreenTags))
                return 0;

            return 1;
        }

        #endregion

    #region IGraphicProperty

        /// <summary>
        /// propertyName is ignored. Only the ScreenTags of a GScreenTagsPicker are taken over, and
        /// any other value leaves this instance unchanged.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GScreenTagsPicker oScreenNamesForScreenPickerProp = newValue as GScreenTagsPicker;
            if (oScreenNamesForScreenPickerProp != null)
                SetScreenTags(oScreenNamesForScreenPickerProp.ScreenTags);
        }

    #endregion

    #region ICommonProperty

        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return isCommonPropertyEqual; }
            // The event is raised only on a real change. The constructor's first assignment to
            // true is one, but nothing can be subscribed yet at that point.
            set
            {
                if (isCommonPropertyEqual != value)
                {
                    isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

    #endregion

    #region IValidableProperty


        [Browsable(false)]
        public bool HasError
        {
            get { return false; }
        }

        /// <summary>
        /// Always succeeds and adds nothing to errors, whatever the text, so HasError stays false.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        #endregion

	#region IDisposable

        public bool InGarbageCollect { get { return inGarbageCollect; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Members

        private bool disposed = false;
        private bool inGarbageCollect = false;
        bool isCommonPropertyEqual;

        #endregion

        /// <summary>
        /// The disposed flag makes a second call do nothing. After disposal both collection fields
        /// are null, so the ScreenTags and ScreenTagsDictionary getters return null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // InGarbageCollect reads true only while the teardown below runs and is false
                    // again afterwards.
                    inGarbageCollect = true;

                    if (screenTags != null)
                    {
                        screenTags.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ScreenTags_CollectionChanged));
                        screenTags.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(screenTags_PropertyChanging));

                        // Each item is detached from the item handler and its slot set to null
                        // before the list is cleared. Items that are still referenced elsewhere
                        // then no longer call back into this picker.
                        for (int i = 0; i < screenTags.Count; i++)
                        {
                            screenTags[i].UnregisterOnPropertyChanging(new PropertyChangingEventHandler(screenTagItem_PropertyChanging));
                            screenTags[i] = null;
                        }

                        screenTags.Clear();
                        screenTags = null;
                    }

                    if (screenTagsDictionary != null)
                    {
                        screenTagsDictionary.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(ScreenTagsDictionary_CollectionChanged));
                        screenTagsDictionary.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(screenTagsDictionary_PropertyChanging));
                        screenTagsDictionary.Clear();
                        screenTagsDictionary = null;
                    }

                    inGarbageCollect = false;
                }

                disposed = true;
            }
        }
        #endregion
    }
}
