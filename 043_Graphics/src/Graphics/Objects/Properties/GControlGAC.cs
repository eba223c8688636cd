/*
 * Holds the chosen methods, properties and events of a .NET control type as three lists, and only
 * these lists are serialized through the data contract. Setting ControlType creates any list that
 * is still null. Config opens a browser dialog and, when the user confirms with changes, replaces
 * all three lists between change notifications. Clone, HasError, CompareTo, Validate and Dispose
 * each walk the lists in the same order: methods, then properties, then events. Dispose disposes
 * every entry and sets the lists to null, so the members that iterate them must not be called
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Graphics.Dialogs;
using Kernel.Helpers;
using Kernel.Messages;
using System.ComponentModel;
using System.Runtime.Serialization;
using Kernel;
using Graphics.Dialogs.Controls;


namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GControlGAC", Namespace = "Graphics.Objects.Properties")]
    public class GControlGAC : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Attribute

        /// <summary>
        /// Only these three list fields carry DataMember, so the assembly path, the browseable flag
        /// and the control type are not written out when the object is serialized.
        /// </summary>
        [DataMember(Name = "ControlMethods")]     private List<MethodsConfiguration> l_sclasses;
        [DataMember(Name = "ControlProperties")] private List<PropertiesConfiguration> l_intialisers;
        [DataMember(Name = "ControlEvents")]    private List<EventsConfiguration> l_ppinters;
        private string s_assemblyPath;
        private bool b_isBrowseable;
        private bool b_commonPropertyEqual = true;

        #endregion
        #region Attributs
        /// <summary>
        /// This type is handed to the browser dialog in Config and is tested by IsWPF.
        /// </summary>
        private Type p_controlType;
        bool _disposed;
        #endregion
        #region Properties

        public List<MethodsConfiguration> ControlMethods { get { return l_sclasses; } set { l_sclasses = value; } }
        public List<PropertiesConfiguration> ControlProperties { get { return l_intialisers; } set { l_intialisers = value; } }
        public List<EventsConfiguration> ControlEvents { get { return l_ppinters; } set { l_ppinters = value; } }

        public Type ControlType
        {
            get
            {
                return this.p_controlType;
            }
            set
            {
                // A null value is ignored: the previous type stays and no lists are created.
                if (value == null) return;

                p_controlType = value;
                // Each list is created only when it is null, so selections already made survive a
                // change of type.
                if (ControlMethods == null)
                    ControlMethods = new List<MethodsConfiguration>();
                if (ControlProperties == null)
                    ControlProperties = new List<PropertiesConfiguration>();
                if (ControlEvents == null)
                    ControlEvents = new List<EventsConfiguration>();
            }
        }
        
        /// <summary>
        /// IsSubclassOf is false for FrameworkElement itself and true only for types derived from
        /// it. Reading this before a type is set calls the method on null and throws.
        /// </summary>
        public bool IsWPF { get { return this.ControlType.IsSubclassOf(typeof(System.Windows.FrameworkElement));} }

        public string AssemblyPath { get { return s_assemblyPath; } set { s_assemblyPath = value; } }
        /// <summary>
        /// The early return skips an assignment that would change nothing; no notification is
        /// raised in either case.
        /// </summary>
        public bool IsBrowseable { get { return b_isBrowseable; } set { if (b_isBrowseable == value) return; b_isBrowseable = value; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Starting with empty lists lets HasError, Clone and Validate run before Config has ever
        /// filled them.
        /// </summary>
        public GControlGAC() : base()
        {
            l_sclasses = new List<MethodsConfiguration>();
            l_intialisers = new List<PropertiesConfiguration>();
            l_ppinters = new List<EventsConfiguration>();
            b_commonPropertyEqual = true;
        }

        #endregion

        #region Methods

        public override void Config(object sender, EventArgs e)
        {
            // The dialog gets both the current type and this instance, and it is centred on the
            // application's main window.
            NetControlBrowser dialog = new NetControlBrowser(this.p_controlType, this);
            Window win_parent = Application.Current.MainWindow;
            dialog.Owner = win_parent;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = dialog.ShowDialog();

            // The lists change only when the dialog is confirmed and reports a change; cancelling
            // leaves the current selections untouched.
            if (result.Value)
            {
                if (dialog.HasChanged)
                {
                    // SetChanging and SetChanged both use the name "NetControl" and bracket all
                    // three assignments, so listeners see one change rather than three.
                    this.SetChanging("NetControl");
                    // Each list is replaced by the dialog's selection, not merged with it.
                    ControlMethods = dialog.GetSelectedMethods();
                    ControlProperties = dialog.GetSelectedProperties();
                    ControlEvents = dialog.GetSelectedEvents();
                    this.SetChanged("NetControl");
                }
            }
        }

        /// <summary>
        /// Each entry is copied through its own Clone, so edits to the copy do not reach this
        /// instance. ControlType, AssemblyPath and IsBrowseable are not copied and keep their
        /// defaults in the copy.
        /// </summary>
        public object Clone()
        {
            GControlGAC obj_clone = new GControlGAC();
            obj_clone.ControlMethods = new List<MethodsConfiguration>();
            foreach (MethodsConfiguration emc_project in ControlMethods)
            {
                // The "as" cast yields null if an entry's Clone returns another type, and that
                // null is then added to the list.
                obj_clone.ControlMethods.Add(emc_project.Clone() as MethodsConfiguration);
            }
            obj_clone.ControlProperties = new List<PropertiesConfiguration>();
            foreach (PropertiesConfiguration emc_project in ControlProperties)
            {
                obj_clone.ControlProperties.Add(emc_project.Clone() as PropertiesConfiguration);
            }
            obj_clone.ControlEvents = new List<EventsConfiguration>();
            foreach (EventsConfiguration emc_project in ControlEvents)
            {
                obj_clone.ControlEvents.Add(emc_project.Clone() as EventsConfiguration);
            }

            return obj_clone;
        }

        public bool HasError
        {
            get
            {
                // The check returns on the first entry that has an error; with all three lists
                // empty the result is false.
                foreach (MethodsConfiguration method in this.ControlMethods)
                {
                    if (method.HasError)
                        return true;
                }
                foreach (PropertiesConfiguration prop in this.ControlProperties)
                {
                    if (prop.HasError)
                        return true;
                }
                foreach (EventsConfiguration ev in this.ControlEvents)
                {
                    if (ev.HasError)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns 0 for "same" and 1 for any difference; it is not an ordering. A list that is
        /// null on either side skips that group's check; lists of different length count as
        /// different.
        /// </summary>
        public int CompareTo(object obj)
        {
            GControlGAC objCompare = obj as GControlGAC;
            if (objCompare == null) return 1;

            // Example: this object has two methods and the other has null ControlMethods, so this
            // group is skipped and only properties and events decide the result.
            if (ControlMethods != null && objCompare.ControlMethods != null)
            {
                if (ControlMethods.Count != objCompare.ControlMethods.Count)
                    return 1;
                for (int i = 0; i < ControlMethods.Count; i++)
                {
                    // Entries are compared by index, so the same entries in a different order
                    // count as different.
                    if (ControlMethods[i].CompareTo(objCompare.ControlMethods[i]) != 0)
                        return 1;
                }
            }

            if (ControlProperties != null && objCompare.ControlProperties != null)
            {
                if (ControlProperties.Count != objCompare.ControlProperties.Count)
                    return 1;
                for (int i = 0; i < ControlProperties.Count; i++)
                {
                    if (ControlProperties[i].CompareTo(objCompare.ControlProperties[i]) != 0)
                        return 1;
                }
            }

            if (ControlEvents != null && objCompare.ControlEvents != null)
            {
                if (ControlEvents.Count != objCompare.ControlEvents.Count)
                    return 1;
                for (int i = 0; i < ControlEvents.Count; i++)
                {
                    if (ControlEvents[i].CompareTo(objCompare.ControlEvents[i]) != 0)
                        return 1;
                }
            }
            return 0;
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // The text and filePath arguments are dropped, and an empty string is passed on as the
            // file path.
            return Validate(ref errors, propertyName, objectName, fileName, "");
        }
        public virtual bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // "&=" does not short-circuit, so every entry is validated and adds its messages even
            // after one fails. Example: one bad method and valid properties give false, yet the
            // properties are still checked.
            bool b_isValid = true;
            foreach (MethodsConfiguration mc_method in ControlMethods)
            {
                b_isValid &= mc_method.Validate("", ref errors, propertyName, objectName, fileName, filePath);
            }

            foreach (PropertiesConfiguration pdc_prop in ControlProperties)
            {
                // Properties and events get no file path argument; only methods receive filePath.
                b_isValid &= pdc_prop.Validate("", ref errors, propertyName, objectName, fileName);
            }
            foreach (EventsConfiguration evc_event in ControlEvents)
            {
                b_isValid &= evc_event.Validate("", ref errors, propertyName, objectName, fileName);
            }
            return b_isValid;
        }

        public void SetValue(object newValue, string propertyName)
        {
        }
        

        #endregion

        #region ICommonProperty Members
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return b_commonPropertyEqual;
            }
            set
            {
                // SetChanged fires only on a real change, and only after the new value is stored.
                if (b_commonPropertyEqual != value)
                {
                    {
                        b_commonPropertyEqual = value;
                        SetChanged("IsCommonPropertyEqual");
                    }
                }
            }
        }
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // The flag turns any later call into a no-op, so disposing twice does not touch the
            // null lists.
            if (_disposed)
                return;

            // The lists are released only when disposing is true; base.Dispose runs in both cases.
            if (disposing)
            {
                // dispose managed state (managed objects).
                if (this.l_sclasses != null)
                {
                    for (int i = 0; i < l_sclasses.Count; i++)
                    {
                        // Each entry is disposed and its slot set to null before the list is
                        // cleared and the field dropped. A null entry would make this call throw.
                        this.l_sclasses[i].Dispose();
                        this.l_sclasses[i] = null;
                    }
                    this.l_sclasses.Clear();
                    this.l_sclasses = null;
                }

                if (this.l_intialisers != null)
                {
                    for (int i = 0; i < l_intialisers.Count; i++)
                    {
                        this.l_intialisers[i].Dispose();
                        this.l_intialisers[i] = null;
                    }
                    this.l_intialisers.Clear();
                    this.l_intialisers = null;
                }

                if (this.l_ppinters != null)
                {
                    for (int i = 0; i < l_ppinters.Count; i++)
                    {
                        this.l_ppinters[i].Dispose();
                        this.l_ppinters[i] = null;
                    }
                    this.l_ppinters.Clear();
                    this.l_ppinters = null;
                }
            }

            base.Dispose(disposing);
            // The flag is set only after base.Dispose returns, so an exception there leaves the
            // object not marked as disposed.
            _disposed = true;
        }
        #endregion
    }
}
