/*
 * Shows expression-driven text as a label, drawn as a read-only TextBox inside a Grid and saved
 * through DataContract serialization. The constructor sets the defaults: black foreground,
 * transparent background, and expressions that accept strings but not numbers. CreateComponent
 * builds the Grid and TextBox once and applies the font and brushes on every call.
 * LoadComponentData reapplies the brushes to the runtime or designer component, refreshes the text
 * and uses up a one-time open value. LoadContainer and CleanContainer attach this object to its
 * expressions, and to the expressions of its brushes, and detach it again.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
  [DataContract(Name = "GLabel", Namespace="Graphics.Objects")]
  [AttributeDisplayName("DisplayName_GLabel")]
  public partial class GLabel : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, Graphics.Objects.Properties.IScriptSetText
  {
    /// <summary>
    /// Created lazily by CreateComponent; its first child must stay the TextBox, because the
    /// Children[0] casts in this class depend on it.
    /// </summary>
    private Grid LabelGrid;
    /// <summary>
    /// Replaced by a new TextBox the first time CreateComponent builds the grid.
    /// </summary>
    private TextBox textBox;
    private GBrushes BrushPalette;

    [DataMember(Name = "Format")]
    private Graphics.Objects.Properties.GFont format = new Graphics.Objects.Properties.GFont(true);

    [DataMember(Name = "Expression")]
    private GExpr expression = new GExpr();

    [DataMember(Name="Url")]
    private GExpr url = new GExpr();

    [DataMember(Name = "isWrap")]
    private GPropBool WrapEnabled = new GPropBool() { Value = true };

    /// <summary>
    /// The selected index picks the wrapping in UpdateLabelStyle: 0 gives Wrap, 1 gives
    /// WrapWithOverflow, and any other value gives NoWrap.
    /// </summary>
    [DataMember(Name = "TextWrapping")]
    private GPropCombo textWrapping = new GPropCombo();

    [DataMember(Name = "TextAlign", IsRequired = false)]
    private Graphics.Objects.Properties.GPropCombo textAlign = new GPropCombo();

    /// <summary>
    /// Stored data is matched by this Name, so renaming it would stop saved values from loading.
    /// </summary>
    [DataMember(Name = "TextVertcialAlign", IsRequired = false)]
    private Graphics.Objects.Properties.GPropCombo textVerticalAlign = new GPropCombo();

    [DataMember(Name = "CornerRadius")]
    private GCornerRadius cornerRadius = new GCornerRadius();

    [DataMember(Name = "Foreground", IsRequired = false)]
    private Graphics.Objects.Properties.GPropBrush foreground = new Graphics.Objects.Properties.GPropBrush();

    [DataMember(Name = "Background", IsRequired = false)]
    private Graphics.Objects.Properties.GPropBrush background = new Graphics.Objects.Properties.GPropBrush();

    [DataMember(Name = "NumberOfDecimals")]
    private GNumberOfDecimals numberOfDecimals = new GNumberOfDecimals() { UseDefault = true };

    /// <summary>
    /// Constructor
    /// </summary>
    public GLabel()
    {
      if (textBox == null)
        textBox = new TextBox();
      LoadAlignOptions();
      textVerticalAlign.SelectedIndex = 0;
      textBox.VerticalContentAlignment = VerticalAlignment.Center;

      cornerRadius.CornerRadius = 0;

      foreground.SelectedBrush = Brushes.Black;
      foreground.ShowImage = System.Windows.Visibility.Collapsed;
      background.SelectedBrush = Brushes.Transparent;

      // Text expressions accept string constants but reject numeric ones, and they carry a
      // language.
      expression.AcceptStringConstants = true;
      expression.AcceptNumericConstants = false;
      expression.PropertyName = "Text";
      expression.HasLanguage = true;

      url.AcceptStringConstants = true;
      url.AcceptNumericConstants = false;
      url.PropertyName = "Url";

      BuildTextWrappingOptions();
    }

    /// <summary>
    /// Creates a component
    /// </summary>
    /// <returns></returns>
    protected override FrameworkElement CreateComponent()
    {
      // A disposed label builds nothing and returns null.
      if (disposed)
        return null;

      if (LabelGrid == null)
      {
        LabelGrid = new Grid();

        textBox = new TextBox();
        textBox.IsReadOnly = true;
        textBox.Tag = "GLabel";
        UpdateLabelStyle();

        LabelGrid.Children.Add(textBox);
      }

      // The font is reapplied on every call, not only when the grid is first built.
      format.IsTextBlock = true;
      textBox.FontFamily = format.GetFontFamily();
      format.Load(textBox);

      var labelText = (TextBox)LabelGrid.Children[0];
      // The foreground brush is applied only when there is expression text, so an empty label
      // keeps the style's foreground.
      if (Foreground != null && !String.IsNullOrEmpty(Expression.Expression))
        labelText.Foreground = Foreground.SelectedBrush;

      if (Background != null)
      {
        labelText.Background = Background.SelectedBrush;
        Background.CreateGifBackground(labelText);
      }
      return LabelGrid;
    }

    public override void LoadContainer()
    {
      // Threads named SaveHTMLThread skip container setup entirely.
      if (Thread.CurrentThread.Name == "SaveHTMLThread")
        return;
      base.LoadContainer();
      foreground.Expression.Container = this;
      background.Expression.Container = this;
      expression.Container = this;
      url.Container = this;
    }

    public override void CleanContainer()
    {
      base.CleanContainer();

      // Reverses LoadContainer so the expressions no longer refer back to this label.
      url.Container = null;
      background.Expression.Container = null;
      foreground.Expression.Container = null;
      expression.Container = null;
    }

    /// <summary>
    /// Load Properties
    /// </summary>
    protected override void LoadComponentData()
    {
      if (!CheckViability())
        return;

      // Set before the base load so reserved words are accepted during it.
      Expression.AcceptReservedWords = true;
      base.LoadComponentData();

      // Subscribed labels update Component, while labels outside runtime update
      // ContentControlComponent; a brush whose DynamicChanged is set keeps its dynamic value
      // instead of being overwritten.
      if (IsSubscribed)
      {
        var componentText = (TextBox)((Grid)Component).Children[0];
        if (!foreground.DynamicChanged)
          componentText.Foreground = foreground.SelectedBrush;
        if (!background.DynamicChanged)
        {
          componentText.Background = background.SelectedBrush;
          background.CreateGifBackground(componentText);
        }
      }
      else if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && ContentControlComponent != null)
      {
        var contentText = (TextBox)((Grid)ContentControlComponent).Children[0];
        if (!foreground.DynamicChanged && !String.IsNullOrEmpty(Expression.Expression))
          contentText.Foreground = foreground.SelectedBrush;
        if (!background.DynamicChanged)
        {
          contentText.Background = background.SelectedBrush;
          background.CreateGifBackground(contentText);
        }
      }

      UpdateText();
      if (IsSubscribed)
      {
        // OnOpenValue is copied into the expression after UpdateText and then cleared, so it takes
        // effect only once.
        if (Expression.OnOpenValue != null)
        {
          Expression.Expression = Expression.OnOpenValue;
          Expression.OnOpenValue = null;
        }
      }

      Background.UpdateImageSource();
      Foreground.UpdateImageSource();

      if (textBox == null)
        return;
      textBox.IsReadOnly = true;
    }

    public void UpdateLabelStyle()
    {
      if (textBox == null) return;

      // A new Style is built on every call, based on CustomLabelStyle, so each call starts from
      // fresh setters.
      var style = new Style(typeof(TextBox), GetObjectStyle("CustomLabelStyle"));

      // A null TextDecorations value is converted as an empty string.
      style.Setters.Add(new Setter(TextBox.TextDecorationsProperty, TextDecorationCollectionConverter.ConvertFromString(format.TextDecorations ?? "")));
      style.Setters.Add(new Setter(TextBox.TextWrappingProperty, textWrapping.SelectedIndex == 0 ? System.Windows.TextWrapping.Wrap : textWrapping.SelectedIndex == 1 ? System.Windows.TextWrapping.WrapWithOverflow : System.Windows.TextWrapping.NoWrap));
      var radius = (cornerRadius != null ? cornerRadius.CornerRadius : 0);

      double _radius = radius;
      style.Setters.Add(new Setter(Border.CornerRadiusProperty, new System.Windows.CornerRadius(_radius)));
      textBox.Style = style;

      // Example: a radius of 10, a height of 40 and a font size of 10 give a top padding of 10 − 8
      // = 2. A radius of 30 exceeds half the height (20), so the padding is 20 − 8 = 12. A radius
      // of 0, or one exactly half the height, leaves the padding unchanged.
      if (_radius > 0 && _radius < (Size._Height / 2))
      {
        textBox.Padding = new Thickness(0, _radius - format.Size * 0.8, 0, 0);
      }
      else if (_radius > (Size._Height / 2))
      {
        textBox.Padding = new Thickness(0, Size._Height / 2 - format.Size * 0.8, 0, 0);
      }
    }

    private void OnTextChanged(object sender, TextChangedEventArgs e)
    {
      // Copies the typed text back into the text expression.
      expression.Expression = textBox.Text;
    }

    /// <summary>
    /// Gets the dafeult object size
    /// </summary>
    /// <returns></returns>
    public override System.Windows.Size getDefaultSize()
    {
      // Default size is 80 wide by 25 high.
      return new System.Windows.Size(80, 25);
    }

    public override void GetLogics(IList<ILogicalUnit> units)
    {
      base.GetLogics(units);
      // The font's logical units are added after those from the base class.
      this.format.GetLogics(units);
    }
  }
}
