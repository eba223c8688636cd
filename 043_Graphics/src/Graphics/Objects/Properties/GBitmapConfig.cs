/*
 * Models a bitmap setting that is either a static image file (SrcFile) or a table of images chosen
 * at run time (DynamicSource), with IsDynamic choosing between them. The container owns three
 * sub-property objects and, once SetNotificationChange has wired them, relays their changing and
 * changed events as its own property names. Switching IsDynamic seeds or empties the dynamic image
 * table and expression, raising InUndoRedo on DynamicSource around those edits. The class also
 * supports data-contract serialization, copying by property name, cloning, comparison, validation
 * delegated to DynamicSource, and disposal that unhooks the relayed handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.ComponentModel;

using Kernel.Messages;
using Kernel.Helpers;

using Editors;
using ConfigSuite.Internationalization;
using System.Windows.Controls;
using ConfigSuite;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects.Properties
{
    public class GBitmapConfig : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, Kernel.Helpers.ITooltip
    {
        #region "Private functions"

        #region "Constructors and Destructor"

        /// <summary>
        /// Creating the three sub-properties here keeps every getter non-null from the start. No
        /// handlers are attached yet; SetNotificationChange has to be called before sub-property
        /// edits reach this container.
        /// </summary>
        public GBitmapConfig()
        {
            isDynamic = new GPropBool();
            srcFile = new GBrowser();
            dynamicSource = new GGenericDynamicImage();

            isCommonPropertyEqual = true;
        }

        /// <summary>
        /// Which handlers get attached depends on two global flags: in validation mode all three
        /// sub-properties are wired, and in runtime mode DynamicSource is wired. The result is
        /// always true.
        /// </summary>
        public bool SetNotificationChange()
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                IsDynamic.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                IsDynamic.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

                SrcFile.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                SrcFile.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

                DynamicSource.RegisterOnPropertyChanging(this.ProcessPropertyChanging);
                DynamicSource.RegisterOnPropertyChanged(this.ProcessPropertyChanged);

                // Sub-properties are switched into notifying mode only when this container reports
                // IsSubscribed; otherwise the handlers are attached but left inactive.
                if (IsSubscribed) IsDynamic.SetNotificationChanges(true);
                if (IsSubscribed) SrcFile.SetNotificationChanges(true);
                if (IsSubscribed) DynamicSource.SetNotificationChanges(true);

            }

            //enable DynamicSource notification changes on Runtime execution

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                DynamicSource.RegisterOnPropertyChanging(ProcessPropertyChanging);
                DynamicSource.RegisterOnPropertyChanged(ProcessPropertyChanged);

                if (IsSubscribed) DynamicSource.SetNotificationChanges(true);
            }

            return true;
        }

        /// <summary>
        /// The sender is matched by reference against the current backing fields, so a sender that
        /// is not one of the three held objects is ignored.
        /// </summary>
        protected void ProcessPropertyChanging(Object obj, PropertyChangingEventArgs e)
        {
            if (obj == isDynamic)
            {
                this.SetChanging("IsDynamic");
                return;
            }
            else if (obj == srcFile)
            {
                this.SetChanging("SrcFile");
                return;
            }
            else if (obj == dynamicSource)
            {
                this.SetChanging("DynImage");
                return;
            }
        }

        protected void ProcessPropertyChanged(Object obj, PropertyChangedEventArgs e)
        {
            if (obj == isDynamic)
            {
                // Turning dynamic on with an empty table adds one row with Value "_default_", an
                // empty Image and Index 0. A table that already has rows is left untouched.
                if (isDynamic.Value)
                {
                    //disable internal events
                    DynamicSource.InUndoRedo = true;

                    if (DynamicSource.DynamicImage.Count == 0)
                    {
                        DynamicSource.DynamicImage.Add(
                            new WPFHelpers.Controls.DynamicImagesColumns
                            {
                                Value = "_default_",
                                Image = "",
                                Index = 0
                            }
                            );
                    }

                    DynamicSource.InUndoRedo = false;
                }
                else
                {
                    // Turning dynamic off discards every image row and blanks the expression, so
                    // only SrcFile is left in effect.
                    DynamicSource.InUndoRedo = true;
                    DynamicSource.DynamicImage.Clear();
                    DynamicSource.InUndoRedo = false;

                    //clears Expression for static value assignment
                    DynamicSource.DynamicExpression.InUndoRedo = true;
                    DynamicSource.DynamicExpression.Expression = "";
                    DynamicSource.DynamicExpression.InUndoRedo = false;
                }

                // The flag inside DynamicSource is only written when it differs from IsDynamic,
                // which avoids a redundant write.
                if (DynamicSource.IsDynamic != isDynamic.Value)
                {
                    DynamicSource.InUndoRedo = true;
                    DynamicSource.IsDynamic = isDynamic.Value;
                    DynamicSource.InUndoRedo = false;
                }

                //set the internal event as the last action before exiting
                this.SetChanged("IsDynamic");
                // DynamicVisibility has no field of its own; it is computed from IsDynamic, so a
                // change has to be announced alongside it.
                this.SetChanged("DynamicVisibility");

                return;
            }
            else if (obj == srcFile)
            {
                this.SetChanged("SrcFile");

                return;
            }
            else if (obj == dynamicSource)
            {
                this.SetChanged("DynamicSource");

                return;
            }
        }

        /// <summary>
        /// Setting this value also sets it on IsDynamic and DynamicSource. SrcFile does not receive
        /// it.
        /// </summary>
        public override bool InUndoRedo
        {
            get
            {
                return m_bInUndoRedo;
            }
            set
            {
                m_bInUndoRedo = value;

                IsDynamic.InUndoRedo = value;
                DynamicSource.InUndoRedo = value;
            }
        }

        /// <summary>
        /// Define if value is static or dynamic
        /// </summary>
        [DataMember(Name = "IsDynamic")]
        private GPropBool isDynamic;
        public GPropBool IsDynamic
        {
            get
            {
                return isDynamic;
            }
            set
            {
                // Assigning the instance already held does nothing. A new instance is stored and
                // announced, and SetNotificationChange attaches handlers to whichever instances
                // are current when it runs.
                if (isDynamic == value)
                    return;

                isDynamic = value;
                this.SetChanged("IsDynamic");
                this.SetChanged("DynamicVisibility");
            }
        }

        [DataMember(Name = "SrcFile")]
        private GBrowser srcFile;
        /// <summary>
        /// Image path/file for static value
        /// </summary>
        public GBrowser SrcFile
        {
            get
            {
                return srcFile;
            }
            set
            {
                if (srcFile == value)
                    return;

                srcFile = value;

                this.SetChanged("SrcFile");
            }
        }

        [DataMember(Name = "DynamicSource")]
        private GGenericDynamicImage dynamicSource;
        /// <summary>
        /// Image collection values for dynamic assignment
        /// </summary>
        public GGenericDynamicImage DynamicSource
        {
            get
            {
                return dynamicSource;
            }
            set
            {
                if (dynamicSource == value)
                    return;

                dynamicSource = value;
                this.SetChanged("DynamicSource");
            }
        }

        /// <summary>
        /// Visibility according to the IsDynamic property's value
        /// </summary>
        public System.Windows.Visibility DynamicVisibility
        {
            get
            {
                // Static mode gives Collapsed and dynamic mode gives Visible, so bindings can show
                // dynamic-only editors.
                if (!IsDynamic.Value)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Loads initial value when loads it from disk
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized()] void LoadInitialValue(StreamingContext context)
        {
            // After loading, a static configuration keeps its file path as InitialValue. For a
            // dynamic one, InitialValue stays null.
            if (IsDynamic.Value)
                return;

            initialValue = SrcFile.SourceFile;
        }

        private string initialValue;
        [Browsable(false)]
        public string InitialValue
        {
            get
            {
                return initialValue;
            }
        }
       
        /// <summary>
        /// Updates property value
        /// </summary>
        /// <param name="newValue"></param>
        /// <param name="propertyName"></param>
        public void SetValue(Object newValue, String propertyName)
        {
            // Arguments that are not a GBitmapConfig are ignored. A known property name copies
            // just that part. A null or empty name copies all three parts. Any other name does
            // nothing.
            if (newValue is GBitmapConfig)
            {
                var b = newValue as GBitmapConfig;                             

                if (propertyName == "IsDynamic")
                {
                    IsDynamic.SetValue(b.IsDynamic, propertyName);

                    return;
                }
                else if (propertyName == "SrcFile")
                {
                    SrcFile.SetValue(b.SrcFile, propertyName);

                    return;
                }
                else if (propertyName == "DynamicSource")
                {
                    DynamicSource.SetValue(b, propertyName);
                    return;
                }

                if (propertyName == null || propertyName.Length == 0)
                {
                    IsDynamic.SetValue(b.IsDynamic, propertyName);

                    SrcFile.SetValue(b.SrcFile, propertyName);
                    DynamicSource.SetValue(b.DynamicSource, propertyName);

                    return;
                }
                return;
            }
        }

        /// <summary>
        /// The constructor starts this at true. The setter announces a change only when the value
        /// actually changes.
        /// </summary>
        private bool isCommonPropertyEqual;
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return isCommonPropertyEqual;
            }
            set
            {
                if (isCommonPropertyEqual == value)
                    return;

                isCommonPropertyEqual = value;
                this.SetChanged("IsCommonPropertyEqual");

            }
        }

        /// <summary>
        /// The body is empty, so for this type the call has no effect; subclasses may override it.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        /// <summary>
        /// Raising TooltipName lets bindings re-read the tooltip text.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }

        [Browsable(false)]
        public string TooltipSourceFile
        {
            get
            {
                // Null is returned when the project settings turn tooltips off, so no tooltip is
                // shown.
                if(!ProjectSettingsHandler.ShowTooltip)
                    return null;

                return StringTable.PropertyGrid_Config_SourceFile;
            }
        }

        [Browsable(false)]
        public bool HasError
        {
            get
            {
                // Only the dynamic image table can report an error; the static file path plays no
                // part.
                return DynamicSource.HasError;
            }
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // Validation is handed entirely to DynamicSource. The text and file arguments are not
            // forwarded, and empty strings are passed in their place.
            return DynamicSource.Validate("", ref errors, propertyName, objectName, fileName, "");
        }
        /// <summary>
        /// This works as an equality test rather than an ordering: null, another type or any
        /// differing part gives 1, and 0 means all three parts compare equal. Because only zero or
        /// non-zero is checked, the receiver order in each comparison does not matter.
        /// </summary>
        public int CompareTo(object obj)
        {
            var b = obj as GBitmapConfig;

            if (b == null)
            {
                return 1;
            }

            if (b.SrcFile.CompareTo(SrcFile) != 0)
            {
                return 1;
            }

            if (b.IsDynamic.CompareTo(IsDynamic) != 0)
            {
                return 1;
            }

            if (DynamicSource.CompareTo(b.DynamicSource) != 0)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Only the active source is copied: a dynamic config clones DynamicSource, a static one
        /// clones SrcFile. The other source stays as the default created by the constructor. The
        /// clone has no handlers attached until SetNotificationChange is called on it.
        /// </summary>
        public object Clone()
        {
            var t = new GBitmapConfig();

            t.IsDynamic = IsDynamic.Clone() as GPropBool;
            if (IsDynamic.Value)
                t.DynamicSource = DynamicSource.Clone() as GGenericDynamicImage;
            else
                t.SrcFile = SrcFile.Clone() as GBrowser;

            return t;
        }

        /// <summary>
        /// The disposed flag makes a second call return early. Each sub-property still held is
        /// unhooked from the relay handlers, disposed and nulled, and then the base class is
        /// disposed before the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (isDynamic != null)
                {
                    isDynamic.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
                    isDynamic.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

                    isDynamic.Dispose();
                    isDynamic = null;
                }
                if (srcFile != null)
                {
                    srcFile.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
                    srcFile.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

                    srcFile.Dispose();
                    srcFile = null;
                }

                if (dynamicSource != null)
                {
                    dynamicSource.UnregisterOnPropertyChanging(this.ProcessPropertyChanging);
                    dynamicSource.UnregisterOnPropertyChanged(this.ProcessPropertyChanged);

                    dynamicSource.Dispose();
                    dynamicSource = null;
                }
            }

            base.Dispose(disposing);

            disposed = true;
        }

        private bool disposed;
        #endregion

        #endregion
    }
}
