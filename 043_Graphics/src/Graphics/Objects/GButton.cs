/*
 * Builds and configures a WPF button for a screen object whose settings are saved through
 * DataContract serialization. The constructor sets the default options, border thicknesses,
 * brushes and caption. CreateComponent builds the visual once and returns the cached grid on later
 * calls: it picks a ToggleButton or a plain Button, applies the brushes, builds a style through
 * BuildButtonStyle, loads the font and, at runtime only, attaches the mouse and layout handlers.
 * BuildButtonStyle layers the configured corner radius and the normal, pressed and checked border
 * thicknesses over the shared "ButtonStyle" object style.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using XamlAnimatedGif;

namespace Graphics.Objects {
	[DataContract(Name = $"GButton", Namespace = $"Graphics.Objects")]
	[AttributeDisplayName($"DisplayName_GButton")]
	public partial class GButton:
		AbstractGObjectWithActionRotatable,
		Properties.INumberOfDecimals,
		IEventHandler,
		IExpandProperty,
		Properties.IScriptSetText {
		/// <summary>
		/// Each Name string, not the field name, is the key written to saved data, so these strings
		/// must stay exactly as written for existing saved screens to load.
		/// </summary>
		[DataMember(Name = $"SrcFile")] GBrowser srcFile = new();
		[DataMember(Name = $"ContentStyle")] GPropCombo contentStyle = new();
		[DataMember(Name = $"ToggleButton", IsRequired = false)] GPropBool toggleButton = new();
		[DataMember(Name = $"Tag", IsRequired = false)] GPropEditTag tag = new();
		[DataMember(Name = $"Format")] GFont fontFormat = new();
		[DataMember(Name = $"Expression")] GExpr expression = new();
		[DataMember(Name = $"ButtonContentStyle")] GButtonContentStyle buttonContentStyle = new();
		[DataMember(Name = $"ButtonAction")] GButtonAction buttonAction = new();
		[DataMember(Name = $"ButtonToggleButton")] GButtonToggleButton buttonToggleButton = new();
		[DataMember(Name = $"ButtonMomentaryButton")] GButtonMomentaryButton buttonMomentaryButton = new();
		/// <summary>
		/// The isPressed argument separates the normal border from the pressed one; the constructor
		/// replaces both instances with configured defaults.
		/// </summary>
		[DataMember(Name = $"BorderThickness")] GButtonThickness borderThickness = new(isPressed: false);
		[DataMember(Name = $"PressedBorderThickness")] GButtonThickness pressedBorderThickness = new(isPressed: true);
		[DataMember(Name = $"CornerRadius")] GCornerRadius cornerRadius = new();
		[DataMember(Name = $"Background", IsRequired = false)] GPropBrush background = new();
		[DataMember(Name = $"Foreground", IsRequired = false)] GPropBrush foregroundBrush = new();
		[DataMember(Name = $"BorderBrush", IsRequired = false)] GPropBrush borderBrush = new();
		[DataMember(Name = $"MouseOverBrush", IsRequired = false)] GPropBrush mouseOverBrush = new();
		[DataMember(Name = $"PressedBrush", IsRequired = false)] GPropBrush pressedBrush = new();
		[DataMember(Name = $"TextWrapping")] GPropCombo textWrapping = new();
		[DataMember(Name = $"NumberOfDecimals")] GNumberOfDecimals numberOfDecimals = new() { UseDefault = true };
		[DataMember(Name = $"SetTags")] GSetTags setTags = new();
		[DataMember(Name = $"Esign")] GEsignConfig esignConfig = new();
		[DataMember(Name = $"ButtonType")] GPropCombo buttonType = new();
		[DataMember(Name = $"TextVertcialAlign", IsRequired = false)] GPropCombo textVerticalAlign = new();

		/// <summary>
		/// Holds the built visual; once set, CreateComponent returns it without rebuilding
		/// anything.
		/// </summary>
		UniformGrid layoutGrid;
		/// <summary>
		/// Either a ToggleButton or a Button; an element created earlier is reused whatever its
		/// type.
		/// </summary>
		FrameworkElement buttonElement;
		bool downHandled;
		bool isPressed;
		Timer refreshTimer;
		GBrushes brushes = null;
		[Browsable(false)]
		public override string NamePrefix {
			get {
				return StringTable.GButton_NamePrefix;
			}
		}
		protected override FrameworkElement CreateComponent() {
			// A disposed object yields no visual, so callers must handle null.
			if (this.disposed)
				return null;

			if (this.layoutGrid is not null) {
				return this.layoutGrid;
			}

			var converter = new BrushConverter();

			// Toggle mode with ClickMode.Press makes the button react on mouse down instead of on
			// release.
			if (this.ButtonToggleButton.ToggleButton.Value) {
				if (this.buttonElement is null) {
					this.buttonElement = new ToggleButton();
				}
				((ToggleButton)this.buttonElement).ClickMode = ClickMode.Press;
			}

			// Reached when toggle mode is off, or to fill the element if it is still unset.
			if (this.buttonElement is null) {
				this.buttonElement = new System.Windows.Controls.Button();
			}
			// Both possible element types derive from Control and ButtonBase, so these casts hold
			// for either choice.
			if ((this.BorderBrush is not null)) {
				((Control)this.buttonElement).BorderBrush = this.BorderBrush.SelectedBrush;
			}
			if ((this.Background is not null)) {
				((Control)this.buttonElement).Background = this.Background.SelectedBrush;
				this.Background.CreateGifBackground((System.Windows.Controls.Primitives.ButtonBase)this.buttonElement);
			}
			if ((this.Foreground is not null)) {
				((Control)this.buttonElement).Foreground = this.Foreground.SelectedBrush;
			}

			// Top2 supplies the top edge. Every argument here has a value, so BuildButtonStyle
			// skips its branches that read fallbacks from the existing style.
			this.buttonElement.Style = this.BuildButtonStyle(
				borderThickness: new Thickness(this.borderThickness._Left, this.borderThickness.Top2, this.borderThickness._Right, this.borderThickness._Bottom)
				, borderPressedThickness: new Thickness(this.pressedBorderThickness._Left, this.pressedBorderThickness.Top2, this.pressedBorderThickness._Right, this.pressedBorderThickness._Bottom)
				, cornerRadiui: new CornerRadius(this.cornerRadius.CornerRadius)
				, borderBrush: this.borderBrush.SelectedBrush
				);

			// IMPLEMENTAZIONE FORMATTAZIONE TESTO FONT ->
			//Fonts
			this.fontFormat.Load((this.buttonElement as System.Windows.Controls.Primitives.ButtonBase));
			(this.buttonElement as System.Windows.Controls.Primitives.ButtonBase).FontFamily = fontFormat.GetFontFamily();

			// The toggle tag editor is enabled only while toggle mode is on.
			this.ButtonToggleButton.Tag.IsEnabled = this.ButtonToggleButton.ToggleButton.Value;
			// Keeps the tag picker aimed at whatever the action currently targets.
			this.ButtonAction.ScreenTagsPicker.Target = this.ButtonAction.ActionTarget.SelectedValue;

			// Mouse handlers are attached only at runtime, so the button does not react to clicks
			// while the screen is being edited.
			if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
				this.buttonElement.PreviewMouseDown += this.OnMousePressed;

				this.buttonElement.PreviewMouseUp += this.RefreshVisualState;
				this.buttonElement.MouseLeave += this.OnMouseLeave;
				this.buttonElement.MouseEnter += this.OnMouseOverChanged;
			}

			this.layoutGrid = new UniformGrid();
			// White with alpha 1 of 255 is practically invisible but non-null, so the grid still
			// receives mouse input over its whole area.
			this.layoutGrid.Background = (Brush)converter.ConvertFromString("#01FFFFFF");

			// LayoutUpdated fires on every layout pass, so OnLoaded may run many times, and only
			// for subscribed objects at runtime.
			if (base.IsSubscribed) {
				if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime) {
					this.layoutGrid.LayoutUpdated += this.OnLoaded;
				}
			}
			
			//Prende le proprietà in modo dinamico
			this.layoutGrid.SizeChanged += this.OnSizeChanged;

			// The button is the grid's only child, so the UniformGrid gives it the full area.
			this.layoutGrid.Children.Add(this.buttonElement);
			return this.layoutGrid;
		}
		/// <summary>
		/// Any argument without a value is filled from the setters or IsPressed trigger of the
		/// current style's BasedOn, which must then be non-null.
		/// </summary>
		System.Windows.Style BuildButtonStyle(Nullable<Thickness> borderThickness, Nullable<Thickness> borderPressedThickness, Nullable<CornerRadius> cornerRadiui, Brush borderBrush) {
			var style = this.buttonElement.Style;

			if (!borderThickness.HasValue || !cornerRadiui.HasValue) {
				foreach (Setter item in style.BasedOn.Setters) {
					// The first matching setter fills the value; later matches for the same
					// property are ignored because HasValue is then true.
					if (item.Property.Name == "BorderThickness" && !borderThickness.HasValue) {
						borderThickness = (Thickness)item.Value;
					} else if (item.Property.Name == "CornerRadius" && !cornerRadiui.HasValue) {
						cornerRadiui = (CornerRadius)item.Value;
					}
				}
			}

			if (!borderPressedThickness.HasValue) {
				foreach (Trigger trigger in style.BasedOn.Triggers) {
					if (trigger.Property.Name == "IsPressed" && !borderPressedThickness.HasValue) {
						foreach (Setter setter in trigger.Setters) {
							if (setter.Property.Name == "BorderThickness") {
								borderPressedThickness = (Thickness)setter.Value;
							}
						}
					}
				}
			}

			// Two-level chain: newstyle is based on the shared "ButtonStyle", and the returned
			// style is based on newstyle. The setters and triggers below go into newstyle through
			// style.BasedOn.
			var newstyle = new Style(typeof(ButtonBase), this.GetObjectStyle("ButtonStyle"));
			style = new Style(typeof(ButtonBase), newstyle);
			var setterRaius = new Setter(Border.CornerRadiusProperty, cornerRadiui);
			var setterThickness = new Setter(Border.BorderThicknessProperty, borderThickness);

			// This single setter is shared by the IsPressed trigger and, in toggle mode, the
			// IsChecked trigger, so both states show the same border.
			var setterPressedThickness = new Setter(Border.BorderThicknessProperty, borderPressedThickness);
			var triggerPressed = new Trigger();
			triggerPressed.Value = true;
			triggerPressed.Property = ButtonBase.IsPressedProperty;
			triggerPressed.Setters.Add(setterPressedThickness);

			// These additions must happen before the style is applied and sealed; a sealed style
			// rejects changes.
			style.BasedOn.Setters.Add(setterRaius);
			style.BasedOn.Setters.Add(setterThickness);
			style.BasedOn.Triggers.Add(triggerPressed);
		
			// In toggle mode a checked button keeps the pressed border after release, so the on
			// state remains visible.
			if (this.ButtonToggleButton.ToggleButton.Value) {
				var triggerOn = new Trigger();
				triggerOn.Value = true;
				triggerOn.Property = ToggleButton.IsCheckedProperty;
				triggerOn.Setters.Add(setterPressedThickness);
				style.BasedOn.Triggers.Add(triggerOn);
			}
	
			return style;
		}
		public GButton() : base() {
			// Index 1 selects "Standard" as the default button type.
			List<string> options_list1 = new List<string> { "Momentary", "Standard", "Toggle" };
			this.buttonType.Options = options_list1;
			this.buttonType.SelectedIndex = 1;
			// Replaces the field-initializer instance with a fresh one.
			this.setTags = new();
			this.esignConfig.HasEsign = false;
			this.PopulateTextWrappingOptions();

			// The default border is 1 on the top and left and 2 on the right and bottom, giving a
			// raised look. Each tag expression repeats its number as text.
			this.borderThickness = new Properties.GButtonThickness(isPressed: false);
			this.borderThickness.Top2 = 1;
			this.borderThickness._Bottom = 2;
			this.borderThickness._Left = 1;
			this.borderThickness._Right = 2;
			this.borderThickness._TopTag.Expression = "1";
			this.borderThickness._BottomTag.Expression = "2";
			this.borderThickness._LeftTag.Expression = "1";
			this.borderThickness._RightTag.Expression = "2";
			// When pressed, all four sides drop to 1.
			this.pressedBorderThickness = new Properties.GButtonThickness(isPressed: true);
			this.pressedBorderThickness.Top2 = 1;
			this.pressedBorderThickness._Bottom = 1;
			this.pressedBorderThickness._Left = 1;
			this.pressedBorderThickness._Right = 1;
			this.pressedBorderThickness._TopTag.Expression = "1";
			this.pressedBorderThickness._BottomTag.Expression = "1";
			this.pressedBorderThickness._LeftTag.Expression = "1";
			this.pressedBorderThickness._RightTag.Expression = "1";
			this.cornerRadius.CornerRadius = 0;

			this.background.SelectedBrush = System.Windows.Media.Brushes.White;
			this.foregroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
			// The foreground brush offers no image option.
			this.foregroundBrush.ShowImage = System.Windows.Visibility.Collapsed;
			this.borderBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
			this.mouseOverBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
			this.pressedBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
			this.PopulateTextAlignOptions();
			this.textVerticalAlign.SelectedIndex = 1;
			// The default caption is "Button"; the expression accepts double tag identifiers and
			// supports languages.
			this.expression.Expression = "Button";
			this.expression.AcceptDoubleTagIdentifier = true;
			this.expression.HasLanguage = true;

			// With text-only content, no source file is used, so the file picker is disabled.
			if (this.buttonContentStyle.ContentStyle.SelectedValue == StringTable.ContentStyleOnlyText) {
				this.buttonContentStyle.SrcFile.SrcEnabled = false;
			}
		}
	}
}
