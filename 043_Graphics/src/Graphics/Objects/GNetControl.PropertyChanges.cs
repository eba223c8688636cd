/*
 * Builds the visual element for a hosted control and routes property notifications for it. The
 * control's assembly is resolved once: an assembly already loaded in the process is reused, else
 * it is loaded from the bytes of the file at PathBrowse, else it is loaded by name. The instance
 * is then created from ControlTypeName, and a Windows Forms control is hosted in a
 * NetControlWrapper. Changed events are queued on the dispatcher at runtime and handled directly
 * otherwise. Content changes mark the configuration as changed, and Size height or width changes
 * refresh the wrapper in the parent GView.
 */
using System;
using System.Reflection;
using System.Windows;
using Graphics.Dialogs;
using System.Windows.Forms;
using Kernel.Logic;
using Kernel.AppClient;
using Kernel;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, Kernel.Tag.IEventHandler
    {
        protected override System.Windows.FrameworkElement CreateComponent()
        {
            // A disposed object builds nothing, so callers get null.
            if (disposed)
            {
                return null;
            }
            FrameworkElement result = null;
            try
            {
                // The assembly is loaded only while m_assembly is null, so later calls reuse the
                // cached assembly.
                if (m_assembly == null && ControlAssemblyName != null)
                {
                    if (IsBrowseable)
                    {
                        // Outside browse mode the assembly is always loaded by its name.
                        if (LogicalHelper.IsAssemblyLoaded(ControlAssemblyName))
                        {
                            m_assembly = LogicalHelper.GetLoadedAssembly(ControlAssemblyName);
                        }
                        else if (!string.IsNullOrEmpty(PathBrowse))
                        {
                            byte[] t = null;
                            // In remote mode the file is read through RStream, and locally it is
                            // read straight from disk.
                            if (ConfigSuite.RuntimeConfiguration.Program.IsRemote)
                            {
                                System.IO.Stream br = new RStream(PathBrowse, null, false);
                                t = new byte[br.Length];
                                br.Read(t, 0, (int)br.Length);
                                br.Close();
                            }
                            else
                            {
                                t = System.IO.File.ReadAllBytes(PathBrowse);
                            }
                            m_assembly = Assembly.Load(t);
                        }
                        else
                        {
                            m_assembly = Assembly.Load(ControlAssemblyName);
                        }
                    }
                    else
                    {
                        m_assembly = Assembly.Load(ControlAssemblyName);
                    }
                }
                if (m_tControl == null && ControlType != null)
                {
                    m_tControl = m_assembly.GetType(ControlTypeName);
                }
                // The instance is created only once by type name. Outside runtime it is made
                // read-only, non-focusable and non-editable through reflection. Each property is
                // set only if that control type has it.
                if (targetObject == null && ControlTypeName != null)
                {
                    targetObject = m_assembly.CreateInstance(ControlTypeName);
                    if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    {
                        Type t1 = targetObject.GetType();
                        if (t1.GetProperty("IsReadOnly") != null)
                        {
                            t1.GetProperty("IsReadOnly").SetValue(targetObject, true, null);
                        }
                        if (t1.GetProperty("Focusable") != null)
                        {
                            t1.GetProperty("Focusable").SetValue(targetObject, false, null);
                        }
                        if (t1.GetProperty("IsEditable") != null)
                        {
                            t1.GetProperty("IsEditable").SetValue(targetObject, false, null);
                        }
                    }
                }

                // WPF elements are used as they are. Windows Forms controls are hosted in a
                // NetControlWrapper that carries the object's name.
                if (targetObject is FrameworkElement)
                {
                    result = (FrameworkElement)targetObject;
                }
                else if (targetObject is Control)
                {
                    NetControlWrapper oWrapper = new NetControlWrapper((Control)targetObject, Name.Text);
                    // For a combo box the item height is the control height less 6. For example, a
                    // height of 30 gives items 24 high. Heights of 6 or less leave ItemHeight
                    // unchanged.
                    if (oWrapper.wfHost.Child is ComboBox)
                    {
                        ((ComboBox)oWrapper.wfHost.Child).IntegralHeight = (false);
                        ((ComboBox)oWrapper.wfHost.Child).DrawMode = (System.Windows.Forms.DrawMode.OwnerDrawVariable);
                        int nComboBoxHeight = Convert.ToInt32(Size._Height);
                        if (nComboBoxHeight - 6 > 0)
                        {
                            ((ComboBox)oWrapper.wfHost.Child).ItemHeight = (nComboBoxHeight - 6);
                        }
                        ((ComboBox)oWrapper.wfHost.Child).Height = (nComboBoxHeight);
                        ((ComboBox)oWrapper.wfHost.Child).Width = (Convert.ToInt32(Size._Width));
                    }
                    else if (oWrapper.wfHost.Child is ListBox)
                    {
                        ((ListBox)oWrapper.wfHost.Child).IntegralHeight = (false);
                    }
                    result = oWrapper;
                }
            }
            catch (Exception e)
            {
                // Any failure while loading or creating is logged with the document name and
                // editor reference, and null is returned.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(e, this.ParentDocument.FullNameDocument, GetEditorReference()));
                result = null;
            }
            return result;
        }
        /// <summary>
        /// The changed handler is skipped while the application is being validated. If the base is
        /// already subscribed, the method returns before the changing handler is added. At runtime
        /// the changing handler is never added. Every path returns true.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                this.content.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                if (base.IsSubscribed)
                {
                    return true;
                }
            }
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                return true;
            }
            this.content.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
            return true;
        }
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // At runtime handling is queued asynchronously on the object's dispatcher. If
                // there is no dispatcher, the event is not handled.
                var dispatcherObject = (System.Windows.Threading.Dispatcher)this.DispatcherObject;
                if (dispatcherObject != null)
                {
                    dispatcherObject.BeginInvoke(new Action(() =>
                    {
                        HandlePropertyChanged(obj, e);
                    }));
                }
            }
            else
            {
                HandlePropertyChanged(obj, e);
            }
        }

        private void HandlePropertyChanged(object obj, PropertyChangedEventArgs e)
        {
			// Changes that arrive before the component exists, and IsCommonPropertyEqual
			// notifications, are ignored.
			if (_component == null)
			{
				return;
			}
			if (e.PropertyName == "IsCommonPropertyEqual")
			{
				return;
			}

            // Any change on content marks the "Config" part as changed and sets hasChanged.
            if (obj == this.content)
            {
                SetChanged("Config");
                hasChanged = true;
            }
            else if (obj == this.Size)
            {
                // Only Height and Width changes on Size reach the base handler and ask the parent
                // GView to resize the wrapper. Other Size properties are dropped.
                if (e.PropertyName == "Height" || e.PropertyName == "Width")
                {
                    base.ProcessPropertyChanged(obj, e);
                    GView gview = WPFHelpers.WPFHelper.GetVisualParent<GView>(this.Component);
                    if (gview != null)
                    {
                        gview.NetControlWrapperHelper(this);
                    }
                }
                return;
            }
            else
            {
                base.ProcessPropertyChanged(obj, e);
            }
        }
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // A pending change on content is reported as "NetControl" and is not passed to the
            // base. Changes from other sources go to the base handler.
            if (obj == this.content)
            {
                base.SetChanging("NetControl");
                return;
            }
            base.ProcessPropertyChanging(obj, e);
            return;
        }
    }
}
