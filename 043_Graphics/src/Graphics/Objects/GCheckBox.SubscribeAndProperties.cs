using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Graphics.Objects
{
    /// <summary>
    /// CheckBox.
    /// </summary>
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler,
                             IScriptSetText
    {
        #region IClonable

        /// <summary>
        /// Clone the events to the target
        /// </summary>
        public override void CloneValidationEvents(object target)
        {
            // go is null when target is not a GCheckBox. The base events are still cloned first,
            // and only the text-expression events are skipped.
            GCheckBox go = target as GCheckBox;
            base.CloneValidationEvents(target);
            if (go == null)
            {
                return;
            }

            if (textExpression != null)
            {
                textExpression.CloneValidationEvents(go.Expression);
            }
        }

        #endregion

        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();
            // The initial value is applied only when the expression is not driven by a tag. A
            // tag-bound expression keeps the value its tag supplies.
            if (expressionTag != null && !(expressionTag.LogicalExpr is ILogicalUnit { HasTagExpression: true }))
            {
                expressionTag.Expression = expressionTag.InitialValue;
            }

            if (textExpression != null && !(textExpression.LogicalExpr is ILogicalUnit { HasTagExpression: true }))
            {
                textExpression.Expression = textExpression.InitialValue;
                // WPF reads an underscore in Content as an access-key marker. Doubling it shows a
                // literal underscore, so "A_B" is displayed as "A_B" and not as "AB" with B
                // underlined.
                this.checkBox.Content = textExpression.InitialValue.Replace("_", "__");
            }

            if (foregroundBrush != null)
            {
                foregroundBrush.SelectedBrush = foregroundBrush.InitialValue;
            }
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            base.Subscribe(eng, activate);
            if (activate)
            {
                // The Indeterminate handler is added here and removed in the else branch below, so
                // each activate call is matched by a deactivate. Subscribing twice without one
                // would run OnCheckStateChanged twice per change.
                this.checkBox.Checked += OnCheckStateChanged;
                this.checkBox.Unchecked += OnCheckStateChanged;
                this.checkBox.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                this.checkBox.Indeterminate += OnCheckStateChanged;
            }
            else
            {
                this.checkBox.Checked -= OnCheckStateChanged;
                this.checkBox.Unchecked -= OnCheckStateChanged;
                this.checkBox.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
                this.checkBox.Indeterminate -= OnCheckStateChanged;
            }

            fontFormat.Subscribe(eng, activate);

            // textExpression is used without a null check here and in ProcessEvent, so it must be
            // set before Subscribe is called. The methods above do check it for null.
            textExpression.SubscribeQualities(eng, activate);
            textExpression.SubscribeDynamicSize(eng, this, activate);
        }

        public void ProcessEvent(IEvent ev)
        {
            if (!string.IsNullOrEmpty(textExpression.Expr))
            {
                // Unsubscribing and then subscribing again on the base rebuilds its subscriptions
                // after an event. It runs only when a text expression is set.
                base.Subscribe(_engine, false);
                base.Subscribe(_engine, true);
                UpdateText();
            }
        }

        private void OnCheckStateChanged(object sender, RoutedEventArgs e)
        {
            // The tag always receives text: "1" for checked, "0" for unchecked and "-1" for
            // indeterminate (null).
            expressionTag.Expression = checkBox.IsChecked switch
            {
                true => "1",
                false => "0",
                _ => "-1",
            };
        }

        /// <summary>
        /// Runs in the preview phase, before WPF toggles the box itself. It returns early when
        /// auditing is off or no signature is configured, and the click then goes through as
        /// normal.
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Check if eSign is needed / enabled
            if (!ProjectSettingsHandler.AuditEnabled || !HasEsign())
            {
                return;
            }

            // ValueParam names the state the box will move to, not the current one: null goes to
            // "false", false to "true", and true to the indeterminate text for a three-state box
            // or to "false" for a two-state box. The misspelt string is passed on as it stands.
            this.Esign.ValueParam = checkBox.IsChecked switch
            {
                null => "false",
                false => "true",
                true => IsThreeState.Value ? "indeteminate" : "false",
            };

            // If the signature window returns false, the event is marked handled so WPF's own
            // click handling does not toggle the box.
            if (!EsignHelper.ShowEsignWindow(this, ""))
            {
                e.Handled = true;
                return;
            }

            // Continue with toggling the checkbox
            bool? tempvalue = checkBox.IsChecked;

            // Sets IsChecked directly, which raises Checked, Unchecked or Indeterminate.
            // OnCheckStateChanged then writes the tag, so a signed change reaches the tag through
            // the same path as an unsigned one.
            if (IsThreeState.Value)
            {
                // Follows the WPF three-state order: unchecked goes to checked, checked to
                // indeterminate, and indeterminate back to unchecked.
                checkBox.IsChecked = tempvalue switch
                {
                    false => true,
                    true => null,
                    null => false,
                };
            }
            else
            {
                // When tempvalue is null, !tempvalue is also null, so an indeterminate two-state
                // box stays indeterminate.
                checkBox.IsChecked = !tempvalue;
            }

            e.Handled = true;
        }
        #region Properties

        //------------------------------------
        //				BROWSABLE
        //------------------------------------

        /// <summary>
        /// Gets or sets the foreground color of the CheckBoxGraphicalObject .
        /// </summary>
        /// <value>
        /// The Foreground color.
        /// </value>
        [AttributeDescription("Description_ForegroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
        [AttributeDisplayName("DisplayName_Foreground")]
        [Browsable(false)]
        public GPropBrush Foreground
        {
            get => foregroundBrush;
            set
            {
                // The change notification before the set uses the "CB"-prefixed name, but the one
                // after uses the plain property name.
                SetChanging("CBForeground");
                foregroundBrush = value;
                SetChanged("Foreground");
            }
        }

        /// <summary>
        /// Gets or sets the background color of the CheckBoxGraphicalObject .
        /// </summary>
        /// <value>
        /// The Background color.
        /// </value>
        [AttributeDescription("Description_BackgroundColor")]
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        public GPropBrush Background
        {
            get => backgroundBrush;
            set
            {
                SetChanging("CBBackground");
                backgroundBrush = value;
                SetChanged("Background");
            }
        }

        /// <summary>
        /// Gets or sets the border selection color of the CheckBoxGraphicalObject .
        /// </summary>
        /// <value>
        /// The Border Selection color.
        /// </value>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_SelectionBorder")]
        [AttributeDescription("Description_SelectionBorder")]
        [AttributeTooltip("PropertyGrid_Brushes_SelectionBorder")]
        public GPropBrush SelectionBorder
        {
            get => selectionBorderBrush;

            set
            {
                SetChanging("CBSelectionBorder");
                selectionBorderBrush = value;
                SetChanged("SelectionBorder");
            }
        }

        //------------------------------------
        //				CATEGORIES
        //------------------------------------

        [AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeCategory("Category_Brushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [OrderCategory(CategoryIndex.Esign)]
        public GBrushes _Brushes
        {
            get
            {
                // Returns null once the object is disposed. Before that, the GBrushes wrapper is
                // created on first access and then reused.
                if (disposed)
                    return null;
                return this.brushes ??= new GBrushes(this);
            }
        }

        /// <summary>
        /// Gets or sets the tag the CheckBoxGraphicalObject .
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory((short)OrderIndex.Tag)]
        [AttributeDisplayName("DisplayName_Tag")]
        [AttributeDescription("Description_Tag")]
        [AttributeTooltip("PropertyGrid_Config_Tag")]
        public GPropEditTag Tag
        {
            get => expressionTag;
            set => expressionTag = value;
        }

        /// <summary>
        /// Gets or sets the text format of the CheckBox.
        /// </summary>
        /// <value>
        /// The text format.
        /// </value>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory((short)OrderIndex.Format)]
        [AttributeDisplayName("DisplayName_Font")]
        [AttributeDescription("Description_Font")]
        public GFont Format
        {
            get => fontFormat;
            set => fontFormat = value;
        }

        /// <summary>
        /// The text expression.
        /// </summary>
        /// <value>
        /// The text expression.
        /// </value>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory((short)OrderIndex.Expression)]
        [AttributeDisplayName("DisplayName_Expression")]
        [AttributeDescription("Description_Expression")]
        [AttributeTooltip("PropertyGrid_Config_Text")]
        public GExpr Expression
        {
            get => textExpression;
            set => textExpression = value;
        }

        /// <summary>
        /// Gets or sets the flag of the CheckBoxGraphicalObject.
        /// </summary>
        /// <value>
        /// If is "true", the checkbox can have 3 states (checked, indeterminate and unchecked). 
        /// If is "false", the checkbox can only have 2 states (checked, unchecked).
        /// </value>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory((short)OrderIndex.IsThreeState)]
        [AttributeDisplayName("DisplayName_IsThreeState")]
        [AttributeTooltip("PropertyGrid_Config_ThreeStates")]
        [AttributeDescription("Description_IsThreeState")]
        public GPropBool IsThreeState
        {
            get => isThreeState;
            set => isThreeState = value;
        }

        /// <summary>
        /// Gets or sets the esign configuration attributes for the button.
        /// </summary>
        [AttributeDescription("Description_Esign")]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        [AttributeDisplayName("DisplayName_Esign")]
        [OrderCategory((short)OrderIndex.Esign)]
        public GEsignConfig Esign
        {
            get => esignConfig;
            set => esignConfig = value;
        }

        #endregion
    }
}
