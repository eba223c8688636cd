/*
 * Rescales the fonts and some sizes of one runtime graphic object to fit the window size chosen in
 * the project settings. UpdateFontsSize compares that target size with the design resolution to
 * get two ratios and a whole-number font step. It then branches on the object's concrete type and
 * reaches into its WPF component tree to set FontSize, a layout transform, row heights or scroll
 * bar sizes. Some branches also write scaled values back into the object's own model.
 * ScaleScrollBars is shared by the grid branches, and any exception is logged instead of thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Trend;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace Graphics
{
    public partial class GRuntimeView : Window
    {
        /// <summary>
        /// Applies the font step to the object passed in, adding it to the object's stored size.
        /// Objects whose font is written back to their model will grow again if the method is
        /// called on them a second time.
        /// </summary>
        public static void UpdateFontsSize(IGraphicObject obj)
        {
            #region Escalado

            // Upper bound for every clamped font size. Each font-size branch also has a lower
            // bound of 6.
            const double maxFontSize = 35791;
            Size currentSize = new Size();
            double ModifiedscaleX, ModifiedscaleY;
            // Signed number of points added to each base font size. A value of 0 means no scaling
            // is done.
            int auxf = 0;

            // The auxiliary target size is used only when both of its dimensions are positive.
            // Otherwise the main scaling size is used.
            if (ProjectSettingsHandler.AuxScalingModifierWidth > 0 && ProjectSettingsHandler.AuxScalingModifierHeight > 0)
            {
                currentSize.Height = ProjectSettingsHandler.AuxScalingModifierHeight;
                currentSize.Width = ProjectSettingsHandler.AuxScalingModifierWidth;
            }
            else
            {
                currentSize.Height = ProjectSettingsHandler.ScalingModifierHeight;
                currentSize.Width = ProjectSettingsHandler.ScalingModifierWidth;
            }

            //obtenemos escala de redimensionamiento de la imagen
            ModifiedscaleY = (double)currentSize.Height / ProjectSettingsHandler.ResolutionHeight;
            // Ratios of target size to design resolution. A zero resolution dimension makes a
            // ratio infinite, which the checkbox branch tests for.
            ModifiedscaleX = (double)currentSize.Width / ProjectSettingsHandler.ResolutionWidth;

            //escala de comodidad para el tamaño de las fuentes.
            double deltah = currentSize.Height - ProjectSettingsHandler.ResolutionHeight;
            // Pixel differences between the target size and the design resolution. Their signs
            // decide whether fonts grow, shrink or stay the same.
            double deltaw = currentSize.Width - ProjectSettingsHandler.ResolutionWidth;
            double EscalaFuentes;
            // When both differences are positive, the smaller one is used. When both are negative,
            // the one nearer zero is used. Mixed signs, or any zero difference, give 0. For
            // example, 1920x1080 to 2560x1440 gives 360 and 640, so 360 is used, while 1920x1080
            // to 1280x720 gives -360.
            if (deltah > 0 && deltaw > 0)
                if (deltah < deltaw) EscalaFuentes = deltah;
                else EscalaFuentes = deltaw;
            else if (deltah < 0 && deltaw < 0)
                if (deltah > deltaw) EscalaFuentes = deltah;
                else EscalaFuentes = deltaw;
            else
                EscalaFuentes = 0;
            // Divides by 18 and truncates toward zero. So 360 gives +20, -360 gives -20, and any
            // difference smaller than 18 in magnitude gives 0.
            auxf = (int)(Math.Round(EscalaFuentes) / 18);

            #endregion Escalado

            // Returning here also skips the checkbox, chart, alarm and trend branches, even though
            // some of them use the ratios rather than the step.
            if (auxf == 0)
                return;

            try
            {
                // Most branches expect one of two component shapes: a ContentControl wrapping a
                // container whose first child is the control, or the bare container itself.
                if (obj is GLabel)
                {
                    // With a step of +20, a size of 12 becomes 32. With a step of -20, it becomes
                    // -8, which is clamped to 6.
                    double tamaño = ((obj as GLabel).Format.Size + auxf) < 6 ? 6 : ((obj as GLabel).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        ((((obj.Component as ContentControl).Content as Grid).Children[0]) as TextBox).FontSize = tamaño;
                    else if (obj.Component is Grid)
                        ((obj.Component as Grid).Children[0] as Control).FontSize = tamaño;
                }

                else if (obj is GButton)
                {
                    double tamaño = ((obj as GButton).Format.Size + auxf) < 6 ? 6 : ((obj as GButton).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        (((obj.Component as ContentControl).Content as UniformGrid).Children[0] as ButtonBase).FontSize = tamaño;
                    else if (obj.Component is UniformGrid)
                        ((obj.Component as UniformGrid).Children[0] as Control).FontSize = tamaño;
                }

                else if (obj is GComboBox)
                {
                    double tamaño = ((obj as GComboBox).ItemsList.Font.Size + auxf) < 6 ? 6 : ((obj as GComboBox).ItemsList.Font.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        (((obj.Component as ContentControl).Content as Grid).Children[0] as ComboBox).FontSize = tamaño;
                    else if (obj.Component is Grid)
                        ((obj.Component as Grid).Children[0] as Control).FontSize = tamaño;

                    // Only in runtime is the scaled size stored back into the item list font, so
                    // later reads of that model see the new size.
                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                        (obj as GComboBox).ItemsList.Font.Size = tamaño;
                }

                else if (obj is GTextBox)
                {
                    double tamaño = ((obj as GTextBox).Format.Size + auxf) < 6 ? 6 : ((obj as GTextBox).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        (((obj.Component as ContentControl).Content as Grid).Children[0] as Control).FontSize = tamaño;
                    else if (obj.Component is Grid)
                        ((obj.Component as Grid).Children[0] as Control).FontSize = tamaño;
                }

                else if (obj is GCheckBox)
                {
                    // Checkboxes ignore the font step. They are scaled as a whole by a uniform
                    // layout transform.
                    if (!double.IsInfinity(ModifiedscaleY) && !double.IsInfinity(ModifiedscaleX))
                    {
                        Control checkbox = null;
                        if (obj.Component is ContentControl)
                            checkbox = ((obj.Component as ContentControl).Content as Grid).Children[0] as System.Windows.Controls.CheckBox;
                        else if (obj.Component is Grid)
                            checkbox = (obj.Component as Grid).Children[0] as Control;

                        if (checkbox != null)
                        {
                            System.Windows.Media.ScaleTransform T = new ScaleTransform();
                            // Both axes use the smaller ratio, so the checkbox keeps its aspect
                            // ratio. For example, ratios of 1.33 and 1.5 both become 1.33.
                            T.ScaleX = ModifiedscaleX < ModifiedscaleY ? ModifiedscaleX : ModifiedscaleY;
                            T.ScaleY = ModifiedscaleX < ModifiedscaleY ? ModifiedscaleX : ModifiedscaleY;
                            checkbox.LayoutTransform = T;
                        }
                    }
                }

                else if (obj is GRadioButton)
                {
                    double tamaño = ((obj as GRadioButton).Format.Size + auxf) < 6 ? 6 : ((obj as GRadioButton).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        (((obj.Component as ContentControl).Content as Grid).Children[0] as RadioButton).FontSize = tamaño;
                    else if (obj.Component is Grid)
                        ((obj.Component as Grid).Children[0] as Control).FontSize = tamaño;
                }

                else if (obj is GGroupbox)
                {
                    double tamaño = ((obj as GGroupbox).Format.Size + auxf) < 6 ? 6 : ((obj as GGroupbox).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                    {
                        // A ContentControl with no content is itself treated as the GroupBox.
                        if ((obj.Component as ContentControl).Content != null)
                            ((obj.Component as ContentControl).Content as GroupBox).FontSize = tamaño;
                        else
                            (obj.Component as GroupBox).FontSize = tamaño;
                    }
                }

                else if (obj is GMatrixGrid)
                {
                    // Matrix grids take their base size from the object's Font rather than its
                    // Format.
                    double tamaño = ((obj as GMatrixGrid).Font.Size + auxf) < 6 ? 6 : ((obj as GMatrixGrid).Font.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        ((((obj.Component as ContentControl).Content as Grid).Children[0] as StackPanel).Children[0] as DataGrid).FontSize = tamaño;
                    else if (obj.Component is Control)
                        (obj.Component as Control).FontSize = tamaño;
                }

                else if (obj is GMenu)
                {
                    double tamaño = ((obj as GMenu).Format.Size + auxf) < 6 ? 6 : ((obj as GMenu).Format.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                        ((obj.Component as ContentControl).Content as Menu).FontSize = tamaño;
                    else if (obj.Component is Control)
                        (obj.Component as Control).FontSize = tamaño;
                }

                else if (obj is MultiTagViewer)
                {
                    double tamaño = ((obj as MultiTagViewer).Font.Size + auxf) < 6 ? 6 : ((obj as MultiTagViewer).Font.Size + auxf);
                    if (tamaño > maxFontSize) tamaño = maxFontSize;
                    if (obj.Component is ContentControl)
                    {
                        (obj as MultiTagViewer).RowHeight.Value *= ModifiedscaleY;
                        var content = (obj.Component as ContentControl).Content;

                        // An adorned wrapper holds the DataGrid as its own content, one level
                        // deeper than the plain case.
                        if (content is AdornedControl)
                        {
                            var dataGrid = (content as AdornedControl).Content as DataGrid;
                            dataGrid.FontSize = tamaño;
                            ScaleScrollBars(dataGrid, ModifiedscaleX, ModifiedscaleY);
                            dataGrid.RowHeight = (obj as MultiTagViewer).RowHeight.Value;
                        }
                        else if (content is Control)
                        {
                            (content as Control).FontSize = tamaño;
                            ScaleScrollBars(content as Control, ModifiedscaleX, ModifiedscaleY);
                            if (content is DataGrid)
                                (content as DataGrid).RowHeight = (obj as MultiTagViewer).RowHeight.Value;
                        }
                    }
                }

                else if (obj is GAbstractGraph)
                {
                    var component = obj.Component as System.Windows.Controls.DataVisualization.Charting.Chart;
                    (obj as GAbstractGraph).TitleFormat.Size = ((obj as GAbstractGraph).TitleFormat.Size + auxf) < 6 ? 6 : ((obj as GAbstractGraph).TitleFormat.Size + auxf);
                    (obj as GAbstractGraph).LegendFormat.Size = ((obj as GAbstractGraph).LegendFormat.Size + auxf) < 6 ? 6 : ((obj as GAbstractGraph).LegendFormat.Size + auxf);
                    (obj as GAbstractGraph).LegendSize.Width.Value *= ModifiedscaleX;
                    (obj as GAbstractGraph).LegendSize.Height.Value *= ModifiedscaleY;

                    // The chart font uses the legend size just updated above, which already
                    // includes the step.
                    double tamaño = (obj as GAbstractGraph).LegendFormat.Size;
                    component.FontSize = tamaño;
                }

                else if (obj is GAlarm)
                {
                    // Each column width is multiplied by the X ratio and rounded to a whole
                    // number. For example, 100 at a ratio of 1.33 becomes 133.
                    foreach (var gp in (obj as GAlarm).AlarmConfiguration.GridConfig.ColumnsFields)
                        gp.Width = (int)Math.Round( (gp.Width * ModifiedscaleX));

                    var dataGrid = obj.Component as DataGrid;
                    // The alarm grid starts from its current WPF FontSize, not from a model value,
                    // and has no upper clamp.
                    dataGrid.FontSize = (dataGrid.FontSize + auxf) < 6 ? 6 : (dataGrid.FontSize + auxf);
                    ScaleScrollBars(dataGrid, ModifiedscaleX, ModifiedscaleY);
                }

                else if (obj is GTab)
                {
                    // Tabs use a fixed base of 12 rather than a stored size. For example, a step
                    // of -10 gives 6, and a step of +20 gives 32.
                    int propertymodifier = ((12 + auxf) < 6) ? 6 : 12 + auxf;
                    if (propertymodifier > maxFontSize) propertymodifier = (int)maxFontSize;
                    System.Windows.Controls.TabControl component = obj.Component as System.Windows.Controls.TabControl;
                    if (component == null && obj.Component is ContentControl)
                        component = (obj.Component as ContentControl).Content as System.Windows.Controls.TabControl;

                    if (component != null)
                    {
                        // Each item is cast to a TabItem, so the items are expected to be TabItems
                        // rather than arbitrary content.
                        for (int i = 0; i < component.Items.Count; i++)
                        {
                            ((component as System.Windows.Controls.TabControl).Items[i] as System.Windows.Controls.TabItem).FontSize = propertymodifier;
                        }
                    }
                }

                else if (obj is GTrend)
                {
                    // The trend object is expected to be the first child of a Grid inside a
                    // ScrollViewer.
                    var bin = (obj.Component as ScrollViewer).Content as Grid;
                    SuiteTrendObject gra = bin.Children[0] as SuiteTrendObject;

                    // Scaling is handed to the trend object, which receives the step and then the
                    // Y ratio before the X ratio.
                    gra.ReScale(auxf, (double)ModifiedscaleY, (double)ModifiedscaleX);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch are logged at Error severity and not rethrown. This
                // includes a component tree that does not match the expected shape.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// Adds local resources under the system scroll bar keys, so scroll bars inside the element
        /// use the scaled sizes. Each size is the base of 17 times a ratio, so a ratio of 1.5 gives
        /// 25.5.
        /// </summary>
        private static void ScaleScrollBars(FrameworkElement element, double scaleX, double scaleY)
        {
            // Vertical bar width and button height follow the X ratio. The horizontal bar values
            // below follow the Y ratio.
            element.Resources.Add(SystemParameters.VerticalScrollBarWidthKey, 17d * scaleX);
            element.Resources.Add(SystemParameters.VerticalScrollBarButtonHeightKey, 17d * scaleX);
            element.Resources.Add(SystemParameters.HorizontalScrollBarHeightKey, 17d * scaleY);
            element.Resources.Add(SystemParameters.HorizontalScrollBarButtonWidthKey, 17d * scaleY);
        }
    }
}
