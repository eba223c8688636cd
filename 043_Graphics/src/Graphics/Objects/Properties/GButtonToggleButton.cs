/*
 * A property group pairing a boolean flag with an editable tag, where the tag's enabled state
 * follows the flag's value on construction and on each flag change. Change and changing
 * notifications from the two inner properties are caught by ProcessPropertyChanged and
 * ProcessPropertyChanging and re-raised under this object's own names "ToggleButton" and "Tag", so
 * SetNotificationChanges must be called before those events flow. A tag expression edited outside
 * a subscription pass gets a leading "@" prepended. The group can also be cloned, compared, copied
 * from another instance through SetValue, disposed and repaired after data-contract
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only the two DataMember fields are serialized; the undo, common-equality and disposed flags
    /// are not, and since the data-contract serializer does not run constructors they come back
    /// with their default values.
    /// </summary>
    [DataContract(Name = "GButtonToggleButton", Namespace = "Graphics.Objects")]
    public class GButtonToggleButton : INotifyPropertyChanged, INotifyPropertyChanging,
                                          ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDisposable
    {

        [DataMember(Name = "ToggleButton", IsRequired = false)]
        private GPropBool _ToggleButton;

        [DataMember(Name = "Tag", IsRequired = false)]
        private GPropEditTag _Tag;


        #region Custom code

        [Order(0)]
        [AttributeDisplayName("DisplayName_ToggleButton")]
        [AttributeDescription("Description_ToggleButton")]
        public GPropBool ToggleButton
        {
            get
            {
                return _ToggleButton;
            }

            // The setter swaps the instance without moving any event subscriptions or raising
            // events, so handlers hooked by SetNotificationChanges stay on the replaced object.
            set
            {
                _ToggleButton = value;
            }
        }

        [Order(1)]
        [AttributeDisplayName("DisplayName_Tag")]
        [AttributeDescription("Description_Tag")]
        [AttributeTooltip("PropertyGrid_Config_ToggleButton_Tag")]
        public GPropEditTag Tag
        {
            get
            {
                return _Tag;
            }
            // Same as ToggleButton: no re-subscription and no notification when the tag object is
            // replaced; Clone relies on these setters.
            set
            {
                _Tag = value;
            }
        }
        #endregion

        #region..ctors
        /// <summary>
        /// Both InUndoRedo and IsCommonPropertyEqual start true here, the flag is hidden from
        /// display, and no events are subscribed until SetNotificationChanges is called.
        /// </summary>
        public GButtonToggleButton()
        {
            this._ToggleButton = new GPropBool();
            this._Tag = new GPropEditTag();
            this._bIsCommonPropertyEqual = true;
            this._InUndoRedo = true;

            //.. properties configuration
            this._ToggleButton.IsVisible = Visibility.Collapsed;
            this._Tag.IsEnabled = this._ToggleButton.Value;
            this._Tag.PropertyName = "Tag";
        }

        #endregion..ctors

        #region INotifyPropertyChanged,INotifyPropertyChanging Interface

        // Responsabilidad: Captura los eventos de las propiedades que contiene
        //                  y distribuye el evento modificado en funcion de si
        //                  tiene suscriptores para el eventos planteado.

        #region Suscribir / Eliminar Eventos

        // Indica si esta en proceso de una suscripcin/desuscripcin
        // true se produce durante una suscripcin/desucripcion
        private bool bSuscribiendo = false;
        /// <summary>
        /// With subscribed true only the Changed handlers are added and bSuscribiendo stays true
        /// afterwards, which holds off the "@" rewrite in ProcessPropertyChanged; with false both
        /// Changed and Changing handlers are added.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            // Indica que se ha iniciado una operacin de suscrpcin o de
            // desuscripcin
            bSuscribiendo = subscribed;

            // Se suscribe el evento PropertyChanged de las propiedades del interior.
            this._ToggleButton.
                RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.
                                                     ProcessPropertyChanged));

            this._Tag.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.
                                                          ProcessPropertyChanged));

            // Stopping here leaves the Changing events unhooked for the whole subscription pass.
            if (bSuscribiendo)
                return;

            // Fuera de una suscripcion se suscribe tambien el evento
            //   PropertyChanging de las propiedades del interior.
            this._ToggleButton.
               RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.
                                                    ProcessPropertyChanging));

            this._Tag.
                RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.
                                                     ProcessPropertyChanging));
        }

        #endregion Suscribir / Eliminar Eventos

        #region..Eventos de las Propiedades

        //..Captura los eventos PropertyChanged de las propiedades internas
        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // Skipping these names keeps the inner properties' own IsCommonPropertyEqual and Error
            // notifications from being re-raised as changes of this group.
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (e.PropertyName == "Error")
                return;

            // A flag change re-syncs the tag's enabled state first, then raises "Tag" as well as
            // "ToggleButton" because the tag's enabled state may have moved with it.
            if (obj == this._ToggleButton)
            {
                this._Tag.IsEnabled = this._ToggleButton.Value;
                SetChanged("Tag");
                SetChanged("ToggleButton");
            }
            else if (obj == _Tag)
            {
                // Example: "Motor1" becomes "@Motor1", while "@Motor1", "A#B", "?????" and an
                // empty or null expression are left as they are.
                if (!bSuscribiendo && !string.IsNullOrEmpty(this._Tag.Expression) &&
                    !this._Tag.Expression.StartsWith("@") &&
                    this._Tag.Expression.IndexOf('#') == -1 &&
                    this._Tag.Expression != "?????")
                {
                    // InUndoRedo is raised around the rewrite and always set false afterwards,
                    // even if it was true before; if the assignment raises another change, the
                    // re-entered handler sees the leading "@" and does not rewrite again.
                    this._Tag.InUndoRedo = true;
                    this._Tag.Expression = "@" + this._Tag.Expression;
                    this._Tag.InUndoRedo = false;
                }
                SetChanged("Tag");
            }
            else
                return;
        }

        //..Captura los eventos PropertyChanging de las propiedades internas
        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // Changing notifications from any sender other than the two inner properties are
            // ignored.
            if (obj == this._ToggleButton)
                SetChanging("ToggleButton");
            else if (obj == this._Tag)
                SetChanging("Tag");
            else
                return;
        }

        #endregion..Eventos de las Propiedades

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when at least one handler is attached.
        /// </summary>
        protected void SetChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        //..Manipulacion del evento para capturar las desuscripciones y reemplazarlas
        //  por unas limpias.
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While the application is being validated no handler is attached at all.
            if (LogicalCompiler.ValidatingApplication)
                return;
            // Removing earlier entries for the same method first means repeated registration
            // leaves a single entry instead of stacking duplicates.
            if (this.PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        //..Manipulacion del evento para capturar las desuscripciones y reemplazarlas
        //  por unas limpias.
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged == null)
                return;
            // The loop walks a snapshot of the invocation list, so removing handlers from the
            // event inside it is allowed.
            Delegate[] delegates = this.PropertyChanged.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate d = delegates[i];
                // Matching is by method only, not by target object, so every entry of that method
                // is removed whichever instance it is bound to.
                if (d.Method != handler.Method)
                    continue;
                this.PropertyChanged -= (PropertyChangedEventHandler)d;
            }
        }

        #endregion INotifyPropertyChanged Implementation

        #region INotifyPropertyChanging Implementation

        public event PropertyChangingEventHandler PropertyChanging;

        protected void SetChanging(string name)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(name));
        }

        //..Manipulacion del evento para capturar las desuscripciones y reemplazarlas
        //  por unas limpias.
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same rules as RegisterOnPropertyChanged: skipped during validation, and earlier
            // entries of the same method are removed before adding.
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (this.PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            this.PropertyChanging += handler;
        }

        //..Manipulacion del evento para capturar las desuscripciones y reemplazarlas
        //  por unas limpias.
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging == null)
                return;
            // Walks a snapshot and matches by method only, as in UnregisterOnPropertyChanged.
            Delegate[] delegates = this.PropertyChanging.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate d = delegates[i];
                if (d.Method != handler.Method)
                    continue;
                this.PropertyChanging -= (PropertyChangingEventHandler)d;
            }
        }
        #endregion INotifyPropertyChanging Implementation
        #endregion INotifyPropertyChanged,INotifyPropertyChanging Interface

        #region ICloneable Interface

        public Object Clone()
        {
            // The clone gets the constructor defaults and then clones of both inner properties; no
            // event subscriptions are copied, and the tag's enabled state is whatever the cloned
            // tag carries.
            GButtonToggleButton clon = new GButtonToggleButton();
            clon.ToggleButton = this._ToggleButton.Clone() as GPropBool;
            clon.Tag = this._Tag.Clone() as GPropEditTag;
            return clon;
        }
        #endregion ICloneable Interface

        #region IComparable Interface

        /// <summary>
        /// Returns 0 only when both inner properties compare equal; any difference or an argument
        /// of another type gives 1, so this tests equality and never yields a negative order.
        /// </summary>
        public int CompareTo(object obj)
        {
            GButtonToggleButton other = obj as GButtonToggleButton;
            if (other == null)
                return 1;

            if (this._ToggleButton.CompareTo(other._ToggleButton) != 0)
                return 1;

            if (this._Tag.CompareTo(other._Tag) != 0)
                return 1;
            return 0;
        }
        #endregion  IComparable Interface

        #region ICommonProperty

        /// <summary>
        /// An argument that is not a GButtonToggleButton is ignored without error.
        /// </summary>
        public void SetValue(Object newValue, string propertyName)
        {
            GButtonToggleButton newstyle = newValue as GButtonToggleButton;
            if (newstyle == null)
                return;
            switch (propertyName)
            {
                case "ToggleButton":
                    this._ToggleButton.SetValue(newstyle._ToggleButton, propertyName);
                    break;

                // The tag is copied only under the name "ContentStyle"; a name of "Tag" reaches
                // the default branch and copies nothing, since it is not empty.
                case "ContentStyle":
                    this._Tag.SetValue(newstyle._Tag, propertyName);
                    break;

                default:
                    // Only a null or empty name copies both inner properties, passing the same
                    // empty name down to each.
                    if (!string.IsNullOrEmpty(propertyName))
                        break;
                    this._ToggleButton.SetValue(newstyle._ToggleButton, propertyName);
                    this._Tag.SetValue(newstyle._Tag, propertyName);
                    break;
            }
        }

        #region IsCommonPropertyEqual Property

        private bool _bIsCommonPropertyEqual;

        [System.ComponentModel.Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return _bIsCommonPropertyEqual;
            }
            set
            {
                // The event fires only on a real change; ProcessPropertyChanged drops this name
                // when it arrives from inner properties.
                if (this._bIsCommonPropertyEqual == value)
                    return;
                this._bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }
        #endregion IsCommonPropertyEqual Property

        #endregion ICommonProperty
        #region IUndoRedo

        private bool _InUndoRedo;

        [System.ComponentModel.Browsable(false)]
        public bool InUndoRedo
        {
            get
            {
                return _InUndoRedo;
            }
            set
            {
                // Unlike IsCommonPropertyEqual, changing this flag raises no notification.
                if (this._InUndoRedo == value)
                    return;
                this._InUndoRedo = value;
            }
        }
        #endregion IUndoRedo

        #region ICloneValidation

        public virtual void CloneValidationEvents(object oTargetObject)
        {

        }
        #endregion ICloneValidation

        #region IErrorManagment Interface

        /// <summary>
        /// Always reports valid and adds nothing to errors, whatever the input.
        /// </summary>
        public bool Validate(string text, ref System.Collections.Generic.List<Kernel.Messages.MessageData> errors,
                             string propertyName = "", string objectName = "",
                             string fileName = "", string filePath = "")
        {
            return true;
        }

        [System.ComponentModel.Browsable(false)]
        public bool HasError
        { get { return false; }
        }

        #endregion IErrorManagment Interface

        #region IDisposable Interface

        private bool Disposed = false;

        /// <summary>
        /// Standard dispose pattern: managed cleanup runs once and finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here without touching the already cleared fields.
            if (Disposed)
                return;

            if (disposing)
            {
                if (this._ToggleButton != null)
                {
                    // Handlers are unhooked before the inner property is disposed and the field
                    // cleared, so afterwards ToggleButton returns null.
                    this._ToggleButton.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.
                                                                       ProcessPropertyChanged));

                    this._ToggleButton.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.
                                                                        ProcessPropertyChanging));
                    this._ToggleButton.Dispose();
                    this._ToggleButton = null;
                }

                if (this._Tag != null)
                {
                    // The tag gets the same unhook, dispose and clear sequence as the flag.
                    this._Tag.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.
                                                                  ProcessPropertyChanged));

                    this._Tag.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.
                                                                   ProcessPropertyChanging));
                    this._Tag.Dispose();
                    this._Tag = null;
                }
            }

            // The object is marked disposed even when called with disposing false, where nothing
            // was released.
            Disposed = true;
        }
        #endregion IDisposable Interface

        #region Deserialization

        /// <summary>
        /// Runs after data-contract deserialization: missing inner properties are created, the flag
        /// is hidden again and the tag's PropertyName restored, but the tag's enabled state is not
        /// recomputed from the flag and no events are subscribed here.
        /// </summary>
        [OnDeserialized()]
        public void Deserialized(StreamingContext context)
        {
            if (_ToggleButton == null)
                _ToggleButton = new GPropBool();
            // Inicializa las propiedades
            _ToggleButton.IsVisible = Visibility.Collapsed;

            if (_Tag == null)
                _Tag = new GPropEditTag();
            _Tag.PropertyName = "Tag";
        }
        #endregion Deserialization
    }
}
