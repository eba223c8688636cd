/*
 * Applies this viewer's default look, keeps the grid and stored size in step on resize, and
 * exposes two index expressions. It also builds an argument string for HTML output from the data
 * source and column paths, and writes the current row indexes to a file beside the parent
 * document. Failures while styling or saving are caught and logged instead of thrown. Styling
 * failures and failures outside the inner write are logged only at runtime.
 */
using Graphics.Objects.Properties;
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using Graphics.Helpers;
using ConfigSuite;
using ConfigSuite.Internationalization;
using System.Windows.Media;
using Kernel.Tag;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Sets default row, header and border brushes, a 25-unit row height with no cell spacing,
        /// e-signature off and the header shown; once the object is disposed it changes nothing.
        /// </summary>
        private void ApplyDefaultStyle()
        {
            try
            {
                if (!(this.disposed))
                {
                    lineStyleBrush.ShowImage = System.Windows.Visibility.Hidden;
                    lineStyleBrush.SelectedBrush = System.Windows.Media.Brushes.White;

                    alternatedLineStyleBrush.ShowImage = System.Windows.Visibility.Hidden;
                    alternatedLineStyleBrush.SelectedBrush = System.Windows.Media.Brushes.Beige;

                    selectedLineStyleBrush.ShowImage = System.Windows.Visibility.Hidden;
                    selectedLineStyleBrush.SelectedBrush = System.Windows.SystemColors.HighlightBrush;

                    borderColorBrush.ShowImage = System.Windows.Visibility.Hidden;
                    borderColorBrush.SelectedBrush = System.Windows.Media.Brushes.Gray;                   

                    // The background is built from RGB 240,240,240, a light gray, rather than
                    // taken from a named brush.
                    backgroundBrush.SelectedBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 240, 240));

                    headerBackgroundBrush.ShowDynamic = System.Windows.Visibility.Hidden;
                    headerBackgroundBrush.SelectedBrush = System.Windows.Media.Brushes.GhostWhite;

                    headerForegroundBrush.ShowImage = System.Windows.Visibility.Hidden;
                    headerForegroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;

                    rowHeight.Value = 25;
                    spaceBetweenCells.Value = 0;

                    this.esignConfig.HasEsign = false;

                    this.showHeader.Value = true;

                    // Reads both expression properties, so their backing fields must already hold
                    // objects; if not, the exception goes to the catch below.
                    this.SelectedGridIndex.PropertyName = "Selected Grid Index";
                    this.SelectedIndex.PropertyName = "Selected Array Index";

                }
            }
            catch (Exception e)
            {
                // Outside runtime the exception is dropped without logging.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, e);
                }
            }
        }

        /// <summary>
        /// Resizes the object.
        /// </summary>
        public void Resize(int width, int height)
        {
            // Both the grid control and the stored Size are updated, so the saved size matches
            // what is drawn.
            this.dataGrid.Width = width;
            this.dataGrid.Height = height;
            this.Size._Width = width;
            this.Size._Height = height;
        }

        /// <summary>
        /// Gets or sets (Expression) of the selected grid index
        /// </summary>
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_SelectedGridIndex")]
        [Browsable(false)]
        [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Second)]
        [AttributeHelper.AttributeDescription("Description_SelectedGridIndex")]
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        public GExpr SelectedGridIndex
        {
            get
            {
                return this.selectedGridIndexExpr;
            }
            set
            {
                this.selectedGridIndexExpr = value;
            }
        }

        /// <summary>
        /// Gets or sets (Expression) of the array index object
        /// </summary>
        [AttributeHelper.AttributeCategory("Category_Configuration")]
        [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Adverage)]
        [AttributeHelper.AttributeDisplayName("DisplayName_SelectedIndex")]
        [AttributeHelper.AttributeDescription("Description_SelectedArrayIndex")]
        [AttributeHelper.AttributeTooltip("PropertyGrid_Config_SelectedIndex")]
        public GExpr SelectedIndex
        {
            get
            {
                return this.selectedArrayIndexExpr;
            }
            set
            {
                this.selectedArrayIndexExpr = value;
            }
        }

        /// <summary>
        /// Returns an empty string when no data source is set, so callers can append the result
        /// unconditionally.
        /// </summary>
        public string GetHTMLParameters()
        {
            if (string.IsNullOrEmpty(config.DataSource))
                return string.Empty;

            string listOfObjects = "";

            for (int i = 0; i < Config.ColumnsFields.Count; i++)
            {
                // The first path opens the bracket and each later one is prefixed with a comma,
                // e.g. paths A and B give ['A','B'].
                listOfObjects += (i == 0 ? "['" : ",'") + Config.ColumnsFields[i].Path + "'";
            }

            listOfObjects += "]";

            // The result starts with a comma so it can follow an existing argument. Spacing uses
            // the invariant culture, and the booleans are lowercased to "true"/"false". Example:
            // ", 'src', ['A','B'], '2', 0, false, true, 0, 10".
            return ", '" + config.DataSource + "', " + listOfObjects + ", '" + NumberOfDecimals.Value +  "', " + this.SpaceBetweenCells.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + this.Esign.HasEsign.ToString().ToLower() 
                + ", " + Config.UseCount.ToString().ToLower() + ", " + Config.StartIndex + ", " + Config.Count;
        }

        /// <summary>
        /// Writes each row's Index on its own line, in the order of rows, to the document path plus
        /// "_" + Name.Text + ".mtvo", e.g. "doc" and "Viewer1" give "doc_Viewer1.mtvo".
        /// </summary>
        private void SaveRowsToFile()
        {
            try
            {
                string path = ParentDocument.Path;
                string fileSuffix = "";

                // With an empty document path nothing is written.
                if (path.Length > 0)
                {
                    fileSuffix = "_" + Name.Text + ".mtvo";

                    path = path + fileSuffix;
                    try
                    {
                        // This constructor creates the file or overwrites an existing one.
                        System.IO.StreamWriter sw = new System.IO.StreamWriter(path);
                        try
                        {
                            foreach (var element in rows)
                                sw.WriteLine(element.Index);
                        }
                        finally
                        {
                            // Disposing in finally closes the file even when a write throws.
                            sw.Dispose();
                        }
                    }
                    catch (Exception e)
                    {
                        // Write failures are logged with a specific message whether or not the
                        // program is at runtime.
                        Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, StringTable.ErrorSaveListMTV, e);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the write, such as reading the document path.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, e);
                }
            }
        }
    }
}
