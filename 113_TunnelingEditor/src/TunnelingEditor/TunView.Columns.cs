using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Editors.Controls;
using WPFHelpers.Controls;

namespace TunnelingEditor
{
	/// <summary>
	/// The controls InitializeComponent builds, and what joins them to the view and its document:
	/// the enable expression, the editor and group filters, and the item grid (a warning mark, the
	/// left expression, the direction and the right expression).
	/// </summary>
	public partial class TunView : ScrollViewer
	{
		private bool initialized;
		internal BoolControl BControl;
		internal ComboBox m_oComboBoxFrom;
		internal ComboBox m_oComboBoxTo;
		internal ComboBox m_oComboBoxGroupFrom;
		internal ComboBox m_oComboBoxGroupTo;
		internal DataGridFix dgTunItem;

		private void BindLayout()
		{
			BControl.SetBinding(BoolControl.BCExpressionProperty, new Binding("Enable") { Source = document, Mode = BindingMode.TwoWay });

			BindFilter(m_oComboBoxFrom, "SupportedEditors", "From", null);
			BindFilter(m_oComboBoxTo, "SupportedEditors", "To", null);
			BindFilter(m_oComboBoxGroupFrom, "FromGroups", "GroupFrom", "IsGroupFromEnabled");
			BindFilter(m_oComboBoxGroupTo, "ToGroups", "GroupTo", "IsGroupToEnabled");
			m_oComboBoxFrom.DisplayMemberPath = "Name";
			m_oComboBoxTo.DisplayMemberPath = "Name";

			dgTunItem.AutoGenerateColumns = false;
			dgTunItem.CanUserAddRows = false;
			dgTunItem.ItemsSource = document.Items;
			dgTunItem.SelectedCellsChanged += OnSelectedCellsChanged;

			FrameworkElementFactory warning = new FrameworkElementFactory(typeof(TextBlock));
			warning.SetValue(TextBlock.TextProperty, "!");
			warning.SetBinding(ToolTipProperty, new Binding("Warning"));
			warning.SetBinding(VisibilityProperty, new Binding("WarningVisibility") { TargetNullValue = Visibility.Collapsed });
			AddColumn("", warning);
			AddColumn("From", CellBox(typeof(ExpressionBox), ExpressionBox.TextProperty, "TagLeft", null));
			FrameworkElementFactory direction = CellBox(typeof(ComboBox), Selector.SelectedIndexProperty, "Direction", new TunItemDirectionConverter());
			direction.SetValue(ItemsControl.ItemsSourceProperty, new[] { "->", "<-", "<->" });
			AddColumn("Direction", direction);
			AddColumn("To", CellBox(typeof(ExpressionBox), ExpressionBox.TextProperty, "TagRight", null));
		}

		private void BindFilter(ComboBox comboBox, string items, string selected, string enabled)
		{
			comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(items) { Source = this });
			comboBox.SetBinding(Selector.SelectedItemProperty, new Binding(selected) { Source = this, Mode = BindingMode.TwoWay });
			if (enabled != null)
				comboBox.SetBinding(IsEnabledProperty, new Binding(enabled) { Source = this });
		}

		private static FrameworkElementFactory CellBox(Type type, DependencyProperty property, string path, IValueConverter converter)
		{
			FrameworkElementFactory box = new FrameworkElementFactory(type);
			box.SetBinding(property, new Binding(path) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = converter });
			return box;
		}

		private void AddColumn(string header, FrameworkElementFactory cell)
		{
			DataGridTemplateColumn column = new DataGridTemplateColumn();
			column.Header = header;
			column.CellTemplate = new DataTemplate { VisualTree = cell };
			dgTunItem.Columns.Add(column);
		}
	}
}
