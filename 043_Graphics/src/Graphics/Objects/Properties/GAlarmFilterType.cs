using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Contains filter information for displaying different alarm states.
    /// </summary>
    [DataContract(Name = "GAlarmFilterType", Namespace = "Graphics.Objects.Properties")]
    public class GAlarmFilterType : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        /// <summary>
        /// The contract names are kept apart from the field names; renaming a DataMember name would
        /// stop saved projects from loading this value.
        /// </summary>
        [DataMember(Name = "IsVisibility")]
        Visibility isVisible = Visibility.Collapsed;
        [DataMember(Name = "ShowActivated")]
        bool showActivated = true;
        [DataMember(Name = "ShowNormalized")]
        bool showNormalized = true;
        [DataMember(Name = "ShowAcked")]
        bool showAcked = true;
        /// <summary>
        /// This flag is not a data member and starts false again on every deserialized or cloned
        /// instance.
        /// </summary>
        bool forcePropertyChanged;

        #region Tooltip

        /// <summary>
        /// Gets the alarm type filter tooltip.
        /// </summary>
        [Browsable(false)]
        public string TooltipAlarmTypeFilter 
        {
            get
            {
                // When the project turns tooltips off, null is returned so no tooltip is shown.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowTooltip)
                {
                    return ConfigSuite.Internationalization.StringTable.PropertyGrid_Config_AlarmConfig_TypeFilter;
                }
                return null;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the visibility of all alarms in the AlarmWindow.
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                // Setting the same value raises no events, so there is no history entry and no
                // redraw.
                if (isVisible != value)
                {
                    // PropertyChanging is skipped while undo or redo applies a value, so replaying
                    // history records no new entry; PropertyChanged still fires so the user
                    // interface refreshes.
                    if (!this.InUndoRedo)
                        OnPropertyChanging("IsVisible");
                    isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a bool value which defines whether currently
        /// activated alarms should be shown or not.
        /// </summary>
        public bool ShowActivated
        {
            get
            {
                return showActivated;
            }
            set
            {
                if (this.showActivated != value)
                {
                    // PropertyChanging is skipped during undo or redo so the replayed value
                    // records no new history entry.
                    if (!this.InUndoRedo)
                        OnPropertyChanging("ShowActivated");
                    showActivated = value;
                    OnPropertyChanged("ShowActivated");
                }
            }
        }

        /// <summary>
        /// Gets or sets a bool value which defines whether normalized alarms
        /// should be shown or not.
        /// </summary>
        public bool ShowNormalized
        {
            get
            {
                return showNormalized;
            }
            set
            {
                if (showNormalized != value)
                {
                    // PropertyChanging is skipped during undo or redo so the replayed value
                    // records no new history entry.
                    if (!this.InUndoRedo)
                        OnPropertyChanging("ShowNormalized");
                    showNormalized = value;
                    OnPropertyChanged("ShowNormalized");
                }
            }
        }

        /// <summary>
        /// Gets or sets a bool value which defines whether already acknowledged alarms
        /// should be shown or not.
        /// </summary>
        public bool ShowAcked
        {
            get
            {
                return showAcked;
            }
            set
            {
                if (this.showAcked != value)
                {
                    // PropertyChanging is skipped during undo or redo so the replayed value
                    // records no new history entry.
                    if (!this.InUndoRedo)
                        OnPropertyChanging("ShowAcked");
                    showAcked = value;
                    OnPropertyChanged("ShowAcked");
                }
            }
        }
        #endregion Properties

        #region NotificationProperty Interface

        /// <summary>
        /// After property has been changed the property changed event is called 
        /// to inform the user interface about property change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Calls the PropertyChanged event.
        /// </summary>
        /// <param name="info">Property to be registered.</param>
        void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Registers the handler on the property changed event.
        /// </summary>
        /// <param name="handler">Handler which is registered on the event.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Removing any earlier subscription of the same method first keeps repeated
            // registration from adding the same handler twice, so one change raises one
            // notification per handler.
            if (this.PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
            else
            {
                PropertyChanged += handler;
            }
        }

        /// <summary>
        /// Unregister on property changed method.
        /// </summary>
        /// <param name="handler">Handler which is unregistered from the event.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
                return;

            // Handlers are matched by method and target, so this removes every subscription of
            // the same method on the same instance, and leaves other instances subscribed.
            foreach (Delegate d in this.PropertyChanged.GetInvocationList())
            {
                if (d.Method == handler.Method && d.Target == handler.Target)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }
        #endregion NotificationProperty Interface

        #region ICommonProperty
        bool isCommonPropertyEqual = true;

        /// <summary>
        /// Defines whether the property is common or not.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return isCommonPropertyEqual; }
            set
            {
                if (isCommonPropertyEqual != value)
                {
                    isCommonPropertyEqual = value;
                }
                // Unlike the filter properties, this notifies even when the value is unchanged, so
                // listeners refresh on every assignment.
                this.OnPropertyChanged("IsCommonPropertyEqual");
            }
        }
        #endregion ICommonProperty

        #region IUndoRedo Implementation
        /// <summary>
        /// This flag is not a data member, so it is never serialized and comes back false after
        /// deserialization.
        /// </summary>
        bool inUndoRedo = false;

        /// <summary>
        /// Specifies whether the current object is in undo or redo process.
        /// It is set within the Undo or Redo process.
        /// </summary>
        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set { inUndoRedo = value; }
        }
        #endregion IUndoRedo Implementation

        #region Error Handling for IDataErrorInfo
        [Browsable(false)]
        public bool HasError
        {
            get { return false; }
        }
        #endregion Error Handling for IDataErrorInfo

        #region INotifyPropertyChanging

        /// <summary>
        /// INotifyPropertyChanging Interface - Registration for Property Changing Event.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the property changing event.
        /// </summary>
        /// <param name="propertyName">Name of the changing property.</param>
        private void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Registers the handler on property changing event.
        /// </summary>
        /// <param name="handler">Handler which is registered on the event.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Removing any earlier subscription of the same method first keeps repeated
            // registration from adding the same handler twice.
            if (this.PropertyChanging != null)
            {
                UnregisterOnPropertyChanging(handler);
                this.PropertyChanging += handler;
            }
            else
            {
                this.PropertyChanging += handler;
            }
        }

        /// <summary>
        /// Unregisters the property changing event.
        /// </summary>
        /// <param name="handler">Handler which is unregistered from the event.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging == null)
                return;

            // Handlers are matched by method and target, so other instances stay subscribed.
            foreach (Delegate d in this.PropertyChanging.GetInvocationList())
            {
                if (d.Method == handler.Method && d.Target == handler.Target)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        #endregion

        #region Clone
        /// <summary>
        /// Use clone when property should be not by value.
        /// </summary>
        /// <param name="obj">The object that must be a GAlarmFilterType.</param>
        /// <returns>The clone.</returns>
        public object Clone(object obj)
        {
            // This returns a copy of this instance, not of obj; obj only has to be a
            // GAlarmFilterType, and any other argument gives null.
            if (obj is GAlarmFilterType)
            return new GAlarmFilterType() { IsVisible = IsVisible, ShowAcked = ShowAcked, ShowActivated = ShowActivated, ShowNormalized = ShowNormalized };
            return null;
        }

        /// <summary>
        /// Create a clone of the GAlarmFilterType.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public object Clone()
        {
            // The clone carries only the four filter values; it has no event subscribers, and its
            // undo and common-property flags are at their defaults.
            return new GAlarmFilterType() { IsVisible = IsVisible, ShowAcked = ShowAcked, ShowActivated = ShowActivated, ShowNormalized = ShowNormalized };
        }

        #endregion Clone

        #region IComparable

        /// <summary>
        /// Compare the filter with another object.
        /// </summary>
        /// <param name="obj">The filter to compare.</param>
        /// <returns>1 if unequal.</returns>
        public int CompareTo(object obj)
        {
            // This is an equality test rather than an ordering: 0 means all four values match, and
            // 1 means anything else, including null or another type. It never returns -1.
            GAlarmFilterType col = obj as GAlarmFilterType;
            if (col == null) return 1;
            else
            {
                if (col.IsVisible == IsVisible)
                {
                    if (!col.ShowActivated.Equals(ShowActivated)) return 1;
                    if (!col.ShowNormalized.Equals(ShowNormalized)) return 1;
                    if (!col.ShowAcked.Equals(ShowAcked)) return 1;
                }
                else return 1;
            }
            return 0;
        }
        #endregion IComparable

        #region SetValue

        /// <summary>
        /// Set value to this proeprty.
        /// </summary>
        /// <param name="newValue"></param>
        public void SetValue(object newValue, string propertyName)
         {
            // Only the named value is copied from the given filter. A null or foreign value, or an
            // unknown name, leaves this instance unchanged.
            GAlarmFilterType item = newValue as GAlarmFilterType;
            if (item != null)
            {
                // The key here is "Visibility" while the property is named IsVisible, so callers
                // must pass "Visibility" to copy it.
                if (propertyName == "Visibility") this.IsVisible = item.IsVisible;
                else if (propertyName == "ShowAcked") this.ShowAcked = item.ShowAcked;
                else if (propertyName == "ShowNormalized") this.ShowNormalized = item.ShowNormalized;
                else if (propertyName == "ShowActivated") this.ShowActivated = item.ShowActivated;
            }
        }

        #endregion SetValue

        #region Validate

        /// <summary>
        /// Clone the validation events of a given object to this objects event handler.
        /// </summary>
        /// <param name="oTargetObject">The target object.</param>
        public void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// Validates the input strings.
        /// </summary>
        /// <param name="text">The string that should be validated.</param>
        /// <param name="errors">The resulting errors.</param>
        /// <param name="propertyName">The property name of the property that should be validated.</param>
        /// <param name="objectName">The name of the current object.</param>
        /// <param name="fileName">The name of the current project (.scf).</param>
        /// <param name="filePath">The path of the current project (.scf).</param>
        /// <returns>Returns true if there is no error.</returns>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
        #endregion

        #region IGraphicProperty
        /// <summary>
        /// Update the tooltip for the given property.
        /// </summary>
        public void UpdateTooltip()
        {
            // This raises a change for "TooltipName", which is not a member of this class, not for
            // TooltipAlarmTypeFilter.
            this.OnPropertyChanged("TooltipName");

        }
        #endregion IGraphicProperty

        #region Dispose

        /// <summary>
        /// Default dispose method to clear out private objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose overloaded method to clear out private objects.
        /// </summary>
        /// <param name="disposing">Determines whether the GAlarmFilterType object is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call return at once.
            if (forcePropertyChanged)
                return;

            // Release the object
            forcePropertyChanged = true;
        }
        #endregion Dispose

        /// <summary>
        /// Shows the alarm type based on alarm state.
        /// </summary>
        /// <param name="alarmState">The projects alarmState.</param>
        /// <returns>Returns wether this type should be shown according to the filter settings.</returns>
        public bool ShowAlarmType(int alarmState)
        {
            // States 0 and anything outside 1..4 are never shown, whatever the filter flags say.
            switch (alarmState)
            {
                case 0:
                    return false;
                case 1:
                    return ShowActivated;
                case 2:
                    return ShowNormalized;
                case 3:
                    return ShowAcked;
                case 4:
                    // State 4 shows when either ShowNormalized or ShowAcked is set; only both
                    // being false hides it.
                    if (!ShowNormalized) return ShowAcked;
                    return true;
                default:
                    return false;
            }
        }
    }
}
