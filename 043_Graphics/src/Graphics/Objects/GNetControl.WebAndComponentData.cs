/*
 * Adapts a hosted Windows Forms control to its designer object: it resizes the hosted child when
 * the designer size changes, builds the inline style and extra head CSS used for HTML export,
 * picks the script wrapper type and instance, and fills Config when component data loads.
 * FormsResize reaches the NetControlWrapper either directly through Component or through
 * ContentControlComponent, then edits wfHost.Child. GetStyle and HTMLHeadCode both branch on
 * IsSupported, which matches controlTypeName against the fixed WebSupported list. getScriptWrapper
 * and getScriptWrapperObject both use a custom wrapper only when Config has methods or properties;
 * otherwise they fall back to INetControl and NetControlScript.
 */
using NetControlScripts;
using Editors;
using Graphics.Dialogs;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region Properties
        /// <summary>
        /// Applies one dimension per call: isWidth true sets only the child's width, false sets
        /// only its height. Example: newSize 200x30 with isWidth false on a ComboBox sets
        /// ItemHeight to 24 and Height to 30.
        /// </summary>
        public void FormsResize(System.Drawing.Size newSize, bool isWidth)
        {
            var ComponentControl = this.Component as NetControlWrapper;

            // The wrapper is either Component itself or, when Component is a WPF ContentControl,
            // its ContentControlComponent; if neither is a NetControlWrapper the method returns
            // without changing anything.
            if (ComponentControl == null)
            {
                if (!(this.Component is System.Windows.Controls.ContentControl))
                    return;
                if (!(this.ContentControlComponent is NetControlWrapper))
                    return;
            }
            // When Component is a ContentControl, the wrapper held as its content is preferred
            // over Component.
            if (this.Component is System.Windows.Controls.ContentControl)
            {
                var componentWrapper = this.ContentControlComponent as NetControlWrapper;
                if (componentWrapper != null)
                    ComponentControl = componentWrapper;
                else
                    ComponentControl = this.Component as NetControlWrapper;
            }

            // IntegralHeight makes a ListBox snap its height to whole rows, so it is switched off
            // so the exact height assigned below is kept.
            if (ComponentControl.wfHost.Child is ListBox)
            {
                if ((ComponentControl.wfHost.Child as ListBox).IntegralHeight == true)
                    (ComponentControl.wfHost.Child as ListBox).IntegralHeight = false;
            }
            // On height changes a ComboBox only follows the requested height when its items are
            // owner-drawn with variable height, so ItemHeight is set to the height minus 6; a
            // height of 6 or less leaves ItemHeight as it was.
            if ((!isWidth) && (ComponentControl.wfHost.Child is ComboBox))
            {
                (ComponentControl.wfHost.Child as ComboBox).IntegralHeight = false;
                (ComponentControl.wfHost.Child as ComboBox).DrawMode = DrawMode.OwnerDrawVariable;
                if (newSize.Height - 6 > 0)
                    (ComponentControl.wfHost.Child as ComboBox).ItemHeight = newSize.Height - 6;
            }

            // Width is only assigned when it differs, so an unchanged size does not trigger a
            // resize of the child.
            if ((isWidth) && (ComponentControl.wfHost.Child.Width != Convert.ToInt32(newSize.Width)))
                ComponentControl.wfHost.Child.Width = Convert.ToInt32(newSize.Width);
            // A width call stops here so the height is never touched in the same call.
            if (isWidth)
                return;

            if (ComponentControl.wfHost.Child.Height != Convert.ToInt32(newSize.Height))
                ComponentControl.wfHost.Child.Height = Convert.ToInt32(newSize.Height);
        }
        //Methods and Properties for web
        #region GNetControl Web
        [HidePropertyAttribute]
        [Browsable(false)]
        public bool IsSupported
        {
            get
            {
                // Exact, case-sensitive match on the full type name, so only the four listed
                // Windows Forms controls count as supported.
                return WebSupported.Contains(controlTypeName);
            }
        }
        public static List<string> WebSupported
        {
            get
            {
                // A new list is built on every read, so a caller that edits the returned list does
                // not change later results.
                return new List<string>()
                {
                    "System.Windows.Forms.DateTimePicker",
                    "System.Windows.Forms.ListBox",
                    "System.Windows.Forms.ListView",
                    "System.Windows.Forms.TrackBar"
                };
            }
        }
        #region HTML
        public override string GetStyle
        {
            get
            {
                // Top and left are truncated by the int cast, while width and height go through
                // Math.Round on decimal, which rounds halves to even (20.5 gives 20). Supported
                // controls also get colours and centred text; font-size is 8px when width is under
                // 80 or height is 20 or less, else 12px, so 100x20 gives 8px. line-height equals
                // the truncated height, which centres a single line vertically.
                if (this.IsSupported)
                    return " style=\"position:absolute; top:" + (int)Location.Top.Value + "px; left:" + (int)Location.Left.Value +
                    "px; " +
                    "width:" + Convert.ToInt32(Math.Round((decimal)Size.Width.Value, 0)) + 
                    "px; " +
                    "height:" + Convert.ToInt32(Math.Round((decimal)Size.Height.Value, 0)) +
                    "px; " +
                    "Color:#000000; " +
                    "background-color:#FFFFFF; " +
                    "font-size:" + (Size.Width.Value < 80 || Size.Height.Value <= 20 ? "8" : "12") + "px; " +
                    "font-family:'Segoe UI', sans; " +
                    "line-height:" + (int)Size.Height.Value + 
                    "px; " +
                    "text-align:Center; " +
                    "word-wrap:break-word; " +
                    "overflow:hidden; " +
                    "z-index:" + this.ZIndex + ";";
                else
                    return " style=\"position:absolute; top:" + (int)Location.Top.Value + "px; left:" + (int)Location.Left.Value +
                    "px; " +
                    "width:" + Convert.ToInt32(Math.Round((decimal)Size.Width.Value, 0)) +
                    "px; " +
                    "height:" + Convert.ToInt32(Math.Round((decimal)Size.Height.Value, 0)) + 
                    "px; " +
                    "z-index:" + this.ZIndex + 
                    ";";
            }
        }

        public override string HTMLHeadCode
        {
            get
            {
                // Supported controls get the base head code plus a style block scoped to the
                // lstViewResultado element; other controls get only the base head code.
                if (this.IsSupported)
                {
                    //HTML with css for listView
                    StringBuilder sb = new StringBuilder(base.HTMLHeadCode); //stylo geral da página
                    sb.Append("\t\t<style type='text/css'>\n");
                    sb.Append("\t\t\t#lstViewResultado .bDiv {\n");
                    sb.Append("\t\t\tbackground-color: #F0F8FF;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado {\n");
                    sb.Append("\t\t\tborder: 1px solid #39F;\n");
                    sb.Append("\t\t\toverflow-y: auto;\n");
                    sb.Append("\t\t\toverflow-x: auto;\n");
                    // The scroll box is capped at the control's own size, rounded from the raw
                    // _Height and _Width values rather than the Size.Height and Size.Width values
                    // used in GetStyle.
                    sb.Append("\t\t\tmax-height: " + Math.Round((decimal)this.Size._Height, 0) + "px;\n");
                    sb.Append("\t\t\tmax-width: " + Math.Round((decimal)this.Size._Width, 0) + "px;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table thead tr th {\n");
                    sb.Append("\t\t\tbackground-color: #B0E0E6;\n");
                    sb.Append("\t\t\tcolor: #FFFFFF;\n");
                    sb.Append("\t\t\theight: 20px !important;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr td,\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr td div input[type=text] {\n");
                    sb.Append("\t\t\tbackground: #FFFFFF;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.erow td,\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.erow td div input[type=text] {\n");
                    sb.Append("\t\t\tbackground: #F0F8FF;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.highlight td,\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.highlight td div input[type=text] {\n");
                    sb.Append("\t\t\tbackground: #F5F5DC;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr td div input[type=text],\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.erow td div input[type=text],\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr.highlight td div input[type=text] {\n");
                    sb.Append("\t\t\tborder: 0;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\n");
                    sb.Append("\t\t\t#lstViewResultado table tbody tr td.highlightInput div input[type=text] {\n");
                    sb.Append("\t\t\tbackground: #FFF !important;\n");
                    sb.Append("\t\t\t}\n");
                    sb.Append("\t\t</style>\n");
                    return sb.ToString();
                }
                else
                    return base.HTMLHeadCode;
            }
        }
        #endregion
        #endregion
        #endregion
        #region Methods
        /// <summary>
        /// Outside runtime, when Config has methods or properties, a wrapper interface type is
        /// compiled and cached in cachedType. At runtime, with an empty Config, or when compilation
        /// yields null, the generic INetControl is returned.
        /// </summary>
        public override Type getScriptWrapper()
        {
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                //Initialize Wrapper's properties
                if (Config.ControlMethods.Count > 0 || Config.ControlProperties.Count > 0)
                {
                    // ControlType is copied into Config before compiling so the compiled wrapper
                    // reflects the current control type.
                    Config.ControlType = this.ControlType;
                    // Compiles only when nothing is cached or hasChanged is set; clearing
                    // hasChanged afterwards makes later calls reuse the cached type until another
                    // change.
                    if (cachedType == null || hasChanged) //Verify is script wrapper was created
                    {
                        cachedType = CompileInterfaceType();
                        hasChanged = false;
                    }
                    if (cachedType != null)
                        return cachedType;
                }
            }
            return typeof(INetControl);
        }
        /// <summary>
        /// With a non-empty Config and a document logic object, looks up a type named Script plus
        /// the control's name text in the assembly that defines DocLogic's type, and calls its
        /// constructor with this control. Otherwise a plain NetControlScript wraps the control.
        /// </summary>
        public override IAbstractGObject getScriptWrapperObject()
        {
            if ((Config.ControlMethods.Count > 0 || Config.ControlProperties.Count > 0) && (ParentDocument != null) && (ParentDocument.DocLogic != null))
                return ParentDocument.DocLogic.GetType().Assembly.CreateInstance("Graphics.Objects.ScriptObjects.Script" + this.Name.Text, //The full name
                                    false, // Whether to ignore case
                                    System.Reflection.BindingFlags.CreateInstance, // Invoke a constructor
                                    null, // Use default binder
                                    new object[] { this }, // passing ctor values...
                                    null, null) as IAbstractGObject;
            else
                return new NetControlScript(this);
        }
        /// <summary>
        /// Returns early when the connection is not viable, so neither base loading nor any Config
        /// update happens then. After base loading, a control that is not subscribed has its type,
        /// browse flag and path copied into Config and its wrapped control disabled; a subscribed
        /// control has it enabled.
        /// </summary>
        protected override void LoadComponentData()
        {
            //Return if the connection is not viable
            if (!base.CheckViability())
                return;

            //Call Base Method
            base.LoadComponentData();
            if (!base.IsSubscribed)
            {
                Config.ControlType = m_tControl; //Set Control's type from file
                //Toggle is Browseable and Path To browse
                Config.IsBrowseable = this.IsBrowseable;
                // A null PathBrowse leaves the previous AssemblyPath in Config unchanged.
                if (this.PathBrowse != null)
                    Config.AssemblyPath = this.PathBrowse;
                if (Component is NetControlWrapper)
                    (Component as NetControlWrapper).ControlEnabled = false;
            }
            else if (Component is NetControlWrapper)
                (Component as NetControlWrapper).ControlEnabled = true;
        }
        #endregion
    }
}
