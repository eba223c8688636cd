/*
 * Holds the property-grid settings of a momentary button: a hidden on/off switch, a tag reference,
 * and two expressions for the pressed and not-pressed values, which default to "1" and "0". The
 * switch's value drives IsEnabled of the other three. It is applied in the constructor, whenever
 * the switch changes, and after deserialization. SetNotificationChanges wires the children's
 * events to ProcessPropertyChanged and ProcessPropertyChanging, which raise this object's own
 * events under its property names. OnDeserializedMethod rebuilds any child missing from stored
 * data, and Dispose unhooks and releases each child.
 */
namespace Graphics.Objects.Properties;

using ConfigSuite.AttributeHelper;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

[DataContract(Namespace = "Graphics.Objects", Name = "GButtonMomentaryButton")]
public class GButtonMomentaryButton : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
{
    #region Properties

    [OrderAttribute(0)]
    [AttributeDisplayName("DisplayName_MomentaryButton"), AttributeDescription("Description_MomentaryButton"), AttributeTooltip("")]
    public GPropBool MomentaryButton
    {
        get { return momentaryButton; }
        set
        {
            // Replacing the switch immediately re-applies its value to the enabled state of the
            // tag and both expressions.
            momentaryButton = value;
            UpdateIsEnabled(momentaryButton.Value);
        }
    }

    [OrderAttribute(1)]
    [AttributeTooltip("PropertyGrid_Config_ButtonMomentary_Tag"), AttributeDescription("Description_Tag"), AttributeDisplayName("DisplayName_Tag")]
    public GPropEditTag Tag
    {
        get { return tag; }
        set { tag = value; }
    }

    /// <summary>
    /// When true, ProcessPropertyChanged still adds the '@' prefix to the tag but does not raise
    /// the "Tag" notification.
    /// </summary>
    private bool updatingTag = false;
    [Browsable(false)]
    public bool UpdatingTag
    {
        get { return updatingTag; }
        set { updatingTag = value; }
    }

    [OrderAttribute(2)]
    [AttributeTooltip("PropertyGrid_Config_ButtonMomentary_Pressed"), AttributeDisplayName("DisplayName_Pressed"), AttributeDescription("Description_Pressed")]
    public GExpr Pressed
    {
        get { return pressed; }
        set { pressed = value; }
    }

    [OrderAttribute(3)]
    [AttributeDisplayName("DisplayName_NotPressed"), AttributeTooltip("PropertyGrid_Config_ButtonMomentary_NotPressed"), AttributeDescription("Description_NotPressed")]
    public GExpr NotPressed
    {
        get { return notPressed; }
        set { notPressed = value; }
    }

    #endregion

    #region Constr

    public GButtonMomentaryButton()
    {
        momentaryButton = new GPropBool();
        tag = new GPropEditTag();
        pressed = new GExpr();
        notPressed = new GExpr();
        // The switch itself is hidden in the grid; only its value matters here.
        momentaryButton.IsVisible = System.Windows.Visibility.Collapsed;
        UpdateIsEnabled(momentaryButton.Value);

        tag.PropertyName = "Tag";
        pressed.PropertyName = "Pressed";
        notPressed.PropertyName = "NotPressed";

        // These defaults are also used by OnDeserializedMethod, but only for expressions absent
        // from stored data.
        pressed.Expression = "1";
        notPressed.Expression = "0";

        pressed.ShowAutoComplete = false;
        notPressed.ShowAutoComplete = false;
    }

    public void UpdateIsEnabled(bool isEnabled)
    {
        tag.IsEnabled = isEnabled;
        pressed.IsEnabled = isEnabled;
        notPressed.IsEnabled = isEnabled;
    }

    /// <summary>
    /// Changed handlers are registered on every call. Changing handlers are registered only when
    /// subscribed is false. The same flag also turns the tag's '@' prefixing on or off in
    /// ProcessPropertyChanged.
    /// </summary>
    public void SetNotificationChanges(bool subscribed)
    {
        notificationsSubscribed = subscribed;

        momentaryButton.RegisterOnPropertyChanged(ProcessPropertyChanged);
        tag.RegisterOnPropertyChanged(ProcessPropertyChanged);
        pressed.RegisterOnPropertyChanged(ProcessPropertyChanged);
        notPressed.RegisterOnPropertyChanged(ProcessPropertyChanged);

        if (!notificationsSubscribed)
        {
            momentaryButton.RegisterOnPropertyChanging(ProcessPropertyChanging);
            tag.RegisterOnPropertyChanging(ProcessPropertyChanging);
            pressed.RegisterOnPropertyChanging(ProcessPropertyChanging);
            notPressed.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }
    }
    #endregion

    #region Methods

    protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
    {
        // These bookkeeping notifications from children are ignored rather than re-raised as
        // property changes of this object.
        if (e.PropertyName == "IsCommonPropertyEqual") return;
        if (e.PropertyName == "Error") return;

        // Senders are matched by reference against the current child instances. Events from a
        // replaced child are therefore ignored.
        if (obj == momentaryButton)
        {
            // A switch change alters the tag's enabled state as well, so "Tag" is raised along
            // with "MomentaryButton".
            UpdateIsEnabled(momentaryButton.Value);
            SetChanged("Tag");
            SetChanged("MomentaryButton");
        }
        else if (obj == tag)
        {
            if (!notificationsSubscribed && !string.IsNullOrEmpty(tag.Expression))
            {
                // Example: "Motor1" becomes "@Motor1". "@Motor1", "A#B" and "?????" are left
                // unchanged. If the assignment raises another change back into this method, the
                // value then starts with '@', so no second prefix is added.
                if (!tag.Expression.StartsWith("@") && tag.Expression.IndexOf('#') == -1 && tag.Expression != "?????")
                {
                    tag.InUndoRedo = true;
                    tag.Expression = "@" + tag.Expression;
                    tag.InUndoRedo = false;
                }
            }

            // The return comes after the prefixing, so a tag set while updating is still
            // normalised but stays silent.
            if (updatingTag)
            {
                return;
            }

            SetChanged("Tag");
        }
        else if (obj == pressed)
        {
            SetChanged("Pressed");
        }
        else if (obj == notPressed)
        {
            SetChanged("NotPressed");
        }
    }

    /// <summary>
    /// Maps each child to the property name reported by PropertyChanging. A sender that is not a
    /// current child is ignored.
    /// </summary>
    protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
    {
        if (obj == momentaryButton)
        {
            SetChanging("MomentaryButton");
            return;
        }
        else if (obj == pressed)
        {
            SetChanging("Pressed");
            return;
        }
        else if (obj == notPressed)
        {
            SetChanging("NotPressed");
            return;
        }
        else if (obj == tag)
        {
            SetChanging("Tag");
            return;
        }
    }

    #endregion

    #region JSON


    /// <summary>
    /// Data contract deserialization does not run the constructor or field initializers. Any member
    /// absent from the data, all of which have IsRequired false, is left null here and must be
    /// rebuilt.
    /// </summary>
    [OnDeserialized]
    private void OnDeserializedMethod(StreamingContext context)
    {
        if (momentaryButton == null)
        {
            momentaryButton = new GPropBool();

            momentaryButton.IsVisible = System.Windows.Visibility.Collapsed;
        }

        if (tag == null)
        {
            tag = new GPropEditTag();
        }
        // PropertyName is reassigned even for loaded instances, so every child carries the name
        // used by the change handlers.
        tag.PropertyName = "Tag";

        if (pressed == null)
        {
            pressed = new GExpr();
            pressed.Expression = "1";
        }
        pressed.PropertyName = "Pressed";

        if (notPressed == null)
        {
            notPressed = new GExpr();
            notPressed.Expression = "0";
        }
        notPressed.PropertyName = "NotPressed";

        pressed.ShowAutoComplete = false;
        notPressed.ShowAutoComplete = false;

        // Same effect as UpdateIsEnabled, applied after all four fields are known to be non-null.
        tag.IsEnabled = momentaryButton.Value;
        pressed.IsEnabled = momentaryButton.Value;
        notPressed.IsEnabled = momentaryButton.Value;
    }
    #endregion

    #region PropertyChanged

    // Instance wide PropertyChanged event
    public event PropertyChangedEventHandler PropertyChanged;

    // Notify listeners that specific property changed
    protected void SetChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Nothing is registered while the application is being validated. Any existing handler with
    /// the same method is removed first, so registering twice leaves one entry.
    /// </summary>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            return;
        if (PropertyChanged != null)
            UnregisterOnPropertyChanged(handler);

        PropertyChanged += handler;
    }

    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (PropertyChanged == null)
            return;

        // The loop runs over a snapshot of the invocation list, so removing entries inside it is
        // allowed. Matching is by Method only, not Target. A handler for the same method bound to
        // a different instance is therefore removed as well.
        Delegate[] handlers = PropertyChanged.GetInvocationList();

        for (int i = 0; i < handlers.Length; i++)
        {
            Delegate d = handlers[i];

            if (d.Method == handler.Method)
                PropertyChanged -= (PropertyChangedEventHandler)d;
        }
    }


    #endregion

    #region PropertyChanging

    // Instance wide PropertyChanging event
    public event PropertyChangingEventHandler PropertyChanging;

    // Notify listeners that specific property is about to change
    protected void SetChanging(string name)
    {
        // Raised by ProcessPropertyChanging before a child's value changes.
        if (PropertyChanging != null)
            PropertyChanging(this, new PropertyChangingEventArgs(name));
    }

    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        // Same rules as RegisterOnPropertyChanged: skipped during validation, and de-duplicated by
        // method.
        if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            return;
        if (PropertyChanging != null)
            UnregisterOnPropertyChanging(handler);

        PropertyChanging += handler;
    }

    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (PropertyChanging == null)
            return;

        Delegate[] handlers = PropertyChanging.GetInvocationList();

        for (int i = 0; i < handlers.Length; i++)
        {
            Delegate d = handlers[i];

            if (d.Method == handler.Method)
                PropertyChanging -= (PropertyChangingEventHandler)d;
        }
    }

    #endregion

    #region ICloneable

    // Make a copy of current instance
    public object Clone()
    {
        // The constructor's default children are replaced through the setters, so the copy's
        // enabled state follows the cloned switch. No event handlers are wired on the copy.
        GButtonMomentaryButton copy = new GButtonMomentaryButton();
        copy.MomentaryButton = this.MomentaryButton.Clone() as GPropBool;
        copy.Tag = this.Tag.Clone() as GPropEditTag;
        copy.Pressed = this.Pressed.Clone() as GExpr;
        copy.NotPressed = this.NotPressed.Clone() as GExpr;
        return copy;
    }

    #endregion

    #region IComparable

    // Returns 0 when all properties are equal, otherwise 1.
    public int CompareTo(object obj)
    {
        // This is an equality test, not an ordering. It stops at the first differing child, and
        // null or any other type yields 1.
        GButtonMomentaryButton otherMax = obj as GButtonMomentaryButton;

        if (otherMax != null)
        {
            if (MomentaryButton.CompareTo(otherMax.MomentaryButton) != 0)
                return 1;
            if (Tag.CompareTo(otherMax.Tag) != 0)
                return 1;
            if (Pressed.CompareTo(otherMax.Pressed) != 0)
                return 1;
            if (NotPressed.CompareTo(otherMax.NotPressed) != 0)
                return 1;
            return 0;
        }
        else
            return 1;
    }

    #endregion

    #region SetValue

    // Set specific property value
    public void SetValue(object newValue, string propertyName)
    {
        // Copies only the named child from another instance of this class; other types are
        // ignored. "ContentStyle" is routed to the tag. An empty or null name copies the switch
        // and tag but not the two expressions. Unknown names do nothing.
        GButtonMomentaryButton oNweValue = newValue as GButtonMomentaryButton;
        if (oNweValue != null)
        {
            if (propertyName == "MomentaryButton")
                MomentaryButton.SetValue(oNweValue.MomentaryButton, propertyName);
            else if (propertyName == "Tag")
                Tag.SetValue(oNweValue.Tag, propertyName);
            else if (propertyName == "ContentStyle")
                Tag.SetValue(oNweValue.Tag, propertyName);
            else if (propertyName == "Pressed")
                Pressed.SetValue(oNweValue.Pressed, propertyName);
            else if (propertyName == "NotPressed")
                NotPressed.SetValue(oNweValue.NotPressed, propertyName);
            else if (string.IsNullOrEmpty(propertyName))
            {
                MomentaryButton.SetValue(oNweValue.MomentaryButton, propertyName);
                Tag.SetValue(oNweValue.Tag, propertyName);
            }
        }
    }

    #endregion

    #region Common property

    private bool isCommonPropertyEqual = true;
    [Browsable(false)]
    public virtual bool IsCommonPropertyEqual
    {
        get { return isCommonPropertyEqual; }
        set
        {
            // The notification is raised only when the value actually changes.
            if (isCommonPropertyEqual == value) return;

            {
                isCommonPropertyEqual = value;
            }
            SetChanged("IsCommonPropertyEqual");
        }
    }

    /// <summary>
    /// Starts true. The setter only stores the value and raises no notification.
    /// </summary>
    private bool inUndoRedo = true;
    [Browsable(false)]
    public bool InUndoRedo
    {
        get
        {
            return inUndoRedo;
        }
        set
        {
            if (inUndoRedo != value)
                inUndoRedo = value;
        }
    }

    /// <summary>
    /// Intentionally empty; there are no validation events to copy to the target.
    /// </summary>
    public virtual void CloneValidationEvents(object oTargetObject)
    {

    }

    #endregion

    #region Validate

    /// <summary>
    /// Set by SetNotificationChanges. While false, tag values get the '@' prefix and changing
    /// handlers are wired to the children.
    /// </summary>
    private bool notificationsSubscribed = false;

    /// <summary>
    /// Always reports success and adds nothing to errors, whatever the input.
    /// </summary>
    public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
    {
        return true;
    }

    #endregion

    #region IHasError
    [Browsable(false)]
    public bool HasError
    {
        get
        {
            // Always false, consistent with Validate never failing.
            return false;
        }
    }
    #endregion

    #region IDisposable

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or
    /// resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool disposed = false;

    /// <summary>
    /// The disposed flag makes repeated calls no-ops. Each child has both handlers removed before
    /// it is disposed and set to null, so the property getters return null afterwards.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
            return;

        if (disposing)
        {
            if (momentaryButton != null)
            {
                momentaryButton.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                momentaryButton.UnregisterOnPropertyChanged(ProcessPropertyChanged);

                momentaryButton.Dispose();
                momentaryButton = null;
            }
            if (tag != null)
            {
                tag.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                tag.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                tag.Dispose();
                tag = null;
            }
            if (pressed != null)
            {
                pressed.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                pressed.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                pressed.Dispose();
                pressed = null;
            }
            if (notPressed != null)
            {
                notPressed.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                notPressed.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                notPressed.Dispose();
                notPressed = null;
            }
        }

        disposed = true;
    }

    #endregion

    #region Privates

    /// <summary>
    /// Stored under the key "ToggleButton", not "MomentaryButton". Renaming it would stop existing
    /// data from loading into this field.
    /// </summary>
    [DataMember(Name = "ToggleButton", IsRequired = false)]
    private GPropBool momentaryButton = null;

    [DataMember(Name = "Tag", IsRequired = false)]
    private GPropEditTag tag = null;

    [DataMember(Name = "Pressed", IsRequired = false)]
    private GExpr pressed = null;

    [DataMember(Name = "NotPressed", IsRequired = false)]
    private GExpr notPressed = null;

    #endregion
}
