/*
 * Holds the property-grid side of the multi-tag viewer: a constructor that sets a default size and
 * style, the configuration properties, a one-shot handler for the grid's Loaded event, and the
 * language hooks. The shown property setters only store the new value in their backing field and
 * start no redraw. The language hooks go through config.ColumnsFields by position and pair entry i
 * with dataGrid.Columns[i], so they rely on both lists being in the same order.
 */
using ConfigSuite;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Microsoft.CodeAnalysis.Text;
using ScottPlot.Plottables;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using WPFHelpers.Controls;

namespace Graphics.Objects;
public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
{
    #region Internal properties
    /// <summary>
    /// Hands out and stores the columnVisibility dictionary object itself, so a caller that changes
    /// the returned dictionary changes the viewer's own state. It is hidden from the property grid.
    /// </summary>
    [Browsable(false)]
    public Dictionary<int, bool> ColVisOnOpenValue
    {
        get => columnVisibility;
        set { columnVisibility = value; }
    }
    #endregion

    public MultiTagViewer() : base()
    {
        // Any exception during default setup is caught here; it is logged only when the program is
        // running, and is otherwise dropped without a trace.
        try
        {
            Size._Height = 200;
            // Starts as an empty map, so code that later reads or adds pending tag indices has a
            // dictionary to use.
            pendingTagIndices = new Dictionary<int, KeyValuePair<ITypeString, int[]>>();
            Size._Width = 200;
            ApplyDefaultStyle();
        }
        catch (Exception ex)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, Kernel.Messages.RuntimeSource.Graphics, ex);
            }
        }
    }

    #region ConfigurationProperties
    /// <summary>
    /// Background, HeaderBackground, HeaderForeground and BorderColor are all marked
    /// Browsable(false), so the property grid does not list them even though they carry category
    /// and display attributes.
    /// </summary>
    [AttributeHelper.OrderAttribute(0)]
    [Browsable(false)]
    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Brushes_3)]
    [AttributeHelper.AttributeDisplayName("DisplayName_Background")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Background")]
    [AttributeHelper.AttributeDescription("Description_Background")]
    public GPropBrush Background
    {
        get => backgroundBrush; set
        {
            backgroundBrush = value;
        }
    }

    [AttributeHelper.OrderAttribute(2)]
    [Browsable(false)]
    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Brushes_3)]
    [AttributeHelper.AttributeDisplayName("DisplayName_HeaderForeground")]
    [AttributeHelper.AttributeDescription("Description_HeaderForeground")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_HeaderForeground")]
    public GPropBrush HeaderForeground
    {
        get => headerForegroundBrush; set
        {
            headerForegroundBrush = value;
        }
    }

    [AttributeHelper.OrderAttribute(1)]
    [Browsable(false)]
    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Brushes_3)]
    [AttributeHelper.AttributeDisplayName("DisplayName_HeaderBackground")]
    [AttributeHelper.AttributeDescription("Description_HeaderBackground")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_HeaderBackground")]
    public GPropBrush HeaderBackground
    {
        get => headerBackgroundBrush; set
        {
            headerBackgroundBrush = value;
        }
    }

    [AttributeHelper.OrderAttribute(6)]
    [Browsable(false)]
    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Brushes_3)]
    [AttributeHelper.AttributeDisplayName("DisplayName_BorderColor")]
    [AttributeHelper.AttributeDescription("Description_BorderColor")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Border")]
    public GPropBrush BorderColor
    {
        get => borderColorBrush; set
        {
            borderColorBrush = value;
        }
    }

    [AttributeHelper.AttributeCategory("Category_Brushes")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Brushes_4)]
    [AttributeHelper.AttributeDisplayName("DisplayName_GBrushes")]
    [AttributeHelper.AttributeDescription("Description_GBrushes")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Brushes")]
    public GBrushes? _Brushes
    {
        // Returns null once the viewer is disposed. Otherwise it builds GBrushes on the first
        // read, with this viewer as its owner, and returns that same instance on later reads.
        get
        {
            if (disposed)
                return null;
            if (brushes == null)
            {
                brushes = new GBrushes(this);
            }
            return brushes;
        }
    }

    #region Config
    /// <summary>
    /// ShowGridLines and NumberOfDecimals both use the Configuration_6 category index.
    /// </summary>
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Configuration_6)]
    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.AttributeDisplayName("DisplayName_ShowGridLines")]
    [AttributeHelper.AttributeDescription("Description_ShowGridLines")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Config_ShowGridLines")]
    public GPropBool ShowGridLines
    {
        get => showGridLines; set
        {
            showGridLines = value;
        }
    }

    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Configuration_5)]
    [AttributeHelper.AttributeDisplayName("DisplayName_ShowHeader")]
    [AttributeHelper.AttributeDescription("Description_ShowHeader")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Config_ShowHeader")]

    public GPropBool ShowHeader
    {
        get => showHeader; set
        {
            showHeader = value;
        }
    }

    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Configuration_6)]
    [AttributeHelper.AttributeDisplayName("DisplayName_NumberOfDecimals")]
    [AttributeHelper.AttributeDescription("Description_NumberOfDecimals")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
    public GNumberOfDecimals NumberOfDecimals
    {
        get => numberOfDecimals; set
        {
            numberOfDecimals = value;
        }
    }

    [AttributeHelper.AttributeCategory("Category_Configuration")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Configuration_7)]
    [AttributeHelper.AttributeDisplayName("DisplayName_Esign")]
    [AttributeHelper.AttributeDescription("Description_Esign")]
    [AttributeHelper.AttributeTooltip("PropertyGrid_Config_Esign")]
    public GEsignConfig Esign
    {
        get => esignConfig; set
        {
            esignConfig = value;
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// If SelectedGridIndex.Expression is not a plain integer, TryParse sets
    /// lastSelectedGridIndexValue to 0. For example, "3" gives 3 and "Tag1" gives 0. The handler
    /// then removes itself from dataGrid.Loaded, so it runs only on the first load and not each
    /// time the grid is loaded again.
    /// </summary>
    public void MultiTagViewer_Loaded(object sender, RoutedEventArgs e)
    {
        int.TryParse(SelectedGridIndex.Expression, out lastSelectedGridIndexValue);
        FitLastColumnToViewport();
        RefreshRowBackgrounds(dataGrid);
        dataGrid.Loaded -= MultiTagViewer_Loaded;
    }

    /// <summary>
    /// When languages are enabled, this registers each column header, and then that column's
    /// graphic object, with the language dictionary. A null column is skipped completely. A column
    /// without a graphic object still has its header registered. The base call runs whether or not
    /// languages are enabled.
    /// </summary>
    public override void UpdateLanguageExpression()
    {
        if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
        {
            foreach (var item in config.ColumnsFields)
            {
                if (item == null)
                    continue;
                Kernel.Helpers.LanguageHelper.UpdateLanguageDictionary(item.Header);
                if (item.GraphicObject == null)
                    continue;
                item.GraphicObject.UpdateLanguageDictionary();
            }
        }

        base.UpdateLanguageExpression();
    }

    /// <summary>
    /// Both early returns leave out the base call, so the base language update runs only when
    /// languages are on and a config exists.
    /// </summary>
    public override void UpdateLanguageChanged()
    {
        if (!Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
            return;

        if (config == null)
            return;

        // Columns are matched by index. When the config lists more fields than the grid has
        // columns, the loop stops at the last grid column, and the extra fields get no header.
        for (int i = 0; i < config.ColumnsFields.Count; i++)
        {
            if (dataGrid == null)
                continue;
            if (dataGrid.Columns.Count <= i)
                break;
            var cln = (config.ColumnsFields).ElementAt(i);

            // Each underscore is doubled, so "Flow_In" becomes "Flow__In". WPF access-key text
            // shows a doubled underscore as one literal underscore instead of reading it as a
            // mnemonic marker.
            dataGrid.Columns[i].Header = Kernel.Helpers.LanguageHelper.GetLanguageValue(cln.Header).Replace("_", "__");
        }

        base.UpdateLanguageChanged();
    }


}
