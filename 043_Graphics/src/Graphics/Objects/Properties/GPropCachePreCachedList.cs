using Editors;

using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.InterfacesWpf;

namespace Graphics.Objects.Properties
{
    public class GPropCachePreCachedList : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IPGVisibility
    {
        public GPropCachePreCachedList()
            : base()
        {
            // A new instance starts hidden and disabled, with both lists empty.
            visibility = Visibility.Collapsed;
            _AllGraphics = new PHIObservableCollectionWpf<string>();
            _PreCachedSelecteds = new PHIObservableCollectionWpf<string>();
            // Equal is the default, so a new instance counts as a common property until told
            // otherwise.
            _IsCommonPropertyEqual = true;
        }

        /// <summary>
        /// cloner for this class instance
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The runtime type is created, so a derived class gets a copy of its own type, but
            // only the four members set below are carried over. The derived class must keep a
            // parameterless constructor.
            var oTargetObject = Activator.CreateInstance(this.GetType());

            (oTargetObject as GPropCachePreCachedList).Visibility = this.Visibility;
            (oTargetObject as GPropCachePreCachedList).IsEnabled = this.IsEnabled;
            (oTargetObject as GPropCachePreCachedList).AllGraphics.SetCollection(this.AllGraphics);
            (oTargetObject as GPropCachePreCachedList).PreCachedSelecteds.SetCollection(this.PreCachedSelecteds);

            return oTargetObject;
        }

        /// <summary>
        /// compare with  another instance
        /// </summary>
        /// <param name="obj">other instance</param>
        /// <returns></returns>
        public virtual int CompareTo(object obj)
        {
            // The result only reports equal (0) or different (1), never an order; any non-matching
            // type or null also gives 1.
            GPropCachePreCachedList oTargetObject = obj as GPropCachePreCachedList;

            if (oTargetObject != null)
            {
                // The collections are compared with their Equals method, as their own type defines
                // it.
                if (oTargetObject.AllGraphics.Equals(this.AllGraphics) == false)
                {
                    return 1;
                }
                if (oTargetObject.PreCachedSelecteds.Equals(this.PreCachedSelecteds) == false)
                {
                    return 1;
                }

                var isEnabled = oTargetObject.IsEnabled;
                if (isEnabled.CompareTo(this.IsEnabled) != 0)
                {
                    return 1;
                }

                var visibility = oTargetObject.Visibility;
                if (visibility.CompareTo(this.Visibility) != 0)
                {
                    return 1;
                }

                return 0;
            }

            return 1;
        }

        /// <summary>
        /// sets a new value
        /// </summary>
        /// <param name="newValue"></param>
        public void SetValue(object newValue, string propertyName)
        {
            // A null value or one of another type leaves this instance unchanged; propertyName is
            // not used.
            GPropCachePreCachedList newObj = newValue as GPropCachePreCachedList;
            if (newObj != null)
            {
                Visibility = newObj.Visibility;
                IsEnabled = newObj.IsEnabled;
                // The incoming collections are cloned and then copied into the existing instances,
                // so handlers registered on this object's collections stay attached and the source
                // keeps its own lists.
                PreCachedSelecteds.SetCollection(newObj.PreCachedSelecteds.Clone() as PHIObservableCollectionWpf<string>);
                AllGraphics.SetCollection(newObj.AllGraphics.Clone() as PHIObservableCollectionWpf<string>);
            }
        }

        #region Arrondit

        private bool _IsCommonPropertyEqual;
        /// <summary>
        /// defines if this property can be used or not :
        /// true : common property, can be used by TestManager / user -> can be changed and used by test
        /// false : only used by application, invisible to user
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return _IsCommonPropertyEqual; }
            set
            {
                if (_IsCommonPropertyEqual != value)
                {
                    _IsCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        private bool _IsSampleProperty;
        /// <summary>
        /// defines if this property can be used or not :
        /// true : common property, can be used by TestManager / user -> can be changed and used by test
        /// false : only used by application, invisible to user
        /// </summary>
        [Browsable(false)]
        public bool IsSampleProperty
        {
            get { return _IsSampleProperty; }
            set
            {
                // Unlike the other setters, this one raises no change, so changing it alone does
                // not mark the settings for saving.
                if (_IsSampleProperty != value)
                {
                    _IsSampleProperty = value;
                }
            }
        }

        /// <summary>
        /// Find out if the data property has errors
        /// </summary>
        public bool HasError { get { return false; } }

        /// <summary>
        /// clone validation events of another object
        /// </summary>
        /// <param name="oTargetObject">instance to clone</param>
        public void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// User IPropertyValidator for validate property value
        /// </summary>
        /// <param name="text">Value of property</param>
        /// <param name="errors">List of errors</param>
        /// <param name="propertyName">Name of property</param>
        /// <param name="objectName">Name of Object</param>
        /// <param name="filePath">Path of file where object exist</param>
        /// <returns>Result of validation</returns>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        /// <summary>
        /// Handled change for test save
        /// </summary>
        /// <param name="subscribed">subscribe or unsubscribe</param>
        public void SetNotificationChanges(bool subscribed)
        {
            // Only PreCachedSelecteds is watched; edits inside AllGraphics raise no change notice
            // from this object. Subscribing twice without unsubscribing may register the handlers
            // twice.
            if (subscribed == true)
            {
                //channg notif
                _PreCachedSelecteds.RegisterOnPropertyChanging(PreCachedSelectedOnPropertyChanging);
                _PreCachedSelecteds.RegisterOnCollectionChanged(PreCachedSelectedOnCollectionChanged);
            }
            else
            {
                _PreCachedSelecteds.UnregisterOnPropertyChanging(PreCachedSelectedOnPropertyChanging);
                _PreCachedSelecteds.UnregisterOnCollectionChanged(PreCachedSelectedOnCollectionChanged);
            }
        }

        /// <summary>
        /// Handled change in collection removing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arg</param>
        private void PreCachedSelectedOnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // A coming change to the selected list is forwarded as a coming change of
            // PreCachedSelecteds.
            SetChanging("PreCachedSelecteds");
        }

        /// <summary>
        /// Handled change in collection adding
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arg</param>
        private void PreCachedSelectedOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change to the items of the selected list is reported as a change of the
            // PreCachedSelecteds property, so it can be saved.
            SetChanged("PreCachedSelecteds");
        }

        #endregion

        #region Property

        /// <summary>
        /// Only the selected list carries a DataMember name; AllGraphics, Visibility and IsEnabled
        /// have none.
        /// </summary>
        [DataMember(Name = "PreCachedSelecteds")]
        private PHIObservableCollectionWpf<string> _PreCachedSelecteds;
        /// <summary>
        /// graphics selected for pre-caching
        /// </summary>
        public PHIObservableCollectionWpf<string> PreCachedSelecteds
        {
            get { return _PreCachedSelecteds; }
            set
            {
                // The check compares references, so assigning another collection with the same
                // items still reports a change. Handlers registered by SetNotificationChanges stay
                // on the old collection.
                if (_PreCachedSelecteds != value)
                {
                    _PreCachedSelecteds = value;
                    SetChanged("PreCachedSelecteds");
                }
            }
        }
       
        private PHIObservableCollectionWpf<string> _AllGraphics;
        /// <summary>
        /// all available graphics
        /// </summary>
        public PHIObservableCollectionWpf<string> AllGraphics
        {
            get { return _AllGraphics; }
            set
            {
                if (_AllGraphics != value)
                {
                    _AllGraphics = value;
                    SetChanged("AllGraphics");
                }
            }
        }

        private Visibility visibility;
        /// <summary>
        /// visibility of the property
        /// </summary>
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                // A change is reported only when the value really differs, so setting the same
                // value again does not mark the settings as edited.
                if (visibility != value)
                {
                    visibility = value;
                    SetChanged("Visibility");
                }
            }
        }

        private bool enableProcess;
        /// <summary>
        /// associated enable process
        /// </summary>
        public bool IsEnabled
        {
            get { return enableProcess; }
            set
            {
                if (enableProcess != value)
                {
                    enableProcess = value;
                    SetChanged("IsEnabled");
                }
            }
        }

        #endregion

        #region Dispose

        private bool isDispose;

        /// <summary>
        /// Realize Dispose Pattern
        /// </summary>
        /// <param name="disposing">true if explicite disconnec, or false if collect</param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the collections are not cleared twice and the
            // base is not disposed again.
            if (isDispose)
                return;

            // Only the explicit path unhooks the handlers and empties the collections; a finalizer
            // call skips straight to the base cleanup.
            if (disposing)
            {
            //remove notification handler
                if (this._PreCachedSelecteds != null)
                {
                    // Both handlers registered by SetNotificationChanges are removed before the
                    // collection is cleared, so the Clear does not raise a change for a property
                    // that is being torn down.
                    _PreCachedSelecteds.UnregisterOnCollectionChanged(PreCachedSelectedOnCollectionChanged);
                    _PreCachedSelecteds.UnregisterOnPropertyChanging(PreCachedSelectedOnPropertyChanging);

                    _PreCachedSelecteds.Clear();
                    _PreCachedSelecteds = null;
                }

                if (this._AllGraphics != null)
                {
                    _AllGraphics.Clear();
                    _AllGraphics = null;
                }
                //The cleanup code goes here - means called explicitly
            }

            base.Dispose(disposing);

            // The flag is set only after the base cleanup has run.
            isDispose = true;
        }

        #endregion
    }
}
