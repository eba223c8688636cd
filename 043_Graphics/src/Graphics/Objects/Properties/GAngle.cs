/*
 * Holds a graphic object's rotation angle and turns the displayed value into WPF rotate and
 * translate transforms. The angle is built from a tag-bound editor, a stored numeric angle, a
 * displayed angle and a runtime base angle. Only the tag, the numeric angle, the relative-to combo
 * and the two translate offsets are serialized. OnDeserialized rebuilds the other editors and
 * LoadComponentData builds the transform group. Child editors reach this object only after
 * SetNotificationChange hooks them, and their changes are re-raised as this object's
 * PropertyChanged and PropertyChanging events. IsSubscribed or the program's runtime mode makes
 * the handlers also update DisplayAngle and the rotate transform.
 */
#pragma warning disable
namespace Graphics.Objects.Properties {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using ConfigSuite.Configuration;
    using Editors;
    using Kernel.Helpers;
    using Kernel.Logic;
    using Kernel.Messages;
    using ConfigSuite.Internationalization;
    using Graphics.Objects.ScriptObjects;

    /// <summary>
    /// Only the members marked as data members below are persisted; DataContract deserialization
    /// does not run the constructor, so the other fields start as null or default until
    /// OnDeserialized and LoadComponentData fill them in.
    /// </summary>
    [DataContractAttribute(Name="GAngle", Namespace="Graphics.Objects.Properties")]
    public class GAngle : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IRotatable, IDisposable {
        /// <summary>
        /// Tag-bound angle editor; when its Tag text parses as a number, that number is added to
        /// the runtime angle to form the displayed angle.
        /// </summary>
        [DataMemberAttribute(Name="TagAngle")]
        public GPropEditTag _angle;

        /// <summary>
        /// Stored angle in degrees, written by the DoubleAngle setter after validation and also
        /// directly by NormalizeAngle.
        /// </summary>
        [DataMemberAttribute(Name="DoubleAngle")]
        private System.Double _doubleAngle;

        /// <summary>
        /// Combo choosing what the angle is relative to; its options are the object entry then the
        /// window entry, and LoadComponentData resets a negative selection to index 0.
        /// </summary>
        [DataMemberAttribute(Name="RelativeTo")]
        public GPropCombo _relativeTo;
        
        /// <summary>
        /// Horizontal offset copied into the translate transform only when LoadComponentData builds
        /// it; changing it later does not move an existing transform.
        /// </summary>
        [DataMemberAttribute(Name="TranslateOffsetX")]
        private System.Double _translateOffsetX;
        
        [DataMemberAttribute(Name="TranslateOffsetY")]
        private System.Double _translateOffsetY;
        
        /// <summary>
        /// Angle shown in the property grid; in subscribed or runtime mode its changes are pushed
        /// into the rotate transform.
        /// </summary>
        public GPropEditDouble displayAngle;

        /// <summary>
        /// Runtime base angle, starting at 0; a numeric tag value is added to it to form the
        /// displayed angle, and OnDeserialized resyncs it to the stored angle.
        /// </summary>
        public GValidatedPropEditDouble m_dAngle;

        /// <summary>
        /// Group holding the rotate transform and then the translate transform, rebuilt by
        /// LoadComponentData.
        /// </summary>
        protected System.Windows.Media.TransformGroup m_oRenderTransform;

        protected System.Windows.Media.TranslateTransform m_oTranslateTransform;

        public System.Windows.Media.RotateTransform m_oRotateTransform;
        
        /// <summary>
        /// Stored angle captured at the end of deserialization; objects made by the constructor
        /// keep 0.
        /// </summary>
        private System.Double _initialValue;

        /// <summary>
        /// Together with the program's runtime flag, selects runtime behavior in the child change
        /// handlers and stops changing-handler registration in SetNotificationChange.
        /// </summary>
        private System.Boolean _isSubscribed;
        
        /// <summary>
        /// Static, so while one Clone call is running ValidateAngle accepts any angle on every
        /// GAngle instance.
        /// </summary>
        private static System.Boolean s_isCloning;

        /// <summary>
        /// Set true by the constructor; a deserialized object starts false because the constructor
        /// is skipped.
        /// </summary>
        private System.Boolean _isCommonPropertyEqual;

        private System.Boolean _inUndoRedo;

        /// <summary>
        /// Backing delegates for the two events; SetChanged and SetChanging invoke them directly,
        /// and the Register methods inspect their invocation lists.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        private PropertyChangingEventHandler _propertyChanging;

        private System.Boolean _disposed;

        /// <summary>
        /// Shared static reference read by IsInstanceNull and GetInstance.
        /// </summary>
        internal static GAngle Instance;

        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Angle_RelativeAngle(TAG)")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_RelativeAngle")]
        [ConfigSuite.AttributeHelper.OrderAttribute(1)]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayTag_Angle")]
        public virtual GPropEditTag Angle {
            get {
                return this._angle;
            }

            set {
                this._angle = value;
            }
        }

        [Browsable(false)]
        [HidePropertyAttribute()]
        public System.Double DoubleAngle {
            get {
                return this._doubleAngle;
            }

            set {
                // An angle rejected by ValidateAngle is dropped silently, leaving the field, the
                // display and listeners unchanged. An accepted value raises DoubleAngle even when
                // it equals the current one, and the display is updated before that notification.
                if (ValidateAngle(value)) {

                    this._doubleAngle = value;

                    this.DisplayAngle.Value = value;

                    this.SetChanged("DoubleAngle");
                }
            }
        }       


        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_RelativeTo")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Angle_RelativeTo")]
        [ConfigSuite.AttributeHelper.OrderAttribute(3)]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_RelativeTo")]
        public virtual GPropCombo RelativeTo {
            get {
                return this._relativeTo;
            }

            set {
                this._relativeTo = value;
            }
        }  
        
        [Browsable(false)]
        [HidePropertyAttribute()]
        public System.Double TranslateOffsetX {
            get {
                return this._translateOffsetX;
            }

            set {
                // Raises a notification only on an actual change; the new offset reaches the
                // translate transform only on the next LoadComponentData.
                if ((this._translateOffsetX != value)) {

                    this._translateOffsetX = value;

                    this.SetChanged("TranslateOffsetX");
                }
            }
        }


        [Browsable(false)]
        [HidePropertyAttribute()]
        public System.Double TranslateOffsetY {
            get {
                return this._translateOffsetY;
            }

            set {
                if ((this._translateOffsetY != value)) {

                    this._translateOffsetY = value;

                    this.SetChanged("TranslateOffsetY");
                }
            }
        }

        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_DisplayAngle")]
        [ConfigSuite.AttributeHelper.OrderAttribute(2)]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Angle_FixedAngle")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_DisplayAngle")]
        public GPropEditDouble DisplayAngle {
            get {
                return this.displayAngle;
            }
            set {
                // Copies only the Value from the given editor into this object's own instance, so
                // the passed editor is never stored and the subscriptions on the existing child
                // stay attached.
                this.displayAngle.Value = value.Value;
                this.SetChanged("DisplayAngle");
            }
        }
        
        [Browsable(false)]
        [HidePropertyAttribute()]
        public GValidatedPropEditDouble RuntimeAngle {
            get {
                return this.m_dAngle;
            }
        }

        [Browsable(false)]
        [HidePropertyAttribute()]
        public TransformGroup AngleRenderTransform {
            get {
                return this.m_oRenderTransform;
            }
        }

        [Browsable(false)]
        [HidePropertyAttribute()]
        public TranslateTransform AngleTranslateTransform {
            get {
                return this.m_oTranslateTransform;
            }
        }

        [Browsable(false)]
        [HidePropertyAttribute()]
        public RotateTransform AngleRotateTransform {
            get {
                return this.m_oRotateTransform;
            }

            set {
                // Replacing the rotate transform here does not update the transform group, which
                // keeps the rotate transform LoadComponentData added.
                if (this.m_oRotateTransform != value) {
                    this.m_oRotateTransform = value;
                }
            }
        }

        [Browsable(false)]
        public System.Double InitialValue {
            get {
                return this._initialValue;
            }
        }

        public GAngle() {
            // Child editors and transforms are created here but not hooked up; their changes reach
            // this object only after SetNotificationChange, and the transform group stays empty
            // until LoadComponentData fills it.
            this._angle = new GPropEditTag();
            this._angle.PropertyName = "Angle";
            this._relativeTo = new GPropCombo();
            this._relativeTo.Options = new System.Collections.Generic.List<System.String>();
            this._relativeTo.Options.Add(StringTable.RelativeToObject);
            this._relativeTo.Options.Add(StringTable.RelativeToWindow);
            this.displayAngle = new GPropEditDouble();
            this.m_dAngle = new GValidatedPropEditDouble();
            // With the base angle at 0, a freshly built object's displayed angle at run time is
            // the tag value alone.
            this.m_dAngle.Value = 0;
            this.m_oRenderTransform = new TransformGroup();
            this.m_oTranslateTransform = new TranslateTransform();
            this.m_oRotateTransform = new RotateTransform();
            this._isCommonPropertyEqual = true;
            // Objects built by the constructor start with InUndoRedo set; no change notification
            // is tied to this flag.
            this._inUndoRedo = true;
        }

        [OnDeserializedAttribute()]
        private void OnDeserialized(StreamingContext context) {
            if ((this.m_dAngle == null)) {
                this.m_dAngle = new GValidatedPropEditDouble();
            }
            if ((this._angle == null)) {
                this._angle = new GPropEditTag();
            }
            // Reassigned even for a deserialized tag, so its property name is Angle afterwards.
            this._angle.PropertyName = "Angle";
            if ((this.displayAngle == null)) {
                this.displayAngle = new GPropEditDouble();
            }
            if ((this._relativeTo == null)) {
                this._relativeTo = new GPropCombo();
            }
            if ((this._relativeTo.Options == null || this._relativeTo.Options.Count == 0)) {
                this._relativeTo.Options = new System.Collections.Generic.List<System.String>();
                this._relativeTo.Options.Add(StringTable.RelativeToObject);
                this._relativeTo.Options.Add(StringTable.RelativeToWindow);
            }
            System.Double? runtimeAngle = this.m_dAngle.Value;
            System.Double doubleAngle = this.DoubleAngle;
            // The runtime angle is nullable and is rewritten when it has no value or differs.
            // Example: stored 30 with a runtime null or 10 becomes 30; a runtime already at 30 is
            // left alone.
            if (!(runtimeAngle.GetValueOrDefault() == doubleAngle && runtimeAngle.HasValue)) {
                this.m_dAngle.Value = this.DoubleAngle;
            }
            if ((this.displayAngle.Value != this.DoubleAngle)) {
                this.displayAngle.Value = this.DoubleAngle;
            }
            if (!this.Angle.IsEnabled) {
                this.Angle.IsEnabled = true;
            }
            if (!this.DisplayAngle.IsEnabled) {
                this.DisplayAngle.IsEnabled = true;
            }
            // Records the loaded angle as InitialValue after all the resyncing above.
            this._initialValue = this.DoubleAngle;
        }

        [Browsable(false)]
        public Boolean IsSubscribed {
            get {
                return this._isSubscribed;
            }
 
            set {
                // No change notification is raised for this flag.
                if ((this._isSubscribed != value)) {
                    this._isSubscribed = value;
                }
            }
        }
        
        private void OnChildPropertyChanged(System.Object sender, PropertyChangedEventArgs e) {
            // Checks run in a fixed order. IsCommonPropertyEqual notifications from any child are
            // dropped first, runtime-angle changes come next, then any notification named Angle. A
            // tag notification named Angle therefore never reaches the tag branch below.
            if ((e.PropertyName == "IsCommonPropertyEqual")) {
                return;
            }
            if ((sender == this.m_dAngle)) {
                this.SetChanged("Angle");
                this.SetChanged("DoubleAngle");
                return;
            }
            if ((e.PropertyName == "Angle")) {
                this.SetChanged("Angle");
                return;
            }
            if ((sender == this._angle)) {
                // In subscribed or runtime mode the tag text is parsed and added to the runtime
                // angle; in design mode only Angle is re-raised. Example: tag 30 and runtime angle
                // 15 give a displayed angle of 45; an empty or non-numeric tag leaves the display
                // unchanged.
                if ((this.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)) {
                    System.Double tagAngle = 0D;
                    if (!System.String.IsNullOrEmpty(this._angle.Tag) && System.Double.TryParse(((GPropEditTag)sender).Tag.ToString(), out tagAngle)) {
                        this.DisplayAngle.Value = (tagAngle + this.RuntimeAngle.Value.Value);
                    }
                }
                else {
                    this.SetChanged("Angle");
                }
                return;
            }
            if ((sender == this.displayAngle)) {
                if ((this.IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)) {
                    // Keeps the rendered rotation following the displayed angle at run time; at
                    // design time the change is only announced.
                    this.m_oRotateTransform.Angle = this.displayAngle.Value;
                }
                this.SetChanged("DisplayAngle");
                return;
            }
            if ((sender == this._relativeTo)) {
                this.SetChanged("RelativeTo");
            }
        }
        
        private void OnChildPropertyChanging(System.Object sender, PropertyChangingEventArgs e) {
            // Runtime-angle changing notifications are registered in SetNotificationChange but not
            // matched here, so they raise nothing.
            if ((sender == this._angle)) {
                this.SetChanging("TAngle");
            }
            if ((sender == this.displayAngle)) {
                this.SetChanging("DisplayAngle");
            }
            if ((sender == this._relativeTo)) {
                this.SetChanging("RelativeTo");
            }
        }
        
        private static System.Boolean IsCloning {
            get {
                return s_isCloning;
            }

            set {
                s_isCloning = value;
            }
        }

        public Object Clone() {
            // Set before the constructor and the DoubleAngle assignment, so the container check in
            // ValidateAngle cannot reject the copied angle.
            IsCloning = true;
            GAngle clone = new GAngle();
            // The copy gets the cloned tag and rotate transform, the stored angle (which also sets
            // its displayed angle) and the relative-to selection. Translate offsets, the runtime
            // angle and the transform group are not copied, and the copy has no child handlers
            // until SetNotificationChange is called on it.
            clone.Angle = (this.Angle.Clone() as GPropEditTag);
            if ((this.m_oRotateTransform != null)) {
                clone.m_oRotateTransform = this.m_oRotateTransform.Clone();
            }
            else {
                clone.m_oRotateTransform = new RotateTransform();
            }
            clone.DoubleAngle = this.DoubleAngle;
            clone.RelativeTo.SelectedIndex = this.RelativeTo.SelectedIndex;
            IsCloning = false;
            return clone;
        }

        /// <summary>
        /// Returns 0 only when the stored angle, the tag (by its own CompareTo) and the relative-to
        /// selection all match. Otherwise it returns 1, including for null or a non-GAngle. It
        /// never returns a negative value, so it acts as an equality test rather than an ordering.
        /// </summary>
        public System.Int32 CompareTo(Object obj) {
            GAngle other = (obj as GAngle);
            if ((other == null)) {
                return 1;
            }
            if ((other.DoubleAngle != this._doubleAngle)) {
                return 1;
            }
            if ((other.Angle.CompareTo(this._angle) == 0)) {
            }
            else {
                return 1;
            }
            if ((other.RelativeTo.SelectedIndex != this._relativeTo.SelectedIndex)) {
                return 1;
            }
            return 0;
        }

        public void SetValue(System.Object newValue, System.String propertyName) {
            // Copies the named part from another GAngle; a null or non-GAngle source and
            // unrecognized names do nothing. Each case raises its notification again after the
            // setter, so DoubleAngle is announced even when ValidateAngle rejected the value.
            GAngle source = (newValue as GAngle);
            if ((source == null)) {
                return;
            }
            switch (propertyName) {
                case "DoubleAngle":
                    this.DoubleAngle = source.DoubleAngle;
                    this.SetChanged("DoubleAngle");
                    break;
                case "DisplayAngle":
                    this.DisplayAngle = source.DisplayAngle;
                    this.SetChanged("DisplayAngle");
                    break;
                case "RelativeTo":
                    // Copies the source's selection into this object's own combo, so the two
                    // objects keep separate combo instances.
                    this.RelativeTo.SelectedIndex = source.RelativeTo.SelectedIndex;
                    this.SetChanged("RelativeTo");
                    break;
                // A null or empty name copies both angles but not the relative-to selection.
                case null:
                case "":
                    this.DoubleAngle = source.DoubleAngle;
                    this.DisplayAngle = source.DisplayAngle;
                    this.SetChanged("DoubleAngle");
                    this.SetChanged("DisplayAngle");
                    break;
            }
        }

        [Browsable(false)]
        public System.Boolean IsCommonPropertyEqual {
            get {
                return this._isCommonPropertyEqual;
            }

            set {
                // Raised only on an actual change; OnChildPropertyChanged drops notifications of
                // this name that come from children, so it is not echoed back.
                if ((this._isCommonPropertyEqual != value)) {
                    this._isCommonPropertyEqual = value;
                    this.SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        [Browsable(false)]
        public System.Boolean InUndoRedo {
            get {
                return this._inUndoRedo;
            }

            set {
                if ((this._inUndoRedo != value)) {
                    this._inUndoRedo = value;
                }
            }
        }

        public virtual void CloneValidationEvents(Object oTargetObject) {
        }

        [Browsable(false)]
        public Boolean HasError {
            get {
                // Reports an error if either the tag editor or the runtime angle editor has one.
                if (this._angle.HasError) {
                    return true;
                }
                return this.m_dAngle.HasError;
            }
        }

        public Boolean Validate(System.String text, ref System.Collections.Generic.List<MessageData> errors, System.String propertyName = "", System.String objectName = "", System.String fileName = "", System.String filePath = "") {
            // The tag is validated from its own Expression, with an empty file path.
            System.Boolean isValid = this._angle.Validate(this._angle.Expression, ref errors, propertyName, objectName, fileName, "");
            // While the whole application is being validated, only the tag result counts.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) {
                return isValid;
            }
            // The non-short-circuit & runs the runtime-angle validation even after a tag failure,
            // so both validators can append to errors.
            isValid = (isValid & this.m_dAngle.Validate(this.m_dAngle.Value.Value.ToString(), ref errors, propertyName, objectName, fileName, ""));
            return isValid;
        }

        public System.Boolean SetNotificationChange() {
            // While the application is being validated no child change hooks are attached, but the
            // NormalizeAngle callback is still registered. Changing handlers are hooked only at
            // design time, when the object is neither subscribed nor in runtime mode.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication) {
                this._angle.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                this.m_dAngle.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                this.displayAngle.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                this._relativeTo.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                if ((!this.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)) {
                    this._angle.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this.m_dAngle.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this.displayAngle.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this._relativeTo.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                }
            }
            // Hands NormalizeAngle to the display editor as its angle callback; the method then
            // reports true.
            this.displayAngle.RegisterGAngleDouble(new GPropEditDouble.gAngle_dValue(this.NormalizeAngle));
            return true;
        }

        /// <summary>
        /// Records the incoming angle in the stored field without validation or notification, then
        /// returns it folded into (-180, 180]. Example: 370 gives 10; -190 keeps its sign under %
        /// and becomes 170; 540 gives 180; -180 becomes 180.
        /// </summary>
        private System.Double NormalizeAngle(System.Double angle)
        {
            System.Double normalized = angle;
            this._doubleAngle = normalized;
            normalized %= 360;
            while (normalized <= -180)
            {
                normalized += 360;
            }
            while (normalized > 180)
            {
                normalized -= 360;
            }
            return normalized;
        }

        public System.Boolean ValidateAngle(System.Double angle) {
            // Accepts by default, and a rotatable container decides instead when present. A Clone
            // running on any instance overrides the answer to true.
            System.Boolean isValid = true;
            if ((this.Angle.Container != null && this.Angle.Container is AbstractGObjectWithActionRotatable)) {
                isValid = ((AbstractGObjectWithActionRotatable)(this.Angle.Container)).ValidateAngleValue(angle);
            }
            if (IsCloning) {
                isValid = true;
            }
            return isValid;
        }

        public void LoadComponentData() {
            // Skips building transforms on the HTML-saving thread, during project migration, or on
            // the validation thread while the application is being validated. An exception while
            // checking these also skips it.
            try {
                if ((System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")) {
                    return;
                }
                if (ConfigSuite.Configuration.Version.MigratingProject) {
                    return;
                }
                if ((Kernel.Logic.LogicalCompiler.ValidatingApplication && System.Threading.Thread.CurrentThread.Name == StringTable.ValidateApp_Caption)) {
                    return;
                }
            }
            catch {
                return;
            }
            // Fresh transforms replace any earlier ones, including a cloned rotate transform, so
            // the rotation is 0 until the displayed angle changes in subscribed or runtime mode.
            this.m_oRotateTransform = new RotateTransform();
            this.m_oTranslateTransform = new TranslateTransform();
            this.m_oTranslateTransform.X = this.TranslateOffsetX;
            this.m_oTranslateTransform.Y = this.TranslateOffsetY;
            // WPF applies a group's children in order: first the rotation, about the origin by
            // default, then the translation by the stored offsets.
            this.m_oRenderTransform = new TransformGroup();
            this.m_oRenderTransform.Children.Add(this.AngleRotateTransform);
            this.m_oRenderTransform.Children.Add(this.AngleTranslateTransform);
            // A negative selection becomes index 0.
            if ((this._relativeTo.SelectedIndex < 0)) {
                this._relativeTo.SelectedIndex = 0;
            }
            if ((this._relativeTo.Options == null || this._relativeTo.Options.Count == 0)) {
                this._relativeTo.Options = new System.Collections.Generic.List<System.String>();
                this._relativeTo.Options.Add(StringTable.RelativeToObject);
                this._relativeTo.Options.Add(StringTable.RelativeToWindow);
            }
        }

        #region Actions and Property Changed 

        // Action for handling PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: builds the combined delegate from a snapshot and swaps it in only if
            // the field still holds that snapshot, retrying when another thread changed it in
            // between.
            add
            {
                PropertyChangedEventHandler current = this._propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler combined = ((PropertyChangedEventHandler)(System.Delegate.Combine(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, combined, original);
                }
                while (((System.Object)current != (System.Object)original));
            }

            // Same retry loop as add, removing the handler from the snapshot instead.
            remove
            {
                PropertyChangedEventHandler current = this._propertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = current;
                    PropertyChangedEventHandler remaining = ((PropertyChangedEventHandler)(System.Delegate.Remove(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this._propertyChanged, remaining, original);
                }
                while (((System.Object)current != (System.Object)original));
            }
        }

        /// <summary>
        /// Raises the Property Changed event.
        /// </summary>
        /// <param name="propertyName">Property Name.</param>
        public void SetChanged(System.String propertyName)
        {
            // Handlers run synchronously on the calling thread; with no handlers nothing happens.
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Defines a method to register the Property Changed handler.
        /// </summary>
        /// <param name="handler">Property Changed handler.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Skipped entirely while the application is being validated, so no handler is attached
            // then.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            // Checks the changed handler field when deciding whether to
            // unregister first. A repeat register then removes any earlier handler bound to the
            // same method before adding it again.
            if ((this._propertyChanged == null))
            {
                this.PropertyChanged += handler;
                return;
            }
            this.UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Defines a method to unregister the Property Changed handler.
        /// </summary>
        /// <param name="handler">Property Changed handler.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Matches by method only, not by target, so a handler bound to the same method on
            // another object is removed as well.
            if ((this._propertyChanged != null))
            {
                Delegate[] invocationList = this._propertyChanged.GetInvocationList();
                for (System.Int32 index = 0; (index < invocationList.Length); index++)
                {
                    Delegate registered = invocationList[index];
                    if ((registered.Method == handler.Method))
                    {
                        this.PropertyChanged -= ((PropertyChangedEventHandler)(registered));
                    }
                }
            }
        }

        /// <summary>
        /// Defines a method to return if a Property Changed handler is registered.
        /// </summary>
        /// <param name="handler">Property Changed handler.</param>
        /// <returns>True if registered.</returns>
        public Boolean IsPropertyChangedRegistered(PropertyChangedEventHandler handler)
        {
            // Matches by method name alone, a looser test than the unregister methods use, so any
            // handler whose method has the same name counts.
            Boolean isRegistered = false;
            if ((this._propertyChanged == null))
            {
                return isRegistered;
            }
            Delegate[] invocationList = this._propertyChanged.GetInvocationList();
            for (System.Int32 index = 0; (index < invocationList.Length); index++)
            {
                if ((((PropertyChangedEventHandler)(invocationList[index])).Method.Name == handler.Method.Name))
                {
                    isRegistered = true;
                }
            }
            return isRegistered;
        }

        // Action for handling PropertyChanging
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Same lock-free compare-and-swap pattern as the PropertyChanged add.
            add
            {
                PropertyChangingEventHandler original;
                PropertyChangingEventHandler combined;
                PropertyChangingEventHandler current = this._propertyChanging;
                do
                {
                    original = current;
                    combined = ((PropertyChangingEventHandler)(System.Delegate.Combine(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, combined, original);
                }
                while (((System.Object)original != (System.Object)current));
            }

            // Same retry loop as the PropertyChanged remove, written with an explicit break.
            remove
            {
                PropertyChangingEventHandler original;
                PropertyChangingEventHandler remaining;
                PropertyChangingEventHandler current = this._propertyChanging;
                while (true)
                {
                    original = current;
                    remaining = ((PropertyChangingEventHandler)(System.Delegate.Remove(original, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this._propertyChanging, remaining, original);
                    if (((System.Object)current == (System.Object)original))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Defines a method to set the Property Changing handler.
        /// </summary>
        /// <param name="propertyName">Property Name.</param>
        public void SetChanging(System.String propertyName)
        {
            // Handlers run synchronously on the calling thread; with no handlers nothing happens.
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Defines a method to register the Property Changing handler.
        /// </summary>
        /// <param name="handler">Property Changing handler.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Follows the same rules as RegisterOnPropertyChanged, including the skip during
            // validation and the remove-then-add on a repeat registration.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            if ((this._propertyChanging == null))
            {
                this.PropertyChanging += handler;
                return;
            }
            this.UnregisterOnPropertyChanging(handler);
            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Defines a method to unregister the Property Changing handler.
        /// </summary>
        /// <param name="handler">Property Changing handler.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Uses the same method-only match as UnregisterOnPropertyChanged.
            if ((this._propertyChanging != null))
            {
                Delegate[] invocationList = this._propertyChanging.GetInvocationList();
                for (System.Int32 index = 0; (index < invocationList.Length); index++)
                {
                    Delegate registered = invocationList[index];
                    if ((registered.Method == handler.Method))
                    {
                        this.PropertyChanging -= ((PropertyChangingEventHandler)(registered));
                    }
                }
            }
        }

        /// <summary>
        /// Defines a method to return if a Property Changing handler is registered.
        /// </summary>
        /// <param name="handler">Property Changing handler.</param>
        /// <returns>True if registered.</returns>
        public System.Boolean IsPropertyChangingRegistered(PropertyChangingEventHandler handler)
        {
            // Uses the same name-only match as IsPropertyChangedRegistered.
            System.Boolean isRegistered = false;
            if ((this._propertyChanging == null))
            {
                return isRegistered;
            }
            Delegate[] invocationList = this._propertyChanging.GetInvocationList();
            for (System.Int32 index = 0; (index < invocationList.Length); index++)
            {
                if ((((PropertyChangingEventHandler)(invocationList[index])).Method.Name == handler.Method.Name))
                {
                    isRegistered = true;
                }
            }
            return isRegistered;
        }

        public void Dispose() {
            // Runs the managed cleanup and marks the object disposed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(System.Boolean disposing) {
            // A second call returns at once. Each child is unhooked from both handlers, disposed
            // and set to null, and the transforms are released, so afterwards the child editors
            // and transforms are null.
            if (this._disposed) {
                return;
            }
            if (disposing) {
                if ((this._angle != null)) {
                    this._angle.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this._angle.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                    this._angle.Dispose();
                    this._angle = null;
                }
                if ((this.m_dAngle != null)) {
                    this.m_dAngle.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                    this.m_dAngle.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this.m_dAngle.Dispose();
                    this.m_dAngle = null;
                }
                if ((this.displayAngle != null)) {
                    this.displayAngle.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                    this.displayAngle.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this.displayAngle.Dispose();
                    this.displayAngle = null;
                }
                if ((this._relativeTo != null)) {
                    this._relativeTo.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.OnChildPropertyChanged));
                    this._relativeTo.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.OnChildPropertyChanging));
                    this._relativeTo.Dispose();
                    this._relativeTo = null;
                }
                this.m_oRenderTransform = null;
                this.m_oTranslateTransform = null;
                this.m_oRotateTransform = null;
            }
            this._disposed = true;
        }

        #endregion

        internal static bool IsInstanceNull() {
            // True while the shared static Instance field is unassigned.
            return (GAngle.Instance == null);
        }

        internal static GAngle GetInstance() {
            // Returns the shared static Instance, which may be null.
            return GAngle.Instance;
        }

    }

}
