/*
 * Decides whether the button has tag writes to compute, runs those writes when the button is
 * pressed, and exposes the brush, font, layout and button-mode settings shown in the property
 * grid. hasCode and MouseDownHandler both walk setTags.TagsAndValues and act only on entries whose
 * Tag is non-empty. The brush setters wrap the field assignment in SetChanging and SetChanged
 * calls. The configuration properties are plain field wrappers that raise no notification.
 * _Brushes lazily creates one GBrushes bound to this button and stops handing it out once the
 * object is disposed.
 */
#define UseShape
#define UseCustomStyle

#region Using directives

#region < Using Directives >
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using GraphicsDLL = Graphics.Objects;
using PresentationPoint = System.Windows.Point;
#endregion

#endregion

namespace Graphics.Objects
{
  public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
  {

    #region Public methods
    /// <summary>
    /// Check if the object has anything to compute.
    /// </summary>
    public override bool hasCode()
    {
      // When setTags is null, the answer comes only from the base class.
      if (setTags != null)
      {
        // Stops at the first entry with a non-empty tag. For tags "", "", "Level", it returns true
        // on the third entry without reading further.
        foreach (var item in setTags.TagsAndValues)
        {
          if (!string.IsNullOrEmpty(item.Tag))
          {
            return true;
          }
        }
      }
      // Reached when setTags is null or every entry has an empty tag, so the base class's own
      // check decides.
      return base.hasCode();
    }

    /// <summary>
    /// Runs every configured tag write, in list order, each time the mouse button goes down on this
    /// object.
    /// </summary>
    protected override void MouseDownHandler(object sender, MouseButtonEventArgs e)
    {
      // Any exception from the base handler, a subscription or an execution is swallowed here. The
      // entries after the failing one are skipped, and nothing reaches the caller.
      try
      {
        // The inherited mouse-down handling runs before any tag entry is processed.
        base.MouseDownHandler(sender, e);
        if (setTags != null)
        {
          if (setTags.TagsAndValues != null)
          {
            foreach (var el in setTags.TagsAndValues)
            {
              // Entries with an empty tag are skipped, matching the rule hasCode uses.
              if (!string.IsNullOrEmpty(el.Tag))
              {
                // Subscription is lazy: the first press that reaches an entry subscribes its
                // logical unit to _engine with this button and the ID from GetLogicID. Later
                // presses find IsSubscribed true and go straight to Execute.
                if (!el.Logic.LogicalUnit.IsSubscribed)
                    el.Logic.LogicalUnit.Subscribe(_engine, this, GetLogicID(el.Logic.LogicalUnit), true);

                // Execute receives a one-element array holding the same logical unit it is called
                // on.
                el.Logic.LogicalUnit.Execute(new object[] { el.Logic.LogicalUnit });
              }
            }
          }
        }
      }
      catch { }
    }
    #endregion

    #region public properties
    /// <summary>
    /// Like the other brush properties, this one is hidden from the property grid by
    /// Browsable(false).
    /// </summary>
    [AttributeTooltip("PropertyGrid_Brushes_Foreground")]
    [Browsable(false)]
    [AttributeDescription("Description_ForegroundColor")]
    [AttributeDisplayName("DisplayName_Foreground")]
    public GPropBrush Foreground
    {

      get { return foregroundBrush; }

      set
      {
        // The changing call comes before the assignment and the changed call after it, so the
        // field changes between the two. The name passed here carries a "B" prefix, while
        // SetChanged gets the plain property name.
        SetChanging("BForeground");
        foregroundBrush = value;
        SetChanged("Foreground");
      }

    }

    [Browsable(false)]
    [AttributeDisplayName("DisplayName_BackgroundColor")]
    [AttributeDescription("Description_BackgroundColor")]
    [AttributeTooltip("PropertyGrid_Brushes_Background")]
    public GPropBrush Background
    {

      get { return background; }

      set
      {
        SetChanging("BBackground");
        background = value;
        SetChanged("Background");
      }

    }

    [AttributeDisplayName("DisplayName_BorderColor")]
    [AttributeTooltip("PropertyGrid_Brushes_Border")]
    [Browsable(false)]
    [AttributeDescription("Description_BorderColor")]
    public GPropBrush BorderBrush
    {

      get { return borderBrush; }

      set
      {
        SetChanging("BBorderBrush");
        borderBrush = value;
        SetChanged("BorderBrush");
      }

    }

    [AttributeDisplayName("DisplayName_MouseOverBrush")]
    [AttributeDescription("Description_MouseOverBrush")]
    [AttributeTooltip("PropertyGrid_Brushes_MouseOver")]
    [Browsable(false)]
    public GPropBrush MouseOverBrush
    {

      get { return mouseOverBrush; }

      set
      {
        SetChanging("BMouseOverBrush");
        mouseOverBrush = value;
        SetChanged("MouseOverBrush");
      }

    }

    [AttributeDisplayName("DisplayName_PressedBrush")]
    [Browsable(false)]
    [AttributeTooltip("PropertyGrid_Brushes_BackgroundPressed")]
    [AttributeDescription("Description_PressedBrush")]
    public GPropBrush PressedBrush
    {

      get { return pressedBrush; }

      set
      {
        SetChanging("BPressedBrush");
        pressedBrush = value;
        SetChanged("PressedBrush");
      }

    }

    /// <summary>
    /// The one grid-visible entry in the brush category, with its own display name, description and
    /// tooltip.
    /// </summary>
    [AttributeCategory("Category_Brushes")]
    [OrderCategory(CategoryIndex.Brushes)]
    [AttributeDisplayName("DisplayName_GBrushes")]
    [AttributeDescription("Description_GBrushes")]
    [AttributeTooltip("PropertyGrid_Brushes")]
    public GBrushes _Brushes
    {

      get
      {
        // After disposal the getter returns null and never creates a new GBrushes.
        if (!disposed)
        {
          if (!Equals(_brushes, null))
            return _brushes;
          // The first read while not disposed creates GBrushes(this) and caches it. Later reads
          // return that same instance until disposal.
          return _brushes = new GBrushes(this);
        }

        return null;
      }

    }

    [AttributeCategory("Category_Configuration")]
    [OrderCategory(3)]
    [AttributeDisplayName("DisplayName_Font")]
    [AttributeTooltip("PropertyGrid_Config_Font")]
    [AttributeDescription("Description_Font")]
    public GFont Format
    {

      get { return fontFormat; }

      // Unlike the brush setters, this assignment raises no changing or changed notification. The
      // same holds for every configuration property below.
      set { fontFormat = value; }

    }

    [AttributeCategory("Category_Configuration")]
    [OrderCategory(3)]
    [AttributeDisplayName("DisplayName_ButtonContentStyle")]
    [AttributeDescription("Description_ButtonContentStyle")]
    [AttributeTooltip("PropertyGrid_Config_ButtonStyle")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [IsChildCategorized(false)]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    public new GButtonContentStyle ButtonContentStyle
    {

      get { return buttonContentStyle; }

      set { buttonContentStyle = value; }

    }

    /// <summary>
    /// ButtonAction, ButtonToggleButton and ButtonMomentaryButton all share OrderCategory(2) and
    /// expand as child objects in the grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [AttributeCategory("Category_Configuration")]
    [OrderCategory(2)]
    [AttributeDisplayName("DisplayName_ButtonAction")]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    [AttributeDescription("Description_ButtonAction")]
    [IsChildCategorized(false)]
    [AttributeTooltip("PropertyGrid_Config_Actions")]
    public GButtonAction ButtonAction
    {

      get { return buttonAction; }

      set { buttonAction = value; }

    }

    [AttributeCategory("Category_Configuration")]
    [OrderCategory(5)]
    [AttributeDescription("Description_VerticalAlignment")]
    [AttributeDisplayName("DisplayName_VerticalAlignment")]
    public GPropCombo TextVerticalAlign
    {

      get { return textVerticalAlign; }

      set { textVerticalAlign = value; }

    }

    [AttributeCategory("Category_Configuration")]
    [OrderCategory(6)]
    [AttributeDisplayName("DisplayName_ButtonCornerRadius")]
    [AttributeDescription("Description_ButtonCornerRadius")]
    [AttributeTooltip("PropertyGrid_Config_CornerRadius")]
    public GCornerRadius CornerRadius
    {

      get { return cornerRadius; }

      set { cornerRadius = value; }

    }

    /// <summary>
    /// This is the only property in this file that also sets OrderAttribute, with the value 20, on
    /// top of its category order of 7.
    /// </summary>
    [IsChildCategorized(false)]
    [AttributeCategory("Category_Configuration")]
    [OrderCategory(7)]
    [OrderAttribute(20)]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    [AttributeDescription("Description_BorderThickness")]
    [AttributeDisplayName("DisplayName_BorderThickness")]
    [AttributeTooltip("PropertyGrid_BorderThickness")]
    public GButtonThickness BorderThickness
    {

      get { return borderThickness; }

      set { borderThickness = value; }

    }

    /// <summary>
    /// Holds a second thickness kept apart from BorderThickness, under its own category order of 8.
    /// </summary>
    [IsChildCategorized(false)]
    [AttributeCategory("Category_Configuration")]
    [OrderCategory(8)]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    [AttributeDescription("Description_PressedBorderThickness")]
    [AttributeDisplayName("DisplayName_PressedBorderThickness")]
    [AttributeTooltip("PropertyGrid_PressedBorderThickness")]
    public GButtonThickness PressedBorderThickness
    {

      get { return pressedBorderThickness; }

      set { pressedBorderThickness = value; }

    }

    [AttributeCategory("Category_Configuration")]
    [OrderCategory(2)]
    [AttributeDisplayName("DisplayName_ButtonToggleButton")]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    [AttributeDescription("Description_ButtonToggleButton")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [IsChildCategorized(false)]
    [AttributeTooltip("PropertyGrid_Config_ToggleButton")]
    public GButtonToggleButton ButtonToggleButton
    {

      get { return buttonToggleButton; }

      set { buttonToggleButton = value; }

    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
    [AttributeCategory("Category_Configuration")]
    [OrderCategory(2)]
    [AttributeDisplayName("DisplayName_ButtonMomentaryButton")]
    [AttributeDescription("Description_ButtonMomentaryButton")]
    [IsChildCategorized(false)]
    [AttributeTooltip("PropertyGrid_Config_ButtonMomentary")]
    public GButtonMomentaryButton ButtonMomentaryButton
    {

      get { return buttonMomentaryButton; }

      set { buttonMomentaryButton = value; }

    }

    #endregion

  }

}
