/*
 * Wires the checkbox's sub-properties into change notification, deep-copies the checkbox, and
 * produces the head script and CSS for its web page. SetNotificationChange subscribes or
 * unsubscribes this object's handlers on its brushes, expressions, font, tag and option objects,
 * depending on IsSubscribed and on whether the application is being validated or is running.
 * GetScreenTags is the callback handed to the tag so it can reach the parent document's screen
 * tags. HTMLHeadScript emits rotation calls on a script object named "Grp" plus the name.
 * HTMLHeadCode emits a style block whose selectors are all built from Name.Text, so renaming the
 * checkbox renames every class it styles.
 */
using System;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;

namespace Graphics.Objects
{
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        /// <summary>CSS that a template adds to the label's style in the web page.</summary>
        [Browsable(false)]
        public string TemplateHTMLModifier { get; set; } = string.Empty;

        [Browsable(false)]
        public bool NeedCheckDecimals
        {
            get { return Expression.Expr.StartsWith('@') ? true : Expression.Expr.StartsWith('#'); }
        }

        /// <summary>
        /// The base class runs first, then this override adds the checkbox's own subscriptions; the
        /// two branches keep every registration paired with its unregistration.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            // Full wiring only while validating: any sub-property added to the subscribe list must
            // also be added to the matching unsubscribe list, or its handlers stay attached after
            // IsSubscribed turns false.
            if (LogicalCompiler.ValidatingApplication)
            {
                // Each brush is told the subscription state before its change handlers are
                // attached below.
                this.foregroundBrush.SetNotificationChanges(this.IsSubscribed);

                this.backgroundBrush.SetNotificationChanges(this.IsSubscribed);

                this.selectionBorderBrush.SetNotificationChanges(this.IsSubscribed);

                if (this.IsSubscribed)
                {
                    // Each call builds a new delegate; the else branch can only remove these if
                    // the Unregister methods match by target and method, as .NET delegate equality
                    // does.
                    this.Tag.RegisterScreenTag(new GPropEditTag.ScreenTags(this.GetScreenTags));
                    this.foregroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.foregroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    // A brush's Expression is a separate object from the brush, so it gets its own
                    // changing/changed handlers plus AcceptExpression, which the brush
                    // registration above does not cover.
                    this.foregroundBrush.Expression.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.foregroundBrush.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.backgroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.backgroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.backgroundBrush.Expression.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.backgroundBrush.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.selectionBorderBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectionBorderBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.selectionBorderBrush.Expression.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectionBorderBrush.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.selectionBorderBrush.Expression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    // The text expression takes the same three handlers as the brush expressions;
                    // the font format below takes only changing/changed.
                    this.textExpression.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.textExpression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.textExpression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.fontFormat.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.fontFormat.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.Tag.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.Tag.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    // Three-state, e-signature and decimals settings only report changing/changed;
                    // none of them takes AcceptExpression.
                    this.isThreeState.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.isThreeState.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.Esign.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.Esign.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.NumberOfDecimals.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.NumberOfDecimals.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                }
                else
                {
                    // Mirror of the subscribe list above, in the same order, removing the same
                    // delegates.
                    this.Tag.UnregisterScreenTag(new GPropEditTag.ScreenTags(this.GetScreenTags));
                    this.foregroundBrush.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.foregroundBrush.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.foregroundBrush.Expression.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.foregroundBrush.Expression.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.backgroundBrush.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.backgroundBrush.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.backgroundBrush.Expression.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.backgroundBrush.Expression.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.selectionBorderBrush.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectionBorderBrush.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.selectionBorderBrush.Expression.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.selectionBorderBrush.Expression.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.selectionBorderBrush.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.textExpression.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.textExpression.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.textExpression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(this.AcceptExpression));
                    this.fontFormat.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.fontFormat.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.Tag.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.Tag.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.isThreeState.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.isThreeState.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.Esign.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.Esign.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                    this.NumberOfDecimals.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.ProcessPropertyChanging));
                    this.NumberOfDecimals.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.ProcessPropertyChanged));
                }
            }
            else if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // At runtime only the screen-tag callback is toggled; property-change handlers are
                // never attached in this branch.
                if (this.IsSubscribed)
                {
                    this.Tag.RegisterScreenTag(new GPropEditTag.ScreenTags(this.GetScreenTags));
                }
                else
                {
                    this.Tag.UnregisterScreenTag(new GPropEditTag.ScreenTags(this.GetScreenTags));
                }
            }


            // Returns true on every path, including when the application is neither validating nor
            // running.
            return true;

        }

        /// <summary>
        /// Without a parent document a new empty dictionary is returned, so callers never get null
        /// here, but anything added to that dictionary is not kept between calls.
        /// </summary>
        private DictionaryOfScreenTags GetScreenTags()
        {
            return ParentDocument != null ? ParentDocument.ScreenTags : new DictionaryOfScreenTags();
        }

        /// <summary>
        /// The base clone is taken first, then each sub-property is replaced by its own Clone so
        /// the copy does not share these objects with the original.
        /// </summary>
        public override object Clone()
        {
            GCheckBox ret = (GCheckBox)base.Clone();

            // Expression, Format, Background, Foreground and SelectionBorder are set through their
            // public properties.
            ret.Expression = this.Expression.Clone() as GExpr;
            ret.Format = this.Format.Clone() as GFont;
            ret.Tag = this.Tag.Clone() as GPropEditTag;
            ret.IsThreeState = this.IsThreeState.Clone() as GPropBool;
            ret.Esign = this.Esign.Clone() as GEsignConfig;
            ret.Background = this.Background.Clone() as GPropBrush;
            ret.Foreground = this.Foreground.Clone() as GPropBrush;
            ret.SelectionBorder = this.SelectionBorder.Clone() as GPropBrush;
            ret.NumberOfDecimals = this.NumberOfDecimals.Clone() as GNumberOfDecimals;

            return ret;
        }

        /// <summary>
        /// Fixed key identifying this object kind; it does not depend on the instance.
        /// </summary>
        public override string getIndex()
        {
            return "checkbox";
        }

        /// <summary>
        /// Chercher l'objet CheckBox de wpf généré et le renvoyer
        /// </summary>
        public System.Windows.Controls.CheckBox GetPreviewObject()
        {
            // No WPF component has been built yet, so there is nothing to look up.
            if (this.Component == null)
                return null;

            // Expects ContentControlComponent to be a Grid whose first child is the CheckBox; a
            // non-Grid throws InvalidCastException, a different first child gives null.
            return ((System.Windows.Controls.Grid)this.ContentControlComponent).Children[0] as System.Windows.Controls.CheckBox;
        }

        /// <summary>
        /// Needs ParentDocument to be set, since it is dereferenced without a null check.
        /// </summary>
        public override string HTMLHeadScript
        {
            get
            {
                string str = string.Empty; 
                string angle = string.Empty;

                //Rotation
                ILogicalUnit unit = this.GAngle.Angle.LogicalExpr;
                // A non-empty parsed angle tag means the angle is dynamic: the generated JS for
                // its function is taken, the trailing ';' dropped, and everything after the first
                // '=' kept, so "v = f(t);" becomes "f(t)"; with no '=', IndexOf gives -1 and the
                // whole text is kept.
                if (this.ParentDocument.ParseExpression(this.GAngle.Angle.Tag) != "")
                {
                    angle = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(unit.FunctionName), false).TrimEnd(';');
                    angle = angle.Substring(angle.IndexOf('=') + 1).Trim().TrimEnd(';');
                }
                else
                    angle = "0";

                // The dynamic part and the static DoubleAngle are summed in script, formatted with
                // the invariant culture so the decimal separator is a dot: a static 12.5 with no
                // tag gives "set_Angle(0 + 12.5);". A set_CenterMarker call follows only when
                // PositionCenter is true, with Left and Top converted to integers.
                str += "\n				Grp" + Name.Text + ".set_Angle(" + angle  + " + " + Convert.ToString(this.GAngle.DoubleAngle, System.Globalization.CultureInfo.InvariantCulture) + ");";

                //Set Rotation center

                if (this.CenterMarker.PositionCenter)
                    str += "\n			Grp" + Name.Text + ".set_CenterMarker(" + Convert.ToInt32(this.CenterMarker.Left.Value).ToString() + "," + Convert.ToInt32(this.CenterMarker.Top.Value).ToString() + ");";

                // Empty string never results: the set_Angle line is always present.
                return str;
            }
        }


        /// <summary>
        /// The native input is hidden (opacity 0, z-index -1) and a sibling element with class
        /// Name_indicator is drawn in its place; states are styled via the input ~ indicator
        /// sibling selector, so the indicator must come after the input.
        /// </summary>
        public override String HTMLHeadCode
        {
            get
            {
                // Tabs and newlines only indent the emitted page; they do not change the styling.
                string CSS = "\n		<style>\n";

                CSS += "			." + Name.Text + " {\n" +
                        "				display: block;\n" +
                        "				position: relative;\n" +
                        "				padding-left: 30px;\n" +
                        "				margin-bottom: 5px;\n" +
                        "				cursor: pointer;\n" +
                        "				font-size: 16px;\n" +
                        "			}\n";
                CSS += "				." + Name.Text + " input {\n" +
                        "					position: absolute;\n" +
                        "					z-index: -1;\n" +
                        "					opacity: 0;\n" +
                        "				}\n ";

               
                // The box background comes from the SelectionBorder brush rendered for a 12x12
                // area; ParentDocument?. passes a null path when there is no parent document.
                CSS += "			." + Name.Text + "_indicator {\n" +
                    "				position: absolute;\n" +
                    "				top: 2px;\n" +
                    "				left: 0;\n" +
                    "				height: 11px;\n" +
                    "				width: 11px;\n" +
                    "				" +this.SelectionBorder.GetHTML("background", 12, 12, ParentDocument?.WebRelativePath) + ";\n" +
                    "				border: 1px solid #000000;\n" +
                    "				border-radius: 3px;\n" +
                    "				margin-top: 3px;\n" +
                    "				margin-bottom: 3px;\n" +
                    "				margin-left: 4px;\n" +
                    "				margin-right: 3px;\n" +
                    "				top: 0px;\n" +
                    "			}\n";
                // Hovering an unchecked box swaps to a white background and a blue border.
                CSS += "			." + Name.Text + ":hover input ~ ." + Name.Text + "_indicator{\n" +
                    "				 background: #ffffff;\n" +
                    "				border: 1px solid #337aff;\n" +
                    "				border-radius: 3px;\n" +
                    "			}\n";
                // Checked state reapplies the same SelectionBorder background, so checking alone
                // does not change the box fill.
                CSS += "			." + Name.Text + " input:checked ~ ." + Name.Text + "_indicator {\n" +
                    "				" + this.SelectionBorder.GetHTML("background", 12, 12, ParentDocument?.WebRelativePath) + ";\n" +
                    "			}\n";

                // Two background declarations in one rule: the later white one wins, so a hovered
                // enabled checked box shows white. Disabled boxes turn grey and ignore pointer
                // events.
                CSS += "			." + Name.Text + ":hover input:not([disabled]):checked ~ ." + Name.Text + "_indicator{\n" +
                    "				background: #0e6647d;\n" +
                    "				background: #ffffff;\n" +
                    "			}\n " +
                    
                     "			." + Name.Text + " input:disabled ~ ." + Name.Text + "_indicator {\n" +
                    "				background: #e6e6e6;\n" +
                    "				opacity: 1;\n" +
                    "				pointer-events: none;\n" +
                    "			}\n ";
                // The tick is an empty ::after pseudo-element, hidden until the checked rule below
                // sets display to block.
                CSS += "			." + Name.Text + "_indicator:after {\n" +
                    "				box-sizing: unset;\n" +
                    "				content: '';\n" +
                    "				position: absolute;\n" +
                    "				display: none;\n" +
                    "			}\n ";
                // Only display is switched here; the tick's shape comes from the next rule.
                CSS += "			." + Name.Text + " input:checked ~ ." + Name.Text + "_indicator:after {\n" +
                    "				display: block;\n" +
                    "			}\n ";
                // The tick is drawn only under an ancestor with class Name-checkbox: a 3x6 box
                // showing just its right and bottom borders, rotated 45 degrees into a check mark.
                CSS += "			." + Name.Text + "-checkbox ." + Name.Text + "_indicator:after {\n" +
                    "				left: 3px;\n" +
                    "				top: 0px;\n" +
                    "				width: 3px;\n" +
                    "				height: 6px;\n" +
                    "				border: solid #000000;\n" +
                    "				border-width: 0 2px 2px 0;\n" +
                    "				transform: rotate(45deg);\n" +
                    "			}\n ";
                // A disabled tick keeps its shape but is drawn in grey.
                CSS += "			." + Name.Text + "-checkbox input:disabled ~ ." + Name.Text + "_indicator:after {\n" +
                    "				border-color: #7b7b7b;\n" +
                    "			}\n";
                // The indeterminate mark is a 7x7 black square on a sibling with class Name +
                // "indicatorIndeterminate", with no underscore, unlike the other indicator
                // classes.
                CSS += "			." + Name.Text + "-checkbox input:indeterminate ~ ." + Name.Text + "indicatorIndeterminate {\n" +
                    "				position: absolute;\n" +
                    "				top: 6px;\n" +
                    "				left: 7px;\n" +
                    "				width: 7px;\n" +
                    "				height: 7px;\n" +
                    "				background:#000000;\n" +
                    "				border-radius:1px;\n" +
                    "			}\n";

                // Closes the style block; the result is meant to be placed in the page head.
                CSS += "		</style>\n	";

                return CSS;
            }
        }
    }
}
