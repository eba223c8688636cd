/*
 * Applies edits made in the menu's child property editors to the WPF menu control m_oMenu and
 * reports them to the owning object. HandleChildPropertyChanged dispatches on which editor raised
 * the event. It copies the new value onto m_oMenu, rebuilds the items from the menu tree where
 * layout or font affects them, calls PaintHeader, and then calls SetChanged with a name for that
 * editor. ProcessPropertyChanging does a matching dispatch before a change and calls SetChanging.
 * Both methods pass unmatched senders to the base class.
 */
using ConfigSuite.Internationalization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects.Properties;
namespace Graphics.Objects
{
	public partial class GMenu : AbstractObjectWithItems, System.ICloneable
	{
		/// <summary>
		/// Events raised while _component is null are dropped without any processing.
		/// </summary>
		private void HandleChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_component == null)
			{
				return;
			}
			// These two property names are ignored for every sender, including senders the base
			// handler would otherwise process.
			if (e.PropertyName == "IsCommonPropertyEqual" || e.PropertyName == "AllowColumnConfig")
			{
				return;
			}
			if (sender == menuConfig)
			{
				// Changes to selection, group box visibility or key enabling in the menu editor
				// skip the rebuild; any other property of menuConfig rebuilds the items and marks
				// MenuConfig changed.
				if (!(e.PropertyName == "SelectedItem") && e.PropertyName != "GroupBoxVisibility" && e.PropertyName != "EnableKey")
				{
					FromGTree(menuConfig.TreeViewItems);
					PaintHeader();
					SetChanged("MenuConfig");
				}
			}
			else if (sender == fontFormat)
			{
				m_oMenu.FontFamily = fontFormat.GetFontFamily();
				// The font family is set first, then Load applies the rest of the format to
				// m_oMenu, and the items are rebuilt afterwards so they pick up the new font.
				fontFormat.Load(m_oMenu);
				FromGTree(menuConfig.TreeViewItems);
				PaintHeader();
				SetChanged("Format");
			}
			else if (sender == backgroundBrush)
			{
				m_oMenu.Background = backgroundBrush.SelectedBrush;
				backgroundBrush.CreateGifBackground(m_oMenu);
				PaintHeader();
				SetChanged("Background");
			}
			else if (sender == foregroundBrush)
			{
				m_oMenu.Foreground = foregroundBrush.SelectedBrush;
				PaintHeader();
				SetChanged("Foreground");
			}
			else if (sender == pressedBrush)
			{
				PaintHeader();
				SetChanged("PressedBrush");
			}
			else if (sender == backgroundBrush.Expression)
			{
				// A dynamic brush has its expression evaluated. A null result leaves the current
				// brush and DynamicChanged as they were, but the change is still reported below.
				if (backgroundBrush.IsDynamic)
				{
					Brush brush = backgroundBrush.ConvertToBrush(true);
					if (brush != null)
					{
						m_oMenu.Background = brush;
						backgroundBrush.CreateGifBackground(m_oMenu);
						PaintHeader();
						backgroundBrush.DynamicChanged = true;
					}
				}
				SetChanged("Background.Expression");
			}
			else if (sender == foregroundBrush.Expression)
			{
				if (foregroundBrush.IsDynamic)
				{
					Brush foreground = foregroundBrush.ConvertToBrush(true);
					if (foreground != null)
					{
						m_oMenu.Foreground = foreground;
						PaintHeader();
						foregroundBrush.DynamicChanged = true;
					}
				}
				SetChanged("Foreground.Expression");
			}
			else if (sender == pressedBrush.Expression)
			{
				if (pressedBrush.IsDynamic)
				{
					Brush foreground2 = pressedBrush.ConvertToBrush(true);
					if (foreground2 != null)
					{
						// The converted pressed brush is not assigned to m_oMenu here; only the
						// header is repainted.
						PaintHeader();
						pressedBrush.DynamicChanged = true;
					}
				}
				SetChanged("PressedBrush.Expression");
			}
			else if (sender == orientationCombo)
			{
				// The vertical choice uses a left-aligned stack panel and also left-aligns the
				// menu itself. Any other combo value gives a top-aligned horizontal panel.
				if (orientationCombo.SelectedValue == StringTable.GMenuOrientation_Vertical)
				{
					FrameworkElementFactory frameworkElementFactory = new FrameworkElementFactory(typeof(StackPanel));
					frameworkElementFactory.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Vertical);
					frameworkElementFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
					frameworkElementFactory.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
					m_oMenu.ItemsPanel = new ItemsPanelTemplate(frameworkElementFactory);
					m_oMenu.HorizontalAlignment = HorizontalAlignment.Left;
				}
				else
				{
					FrameworkElementFactory frameworkElementFactory2 = new FrameworkElementFactory(typeof(StackPanel));
					frameworkElementFactory2.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
					frameworkElementFactory2.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
					frameworkElementFactory2.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
					m_oMenu.ItemsPanel = new ItemsPanelTemplate(frameworkElementFactory2);
				}
				FromGTree(menuConfig.TreeViewItems);
				PaintHeader();
				SetChanged("Orientation");
			}
			else
			{
				// Senders not matched by any branch above go to the base handler.
				base.ProcessPropertyChanged(sender, e);
			}
		}

		protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
		{
			// An expression editor reports the same pre-change name as its brush. For example, a
			// change in backgroundBrush.Expression reports "MBackground".
			if (obj == menuConfig)
			{
				SetChanging("MenuConfig");
				return;
			}
			if (obj == backgroundBrush || obj == backgroundBrush.Expression)
			{
				SetChanging("MBackground");
				return;
			}
			if (obj == foregroundBrush || obj == foregroundBrush.Expression)
			{
				SetChanging("MForeground");
				return;
			}
			if (obj == pressedBrush || obj == pressedBrush.Expression)
			{
				SetChanging("MPressedBrush");
				return;
			}
			if (obj == fontFormat)
			{
				SetChanging("MFormat");
				return;
			}
			if (obj == orientationCombo)
			{
				SetChanging("Orientation");
				return;
			}
			base.ProcessPropertyChanging(obj, e);
		}

		public override void SetObjectInitValues()
		{
			base.SetObjectInitValues();
			// After base initialisation, the foreground editor is set back to its initial brush.
			foregroundBrush.SelectedBrush = foregroundBrush.InitialValue;
		}
	}
}
