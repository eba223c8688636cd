using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Graphics.Controls
{
	/// <summary>
	/// A combo box whose drop-down shows its items as a tree (the view's object list: one
	/// GraphicItem root with its children). The closed box shows SelectionDisplay; picking a node,
	/// or setting SelectedViewItem, raises SelectionChanged with that node as the added item.
	/// </summary>
	public class ComboView : ComboBox, IDisposable
	{
		public static readonly DependencyProperty SelectionDisplayProperty =
			DependencyProperty.Register(nameof(SelectionDisplay), typeof(string), typeof(ComboView), new PropertyMetadata(string.Empty));

		private object selectedViewItem;
		private bool settingSelection;

		public ComboView()
		{
			ItemsView = new WPFHelpers.Controls.ExtendedTreeView();
			var itemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding("Children") };
			var text = new FrameworkElementFactory(typeof(TextBlock));
			text.SetBinding(TextBlock.TextProperty, new Binding("DisplayName"));
			text.SetBinding(TextBlock.ForegroundProperty, new Binding("ItemForeground"));
			itemTemplate.VisualTree = text;
			ItemsView.ItemTemplate = itemTemplate;
			ItemsView.SelectedItemChanged += ItemsView_SelectedItemChanged;

			// Closed: a toggle showing the selection text; open: a popup holding the tree.
			var root = new FrameworkElementFactory(typeof(Grid));
			var toggle = new FrameworkElementFactory(typeof(ToggleButton));
			toggle.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
			toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsDropDownOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
			toggle.SetBinding(ContentControl.ContentProperty, new Binding(nameof(SelectionDisplay)) { RelativeSource = RelativeSource.TemplatedParent });
			var popup = new FrameworkElementFactory(typeof(Popup));
			popup.SetValue(Popup.StaysOpenProperty, false);
			popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
			popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsDropDownOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
			var border = new FrameworkElementFactory(typeof(Border));
			border.SetValue(Border.BackgroundProperty, System.Windows.SystemColors.WindowBrush);
			border.SetValue(Border.BorderBrushProperty, System.Windows.SystemColors.ActiveBorderBrush);
			border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
			border.SetValue(FrameworkElement.MaxHeightProperty, 400d);
			border.SetBinding(FrameworkElement.MinWidthProperty, new Binding(nameof(ActualWidth)) { RelativeSource = RelativeSource.TemplatedParent });
			var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
			presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(ItemsView)) { RelativeSource = RelativeSource.TemplatedParent });
			border.AppendChild(presenter);
			popup.AppendChild(border);
			root.AppendChild(toggle);
			root.AppendChild(popup);
			Template = new ControlTemplate(typeof(ComboView)) { VisualTree = root };
		}

		/// <summary>The tree shown in the drop-down.</summary>
		public TreeView ItemsView { get; private set; }

		/// <summary>The text shown while the drop-down is closed.</summary>
		public string SelectionDisplay
		{
			get { return (string)GetValue(SelectionDisplayProperty); }
			set { SetValue(SelectionDisplayProperty, value); }
		}

		/// <summary>The selected tree node; setting it raises SelectionChanged.</summary>
		public object SelectedViewItem
		{
			get { return selectedViewItem; }
			set
			{
				object old = selectedViewItem;
				selectedViewItem = value;
				settingSelection = true;
				try
				{
					RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent,
						old == null ? new object[0] : new[] { old },
						value == null ? new object[0] : new[] { value }));
				}
				finally
				{
					settingSelection = false;
				}
			}
		}

		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			ItemsView.ItemsSource = newValue;
		}

		private void ItemsView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			if (settingSelection || e.NewValue == null)
				return;
			SelectedViewItem = e.NewValue;
			if (e.NewValue is GraphicItem item)
				SelectionDisplay = item.DisplayName;
			IsDropDownOpen = false;
		}

		public void Dispose()
		{
			ItemsView.SelectedItemChanged -= ItemsView_SelectedItemChanged;
			ItemsView.ItemsSource = null;
			selectedViewItem = null;
		}
	}
}
