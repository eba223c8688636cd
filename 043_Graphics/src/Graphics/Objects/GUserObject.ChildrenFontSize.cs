/*
 * Scales the fonts and some layout values of the controls placed on this user object's canvas, in
 * proportion to the ratio between Size and size. UpdateChildrenFontSize walks canvas.Children by
 * index and reads the object at the same index in Children to decide how that visual is rebuilt,
 * so the two lists must stay in the same order. Each supported type is found either wrapped in a
 * ContentControl or as the child itself. ApplyScrollBarScale resizes the scroll bars of the
 * grid-like children. A failure on one child is logged and the loop moves on to the next child.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using System;
using System.Linq;
using DynamicExpresso;

using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WPFHelpers;
using Graphics.Objects.Adorners;
using Graphics.Objects.ChartObjects;
using Kernel.Tag;
using Graphics.Objects.Properties;

using Kernel;
using Graphics.Objects.Trend;
using System.Windows.Controls.DataVisualization.Charting;


namespace Graphics.Objects
{
    /// <summary>
    /// Generic user object. It can be used as component where user can put any type of WPF Control.
    /// This object is also used in ComponentAuthoring to create new custom components that will extend the set of component available in the framework.
    /// </summary>
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        #region Methods

        /// <summary>
        /// Updates the size of the children font.
        /// </summary>
        public void UpdateChildrenFontSize()
        {
            // Without a stored size there is nothing to compare against, and the divisions below
            // would dereference null.
            if (size == null)
                return;

            // Each ratio is Size over size per axis. For example, size 100x100 and Size 200x150
            // give ratioHeight 1.5 and ratioWidth 2. A zero stored dimension gives an infinite
            // double here rather than an exception.
            double ratioHeight = Size._Height / size._Height;
            double ratioWidth = Size._Width / size._Width;
            // The smaller ratio keeps text inside the tighter axis. In the example above,
            // finalRatio is 1.5, so a 12 pt label becomes 18.
            double finalRatio = Math.Min(ratioWidth, ratioHeight);
            double extraHeight = Size._Height - size._Height;
            double extraWidth = Size._Width - size._Width;
            // The offset is the smaller change in pixels divided by 18, with the cast truncating
            // toward zero. Growth of 50 and 100 gives 2.77, so the offset is 2. Shrinking by 40
            // and 60 gives -2.22, so the offset is -2. If one axis grows while the other shrinks,
            // the offset stays 0.
            int fontOffset = 0;

            if (extraHeight > 0 && extraWidth > 0)
                fontOffset = (int)(Math.Round(Math.Min(extraHeight, extraWidth)) / 18);
            else if (extraHeight < 0 && extraWidth < 0)
                fontOffset = (int)(Math.Round(Math.Max(extraHeight, extraWidth)) / 18);

            // The method also returns when the change is under 18 px on the smaller axis, for
            // example extra values of 10 and 30. In that case no child is touched, including check
            // boxes and viewers, which scale by the ratios alone.
            if (fontOffset == 0)
                return;

            for (int i = 0; i < canvas.Children.Count; i++)
            {
                // Each branch casts to a fixed visual tree. A mismatch throws, the catch logs it,
                // and the loop skips to the next child.
                try
                {
                    // This is the WPF visual for the model object Children[i]; the branches below
                    // pick which one to read by type.
                    UIElement child = canvas.Children[i];

                    if (Children[i] is GLabel)
                    {
                        // The base is the model's Format.Size, which this branch does not modify,
                        // so repeated calls do not compound. The 6 to 35791 clamp also caps an
                        // infinite ratio at 35791.
                        double labelValue = Math.Round(((GLabel)Children[i]).Format.Size * finalRatio);
                        labelValue = Math.Max(6, labelValue);
                        labelValue = Math.Min(35791, labelValue);

                        // The label's text control is either inside a Grid held by a
                        // ContentControl or is the first child of a bare Grid.
                        ContentControl labelContent = child as ContentControl;
                        if (labelContent != null)
                        {
                            ((TextBox)((Grid)labelContent.Content).Children[0]).FontSize = labelValue;
                        }
                        else
                        {
                            Grid labelGrid = child as Grid;
                            if (labelGrid != null)
                                ((Control)labelGrid.Children[0]).FontSize = labelValue;
                        }
                    }
                    else if (Children[i] is GButton)
                    {
                        // Buttons follow the label rule but sit in a UniformGrid instead of a
                        // Grid.
                        double buttonValue = Math.Round(((GButton)Children[i]).Format.Size * finalRatio);
                        buttonValue = Math.Max(6, buttonValue);
                        buttonValue = Math.Min(35791, buttonValue);

                        ContentControl buttonContent = child as ContentControl;
                        if (buttonContent != null)
                        {
                            ((ButtonBase)((UniformGrid)buttonContent.Content).Children[0]).FontSize = buttonValue;
                        }
                        else
                        {
                            UniformGrid buttonGrid = child as UniformGrid;
                            if (buttonGrid != null)
                                ((Control)buttonGrid.Children[0]).FontSize = buttonValue;
                        }
                    }
                    else if (Children[i] is GComboBox)
                    {
                        // The combo box takes its base from ItemsList.Font.Size rather than a
                        // Format property.
                        double comboValue = Math.Round(((GComboBox)Children[i]).ItemsList.Font.Size * finalRatio);
                        comboValue = Math.Max(6, comboValue);
                        comboValue = Math.Min(35791, comboValue);

                        ContentControl comboContent = child as ContentControl;
                        if (comboContent != null)
                        {
                            ((ComboBox)((Grid)comboContent.Content).Children[0]).FontSize = comboValue;
                        }
                        else
                        {
                            Grid comboGrid = child as Grid;
                            if (comboGrid != null)
                                ((Control)comboGrid.Children[0]).FontSize = comboValue;
                        }

                        // Only at runtime and while isSubscribed is the scaled size written back
                        // to the model. It then becomes the base for the next call, so later calls
                        // compound.
                        if (Program.IsRuntime && isSubscribed)
                            ((GComboBox)Children[i]).ItemsList.Font.Size = comboValue;
                    }
                    else if (Children[i] is GTextBox)
                    {
                        double textValue = Math.Round(((GTextBox)Children[i]).Format.Size * finalRatio);
                        textValue = Math.Max(6, textValue);
                        textValue = Math.Min(35791, textValue);

                        // If the ContentControl's content is not a Grid, this cast throws and is
                        // caught below.
                        Grid textGrid = child is ContentControl ? (Grid)((ContentControl)child).Content : child as Grid;
                        if (textGrid != null)
                        {
                            ((Control)textGrid.Children[0]).FontSize = textValue;
                            ((Control)textGrid.Children[1]).FontSize = textValue;
                            // When shrinking, the second control gets 2 px side padding and
                            // vertically centred content, so the smaller text stays aligned.
                            if (fontOffset < 0)
                            {
                                ((Control)textGrid.Children[1]).Padding = new System.Windows.Thickness(2, 0, 2, 0);
                                ((Control)textGrid.Children[1]).VerticalContentAlignment = VerticalAlignment.Center;
                            }
                        }
                    }
                    else if (Children[i] is GCheckBox)
                    {
                        // The check box is scaled as a whole with a LayoutTransform instead of a
                        // font size. The scale is skipped when a zero stored dimension made either
                        // ratio infinite.
                        if (!double.IsInfinity(ratioHeight) && !double.IsInfinity(ratioWidth))
                        {
                            // This is the same value as finalRatio.
                            double scale = ratioHeight < ratioWidth ? ratioHeight : ratioWidth;
                            if (child is ContentControl)
                            {
                                CheckBox checkBox = (CheckBox)((Grid)((ContentControl)child).Content).Children[0];
                                checkBox.LayoutTransform = new ScaleTransform { ScaleX = scale, ScaleY = scale };
                            }
                            else if (child is Grid)
                            {
                                ((Control)((Grid)child).Children[0]).LayoutTransform = new ScaleTransform { ScaleX = scale, ScaleY = scale };
                            }
                        }
                    }
                    else if (Children[i] is GRadioButton)
                    {
                        double radioValue = Math.Round(((GRadioButton)Children[i]).Format.Size * finalRatio);
                        radioValue = Math.Max(6, radioValue);
                        radioValue = Math.Min(35791, radioValue);

                        if (child is ContentControl)
                            ((RadioButton)((Grid)((ContentControl)child).Content).Children[0]).FontSize = radioValue;
                        else if (child is Grid)
                            ((Control)((Grid)child).Children[0]).FontSize = radioValue;
                    }
                    else if (Children[i] is GGroupbox)
                    {
                        double groupValue = Math.Round(((GGroupbox)Children[i]).Format.Size * finalRatio);
                        groupValue = Math.Max(6, groupValue);
                        groupValue = Math.Min(35791, groupValue);

                        if (child is ContentControl)
                        {
                            // A ContentControl with no content is itself cast to GroupBox. A child
                            // that is not a ContentControl is left unchanged.
                            if (((ContentControl)child).Content != null)
                                ((GroupBox)((ContentControl)child).Content).FontSize = groupValue;
                            else
                                ((GroupBox)child).FontSize = groupValue;
                        }
                    }
                    else if (Children[i] is GMatrixGrid)
                    {
                        double matrixValue = Math.Round(((GMatrixGrid)Children[i]).Font.Size * finalRatio);
                        matrixValue = Math.Max(6, matrixValue);
                        matrixValue = Math.Min(35791, matrixValue);

                        // The DataGrid is nested as ContentControl, then Grid, then StackPanel,
                        // then DataGrid.
                        if (child is ContentControl)
                            ((DataGrid)((StackPanel)((Grid)((ContentControl)child).Content).Children[0]).Children[0]).FontSize = matrixValue;
                        else if (child is Control)
                            ((Control)child).FontSize = matrixValue;
                    }
                    else if (Children[i] is GMenu)
                    {
                        double menuValue = Math.Round(((GMenu)Children[i]).Format.Size * finalRatio);
                        menuValue = Math.Max(6, menuValue);
                        menuValue = Math.Min(35791, menuValue);

                        // The menu is the ContentControl's content, or the child itself when that
                        // is a Control.
                        if (child is ContentControl)
                            ((Menu)((ContentControl)child).Content).FontSize = menuValue;
                        else if (child is Control)
                            ((Control)child).FontSize = menuValue;
                    }
                    else if (Children[i] is MultiTagViewer)
                    {
                        // Only the ContentControl form below is updated. A viewer shown any other
                        // way keeps its font size.
                        MultiTagViewer viewer = (MultiTagViewer)Children[i];
                        double viewerValue = Math.Round(viewer.Font.Size * finalRatio);
                        viewerValue = Math.Max(6, viewerValue);
                        viewerValue = Math.Min(35791, viewerValue);

                        if (child is ContentControl)
                        {
                            // The model row height is updated first because the grid row height
                            // below is taken from the updated value.
                            viewer.RowHeight.Value = viewer.RowHeight.Value * ratioHeight;

                            // An adorned viewer holds its DataGrid as the AdornedControl's
                            // content.
                            AdornedControl adorned = ((ContentControl)child).Content as AdornedControl;
                            if (adorned != null)
                            {
                                DataGrid viewerGrid = (DataGrid)adorned.Content;
                                viewerGrid.FontSize = viewerValue;
                                // The scroll bars are rescaled on the grid itself, so its own
                                // resources override the system sizes.
                                ApplyScrollBarScale(viewerGrid, ratioWidth, ratioHeight);
                                viewerGrid.RowHeight = viewer.RowHeight.Value;
                            }
                            else
                            {
                                // Without an adorner, any Control gets the font and scroll bar
                                // changes, but only a DataGrid also gets the row height.
                                Control viewerControl = ((ContentControl)child).Content as Control;
                                if (viewerControl != null)
                                {
                                    viewerControl.FontSize = viewerValue;
                                    ApplyScrollBarScale(viewerControl, ratioWidth, ratioHeight);
                                    if (((ContentControl)child).Content is DataGrid)
                                        ((DataGrid)((ContentControl)child).Content).RowHeight = viewer.RowHeight.Value;
                                }
                            }
                        }
                    }
                    else if (Children[i] is GAbstractGraph)
                    {
                        // Graph sizes are additive and are stored on the model, so they build up
                        // over repeated calls. Title and legend sizes have a floor of 6 and no
                        // upper cap here. For example, 10 with an offset of -5 gives 6.
                        GAbstractGraph graph = (GAbstractGraph)Children[i];
                        graph.TitleFormat.Size = graph.TitleFormat.Size + fontOffset < 6 ? 6 : graph.TitleFormat.Size + fontOffset;
                        graph.LegendFormat.Size = graph.LegendFormat.Size + fontOffset < 6 ? 6 : graph.LegendFormat.Size + fontOffset;
                        // The legend box is resized per axis, so a wider object gets a
                        // proportionally wider legend.
                        graph.LegendSize.Width.Value = graph.LegendSize.Width.Value * ratioWidth;
                        graph.LegendSize.Height.Value = graph.LegendSize.Height.Value * ratioHeight;

                        // The chart font follows the legend size that was already offset just
                        // above, so it matches the stored legend font size.
                        double legendValue = graph.LegendFormat.Size;
                        // Graphs, alarms, tabs and trends read the model's Component rather than
                        // the canvas child.
                        if (Children[i].Component is ContentControl && ((ContentControl)Children[i].Component).Content is Chart)
                            ((Chart)((ContentControl)Children[i].Component).Content).FontSize = legendValue;
                        else if (Children[i].Component is Chart)
                            ((Chart)Children[i].Component).FontSize = legendValue;
                    }
                    else if (Children[i] is GAlarm)
                    {
                        // Column widths in the alarm configuration are scaled and rounded in
                        // place, for example 120 * 1.5 = 180.
                        foreach (GAlarmPropItem column in ((GAlarm)Children[i]).AlarmConfiguration.GridConfig.ColumnsFields)
                            column.Width = (int)Math.Round(column.Width * ratioWidth);

                        DataGrid alarmGrid;
                        // Anything other than a ContentControl holding a DataGrid is cast directly
                        // to DataGrid, which throws if Component is something else.
                        if (Children[i].Component is ContentControl && ((ContentControl)Children[i].Component).Content is DataGrid)
                            alarmGrid = (DataGrid)((ContentControl)Children[i].Component).Content;
                        else
                            alarmGrid = (DataGrid)Children[i].Component;

                        // The offset is added to the grid's current FontSize, with a floor of 6,
                        // so repeated calls accumulate.
                        alarmGrid.FontSize = alarmGrid.FontSize + fontOffset < 6 ? 6 : alarmGrid.FontSize + fontOffset;
                        ApplyScrollBarScale(alarmGrid, ratioWidth, ratioHeight);
                    }
                    else if (Children[i] is GTab)
                    {
                        // Tabs start from a fixed base of 12. An offset of 2 gives 14, and an
                        // offset of -8 is raised to 6.
                        double tabValue = 12 + fontOffset < 6 ? 6 : 12 + fontOffset;
                        if (tabValue > 35791)
                            tabValue = 35791;

                        // The TabControl is either the Component itself or the content of a
                        // ContentControl. If neither holds, the tabs are left unchanged.
                        TabControl tabControl = Children[i].Component as TabControl;
                        if (tabControl == null)
                        {
                            ContentControl tabContent = Children[i].Component as ContentControl;
                            if (tabContent != null)
                                tabControl = tabContent.Content as TabControl;
                        }

                        if (tabControl != null)
                        {
                            // The font size is set on each TabItem so that every header picks up
                            // the new size.
                            for (int j = 0; j < tabControl.Items.Count; j++)
                                ((TabItem)tabControl.Items[j]).FontSize = tabValue;
                        }
                    }
                    else if (Children[i] is GTrend)
                    {
                        // The trend object is the first child of a Grid inside a ScrollViewer. The
                        // offset and both ratios are passed to its ReScale.
                        if (Children[i].Component is ContentControl)
                            ((SuiteTrendObject)((Grid)((ScrollViewer)((ContentControl)Children[i].Component).Content).Content).Children[0]).ReScale(fontOffset, ratioHeight, ratioWidth);
                        else if (Children[i].Component is ScrollViewer)
                            ((SuiteTrendObject)((Grid)((ScrollViewer)Children[i].Component).Content).Children[0]).ReScale(fontOffset, ratioHeight, ratioWidth);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and the loop goes on with the next child.
                    Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Error, ex);
                }
            }
        }

        /// <summary>
        /// Scales the scroll bar sizes used inside the given element.
        /// </summary>
        private static void ApplyScrollBarScale(FrameworkElement element, double ratioWidth, double ratioHeight)
        {
            // Each key is removed before it is added because ResourceDictionary.Add throws when
            // the key already exists, which would happen on every call after the first.
            element.Resources.Remove(SystemParameters.VerticalScrollBarWidthKey);
            // Vertical scroll bar widths follow the horizontal ratio from a base of 17 px. For
            // example, ratioWidth 2 gives 34 px.
            element.Resources.Add(SystemParameters.VerticalScrollBarWidthKey, 17 * ratioWidth);
            element.Resources.Remove(SystemParameters.VerticalScrollBarButtonHeightKey);
            element.Resources.Add(SystemParameters.VerticalScrollBarButtonHeightKey, 17 * ratioWidth);
            element.Resources.Remove(SystemParameters.HorizontalScrollBarHeightKey);
            // Horizontal scroll bar heights follow the vertical ratio. For example, ratioHeight
            // 1.5 gives 25.5 px.
            element.Resources.Add(SystemParameters.HorizontalScrollBarHeightKey, 17 * ratioHeight);
            element.Resources.Remove(SystemParameters.HorizontalScrollBarButtonWidthKey);
            element.Resources.Add(SystemParameters.HorizontalScrollBarButtonWidthKey, 17 * ratioHeight);
        }
        #endregion
    }
}
