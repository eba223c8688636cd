/*
 * Sets up a grid graphic object in WPF. LoadComponentData checks viability and runs the base load,
 * then maps a numeric grid-line code to grid lines and an outer border. It then fills the grid
 * when no screen tag config exists, sets the selection mode, saves headers for translation, and
 * calls UpdateLanguageChanged and InitializeStyles. BuildColumnStyles gives each text column a
 * header style whose border edges follow the same grid-line code, with font and wrapping taken
 * from the header settings. The other members supply the name prefix, a 250 by 250 default size
 * and the script wrapper, and skip container loading on one named thread.
 */
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using WPFHelpers.Controls;
using System.Windows.Data;
using ConfigSuite.Internationalization;
using System.Windows.Media;
using ConfigSuite;
using Control = System.Windows.Controls.Control;
using Binding = System.Windows.Data.Binding;
using DataGrid = System.Windows.Controls.DataGrid;
using Kernel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, IEventHandler
    {
		//---------------------------------------------------------------------------------------------
		// METHODS
		//---------------------------------------------------------------------------------------------
		#region Methods

		//---------------------------------------------------------------------------------------------
		#region ------ API LOADCOMPONENTDATA ------

		protected override void LoadComponentData()
		{
			// When CheckViability returns false, nothing below runs and the grid keeps its current
			// state.
			if (CheckViability())
            {
				base.LoadComponentData();

				// Columns are defined by dataGridConfig and not by the bound items, so
				// BuildColumnStyles can pair dataGrid.Columns[i] with dataGridConfig.Columns[i] by
				// index.
				dataGrid.AutoGenerateColumns = false;

				// HANDLE LINES
				if (!IsSubscribed && Config != null)
				{
					// Codes 0 to 3 map to all, horizontal, vertical and no lines. Only code 0 also
					// gets a one-unit outer border. Any other code, a subscribed object or a null
					// Config leaves the lines and border as they were.
					if (Config.GridLinesVisibility == 0)
					{
						dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.All;

						dataGrid.BorderThickness = new Thickness(1);
					}
					else if (Config.GridLinesVisibility == 1)
					{
						dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.Horizontal;

						dataGrid.BorderThickness = new Thickness(0);
					}
					else if (Config.GridLinesVisibility == 2)
					{
						dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.Vertical;

						dataGrid.BorderThickness = new Thickness(0);
					}
					else if (Config.GridLinesVisibility == 3)
					{
						dataGrid.GridLinesVisibility = DataGridGridLinesVisibility.None;

						dataGrid.BorderThickness = new Thickness(0);
					}
				}

				// FillDataGrid runs only when no screen tag config is present.
				if (!dataGridConfig.HasScreenTagConfig())
				{
					FillDataGrid();
				}

				// SELECTION MODE
				dataGrid.SelectionMode = dataGridConfig.MultiSelection ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;

				// Each column's current Header is kept as OriginalHeader before
				// UpdateLanguageChanged runs below.
				if (IsSubscribed && LanguageHelper.IsLanguageEnabled)
				{
					foreach (var item in dataGridConfig.Columns)
					{
						item.OriginalHeader = item.Header;
					}
				}

				UpdateLanguageChanged();

				InitializeStyles();
            }
		}
		
		#endregion

		#region ------ API DISPOSABLE ------
		
		[BrowsableAttribute(false)]
		public override string NamePrefix
		{
            get { return StringTable.GDataGrid_NamePrefix; }
        }

		public override Size getDefaultSize()
		{
			return new Size(250, 250);
		}

		public override Type getScriptWrapper()
		{
			return typeof(IGDataGrid);
		}
		
		public override IAbstractGObject getScriptWrapperObject()
		{
			return new ScriptGDataGrid(this);
		}

		public override void LoadContainer()
		{
			// On a thread named SaveHTMLThread the base container load is skipped entirely. A
			// thread with no name fails the comparison and loads normally.
			if (Thread.CurrentThread.Name == "SaveHTMLThread")
				return;

			base.LoadContainer();
		}

		public override void CleanContainer()
		{
			base.CleanContainer();
		}
		
		#endregion

        //---------------------------------------------------------------------------------------------
        #region --- APPLY STYLE TO DATAGRID ---
        private void BuildColumnStyles()
		{
			// headerHeight.Value is read directly, so it must hold a value here.
			dataGrid.ColumnHeaderHeight = headerHeight.Value;

			// PREPARE HEADER STYLE
			for (int i = 0; i < dataGrid.Columns.Count; i++)
			{
				System.Windows.Controls.DataGridColumn col = dataGrid.Columns[i];
				
				// Columns that are not text columns keep their default header style.
				DataGridTextColumn dataGridCol = col as DataGridTextColumn;
				
				if (dataGridCol != null)
				{
					// This assumes dataGridConfig.Columns has at least as many entries as the grid
					// and is in the same order.
					Editors.PropertyObjects.DataGridColumn item = dataGridConfig.Columns[i];

					Style style = new Style();

					style.Setters.Add(new Setter(Control.BackgroundProperty, dataGridConfig.HeaderBackground.SelectedBrush));
					style.Setters.Add(new Setter(Control.ForegroundProperty, dataGridConfig.HeaderForeground.SelectedBrush));
					style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, ToHorizontalAlignment(item.HeaderAlign)));
					style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, System.Windows.VerticalAlignment.Top));
					style.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Black));

					// Header borders mirror the grid-line code: right and bottom for 0 or a null
					// Config, bottom only for 1, right only for 2, and none for 3. Any other code
					// adds no border setter.
					if (Config == null)
					{
						style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
					}
					else if (Config.GridLinesVisibility == 0)
					{
						style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 1, 1)));
					}
					else if (Config.GridLinesVisibility == 1)
					{
						style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 0, 1)));
					}
					else if (Config.GridLinesVisibility == 2)
					{
						style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
					}
					else if (Config.GridLinesVisibility == 3)
					{
						style.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
					}

					style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0, 0, 0, 0)));
					style.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(1, 1, 1, 1)));

					style.Setters.Add(new Setter(TextBlock.FontWeightProperty, System.Windows.FontWeight.FromOpenTypeWeight(headerFormat.Weight)));
					style.Setters.Add(new Setter(TextBlock.FontFamilyProperty, new FontFamily(headerFormat.Family)));
					style.Setters.Add(new Setter(TextBlock.FontSizeProperty, headerFormat.Size));
					// A null Italic counts as false. The text "Italic" or "Normal" is then
					// converted to a FontStyle.
					style.Setters.Add(new Setter(TextBlock.FontStyleProperty, (System.Windows.FontStyle)new FontStyleConverter().ConvertFrom(headerFormat.Italic.GetValueOrDefault() ? "Italic" : "Normal")));

					DataTemplate dataTemplate = new DataTemplate();
					// The factory builds a TextBlock whose text is set to the column header as it
					// is now, not bound to it. A later header change therefore needs this style to
					// be rebuilt.
					FrameworkElementFactory stackPanel = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
					stackPanel.SetValue(TextBlock.TextProperty, col.Header);
					stackPanel.SetValue(TextBlock.TextWrappingProperty, ToTextWrapping(headerWrapping.SelectedIndex));
					dataTemplate.VisualTree = stackPanel;
					style.Setters.Add(new Setter(ContentControl.ContentTemplateProperty, dataTemplate));

					dataGridCol.HeaderStyle = style;
				}
			}
		}
		#endregion
        #endregion

    }
}
