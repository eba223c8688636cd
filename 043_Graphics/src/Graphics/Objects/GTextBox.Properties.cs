/*
 * Exposes the text box's configuration values as properties marked with attributes that carry
 * display keys and an ordering number for a configuration grid. Most properties read and write
 * their backing field directly with no notification. SelectAllText instead brackets its assignment
 * with SetChanging and SetChanged calls. ProcessPropertyChanged routes inner property changes to
 * OnInnerPropertyChanged, either queued on a dispatcher at runtime or called directly otherwise.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using System.ComponentModel;
using System;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable,
        Properties.INumberOfDecimals, Kernel.Tag.IEventHandler, Properties.IScriptSetText
    {
        /// <summary>
        /// Plain pass-through: assigning a new GExpr replaces the field without raising any change
        /// notification.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_Text")]
        [AttributeDescription("Description_Expression")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Expression")]
        [OrderCategory(1)]
        public GExpr Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        /// <summary>
        /// OrderCategory 7 is shared with CornerRadius and NumberOfDecimals, so these three carry
        /// the same ordering number.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_ValueLimits")]
        [AttributeDescription("Description_ValueLimits")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ValueLimits")]
        [OrderCategory(7)]
        public GValueLimits ValueLimits
        {
            get { return valueLimits; }
            set { valueLimits = value; }
        }

        /// <summary>
        /// The property is named Format but returns and stores the font field.
        /// </summary>
        [AttributeDescription("Description_Font")]
        [AttributeDisplayName("DisplayName_Font")]
        [OrderCategory(2)]
        [AttributeCategory("Category_Configuration")]
        public GFont Format
        {
            get { return font; }
            set { font = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_Password")]
        [AttributeDescription("Description_Password")]
        [AttributeDisplayName("DisplayName_Password")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(3)]
        public GPropBool Password
        {
            get { return passwordFlag; }
            set { passwordFlag = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_TextWrapping")]
        [AttributeDescription("Description_TextWrapping")]
        [AttributeDisplayName("DisplayName_TextWrapping")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(4)]
        public GPropCombo TextWrapping
        {
            get { return textWrapping; }
            set { textWrapping = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_TextAlignment")]
        [AttributeDescription("Description_TextAlign")]
        [AttributeDisplayName("DisplayName_TextAlign")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(5)]
        public GPropCombo TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        /// <summary>
        /// Uses the same OrderCategory value, 5, as TextAlign.
        /// </summary>
        [AttributeDisplayName("DisplayName_VerticalAlignment")]
        [AttributeDescription("Description_VerticalAlignment")]
        [AttributeTooltip("PropertyGrid_Config_VerticalAlignment")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(5)]
        public GPropCombo TextVerticalAlign
        {
            get { return textVerticalAlign; }
            set { textVerticalAlign = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_SelectAllFocus")]
        [AttributeDescription("Description_SelectAll")]
        [AttributeDisplayName("DisplayName_SelectAll")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(6)]
        public GPropBool SelectAllText
        {
            get { return selectAllText; }
            set
            {
                // The assignment is bracketed so that SetChanging runs while the old value is
                // still in place and SetChanged runs once the new one is stored; both receive the
                // same property name string.
                SetChanging("SelectAllText");
                selectAllText = value;
                SetChanged("SelectAllText");
            }
        }

        [AttributeDescription("Description_Esign")]
        [AttributeDisplayName("DisplayName_Esign")]
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(6)]
        public Properties.GEsignConfig Esign
        {
            get { return esignConfig; }
            set { esignConfig = value; }
        }

        [AttributeDescription("Description_ButtonCornerRadius")]
        [AttributeDisplayName("DisplayName_ButtonCornerRadius")]
        [AttributeTooltip("PropertyGrid_Config_CornerRadius")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(7)]
        public GCornerRadius CornerRadius
        {
            get { return cornerRadius; }
            set { cornerRadius = value; }
        }

        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(7)]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return decimalsSetting; }
            set { decimalsSetting = value; }
        }

        /// <summary>
        /// At runtime, property changes are handed to the dispatcher instead of being handled on
        /// the thread that raised them; at other times they are handled immediately.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // When DispatcherObject is null at runtime, nothing is queued and the following
                // return still runs, so OnInnerPropertyChanged is not called for that change.
                if (DispatcherObject != null)
                    ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(() => OnInnerPropertyChanged(obj, e)));
                return;
            }
            // Outside runtime, the change is handled synchronously on the calling thread.
            OnInnerPropertyChanged(obj, e);
        }
    }
}
