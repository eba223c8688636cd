/*
 * A configurable text-entry object whose settings (font, expression, brushes, alignment, decimals,
 * limits, e-signature) are stored as data members and turned into a WPF visual on demand. The
 * constructor applies defaults. CreateComponent builds a Grid holding a Label and an editor
 * control, wires the editor's input handlers and applies the brushes. LoadContainer and
 * CleanContainer attach this object to, and detach it from, the expressions and value limits as
 * their container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using ConfigSuite;
using Graphics.Objects.Properties;
using XamlAnimatedGif;
using Kernel;
using System.Windows.Interop;

namespace Graphics.Objects
{
	[AttributeDisplayName(displayName: "DisplayName_GTextBox")]
	[DataContract(Name = "GTextBox", Namespace = "Graphics.Objects")]
	public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, Kernel.Tag.IEventHandler, IScriptSetText
	{
		#region ActiveX Objects

		/// <summary>
		/// The Name values are the keys used in stored data, so renaming a field is harmless but
		/// changing a Name stops existing data from loading into it.
		/// </summary>
		[DataMember(Name = "Format")]
		private GFont font = new GFont();

		[DataMember(Name = "Expression")]
		private GExpr expression = new GExpr();

		[DataMember(Name = "Password")]
		private GPropBool passwordFlag = new GPropBool();

		[DataMember(Name = "CornerRadius")]
		private GCornerRadius cornerRadius = new GCornerRadius();

		/// <summary>
		/// With IsRequired false, stored data that lacks this key still deserializes.
		/// </summary>
		[DataMember(Name = "Foreground", IsRequired = false)]
		private GPropBrush foregroundBrush = new GPropBrush
		{
			SelectedBrush = Brushes.Black
		};

		[DataMember(Name = "Background", IsRequired = false)]
		private GPropBrush backgroundBrush = new GPropBrush();

		[DataMember(Name = "BorderBrush", IsRequired = false)]
		private GPropBrush borderBrush = new GPropBrush();

		[DataMember(Name = "selectAllText", IsRequired = false)]
		private GPropBool selectAllText = new GPropBool();

		[DataMember(Name = "TextAlign", IsRequired = false)]
		private GPropCombo textAlign = new GPropCombo();

		[DataMember(Name = "TextVertcialAlign", IsRequired = false)]
		private GPropCombo textVerticalAlign = new GPropCombo();

		[DataMember(Name = "TextWrapping")]
		private GPropCombo textWrapping = new GPropCombo();

		[DataMember(Name = "NumberOfDecimals")]
		private GNumberOfDecimals decimalsSetting = new GNumberOfDecimals
		{
			UseDefault = true
		};

		[DataMember(Name = "Esign")]
		private GEsignConfig esignConfig = new GEsignConfig();

		[DataMember(Name = "ValueLimits")]
		private GValueLimits valueLimits = new GValueLimits();

		[DataMember(Name = "LimitStatus")]
		private GPropBool limitStatus = new GPropBool();

		/// <summary>
		/// Holds a PasswordBox or a TextBox once CreateComponent runs and is null before that. So
		/// when the constructor calls SetDefaults, the two alignment casts there do nothing.
		/// </summary>
		private FrameworkElement editor;

		private Grid layoutGrid;

		private Label label;

		private bool isReady;

		private object tag;

		private GBrushes brushes;
		#endregion

		public GTextBox()
		{
			SetDefaults();
		}

		public void SetDefaults()
		{
			InitTextAlignOptions();
			InitVerticalAlignOptions();
			// Selects the second entry that InitVerticalAlignOptions supplies.
			textVerticalAlign.SelectedIndex = 1;
			TextBox textBoxObject = editor as TextBox;
			if (textBoxObject != null)
			{
				textBoxObject.VerticalContentAlignment = VerticalAlignment.Center;
			}
			PasswordBox passwordBoxObject = editor as PasswordBox;
			if (passwordBoxObject != null)
			{
				passwordBoxObject.VerticalContentAlignment = VerticalAlignment.Center;
			}
			
			foregroundBrush.SelectedBrush = Brushes.Black;
			foregroundBrush.ShowImage = Visibility.Collapsed;
			backgroundBrush.SelectedBrush = Brushes.White;
			borderBrush.SelectedBrush = Brushes.Gray;
			selectAllText.Value = true;
			cornerRadius.CornerRadius = 0.0;
			esignConfig.HasEsign = false;
			// The expression drives the Text property and accepts string constants and tag
			// identifiers but not numeric constants.
			expression.AcceptStringConstants = true;
			expression.AcceptNumericConstants = false;
			expression.PropertyName = "Text";
			expression.AcceptDoubleTagIdentifier = true;
			PopulateTextWrappingOptions();
		}

		#region IComponent interface

		protected override FrameworkElement CreateComponent()
		{
			if (disposed)
			{
				return null;
			}
			// Later calls return the cached grid. The editor type is fixed by the password flag at
			// the first build: turning the flag on afterwards still returns the existing TextBox.
			if (layoutGrid != null)
			{
				return layoutGrid;
			}
			layoutGrid = new Grid();
			label = new Label();
			if (passwordFlag.Value)
			{
				editor = new PasswordBox();
				font.Load(editor as PasswordBox);
				((PasswordBox)editor).VerticalContentAlignment = VerticalAlignment.Center;
			}
			else
			{
				editor = new TextBox();
				(editor as TextBox).FontFamily = font.GetFontFamily();
				font.Load(editor as TextBox);
				((TextBox)editor).VerticalContentAlignment = VerticalAlignment.Center;
			}
			editor.PreviewMouseLeftButtonDown += OnEditorPreviewMouseLeftButtonDown;
			editor.GotKeyboardFocus += OnEditorGotKeyboardFocus;
			editor.PreviewKeyDown += PreviewKeyDown;
			// A collapsed, empty menu replaces the control's built-in context menu, so
			// right-clicking shows nothing.
			editor.ContextMenu = new ContextMenu
			{
				Visibility = Visibility.Collapsed
			};
			UpdateTextBoxStyle();
			UpdateTextAlignment();
			// The label goes in before the editor, so the editor draws on top of it in the shared
			// grid cell.
			layoutGrid.Children.Add(label);
			layoutGrid.Children.Add(editor);
			if (Foreground != null)
			{
				((Control)editor).Foreground = Foreground.SelectedBrush;
			}
			if (Background != null)
			{
				((Control)editor).Background = Background.SelectedBrush;
				Background.CreateGifBackground(editor);
			}
			if (BorderBrush != null)
			{
				((Control)editor).BorderBrush = BorderBrush.SelectedBrush;
			}
			// Outside runtime, and while not subscribed, the editor is disabled so it cannot take
			// input.
			if (!IsSubscribed && !RuntimeConfiguration.Program.IsRuntime)
			{
				editor.IsEnabled = false;
			}
			return layoutGrid;
		}

		public override void LoadContainer()
		{
			// On the thread named "SaveHTMLThread" nothing is attached, so the expressions keep
			// whatever container they already had.
			if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
			{
				return;
			}
			base.LoadContainer();
			// CleanContainer clears these same five references. Calling it without a matching
			// LoadContainer only resets them to null.
			foregroundBrush.Expression.Container = this;
			backgroundBrush.Expression.Container = this;
			borderBrush.Expression.Container = this;
			expression.Container = this;
			valueLimits.Container = this;
		}

		public override void CleanContainer()
		{
			base.CleanContainer();
			foregroundBrush.Expression.Container = null;
			backgroundBrush.Expression.Container = null;
			borderBrush.Expression.Container = null;
			expression.Container = null;
			valueLimits.Container = null;
		}
		#endregion

		/// <summary>
		/// A single static reference shared by every GTextBox instance.
		/// </summary>
		internal static GTextBox SharedInstance;
	}
}
