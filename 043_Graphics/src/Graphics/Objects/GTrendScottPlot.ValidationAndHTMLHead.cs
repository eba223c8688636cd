/*
 * Supplies a trend chart object's statistical value lookup, cloning, language handling, validation
 * and the HTML head fragments for its web export. GetPenCount finds a pen by tag name and reads
 * one slot of the array that the trend object returns for it. Clone, HasError and Validate work
 * through the same property objects: the trend definitions and the background and plot area
 * brushes. The language methods either register pen descriptions in the language dictionary or
 * replace them with translated values. The three HTML properties build markup strings whose script
 * and style paths start from the parent document's web relative path.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using System.ComponentModel;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        /// <summary>
        /// Returns element 6 of the SPC array for the pen, or 0. It returns 0 and logs an error
        /// when the pen or the trend object is missing. It also returns 0 when the array has six or
        /// fewer entries or slot 6 is null. For example, an array of length 7 with 12.5 at index 6
        /// returns 12.5, while an array of length 6 returns 0.
        /// </summary>
        public double GetPenCount(string tagName, bool onlyDisplayedData)
        {
            var pena = FindPen(tagName);
            double? spc = null;
            // Both are needed, because the values are read from trendObject for this particular
            // pen.
            if (pena == null || trendObject == null)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.Trend_Function_Error_NoPen, tagName)); 
                return 0;
            }
            var values = trendObject.GetSPCValues(pena, onlyDisplayedData);
            // The length check keeps a short array from throwing an index exception.
            spc = values.Length > 6 ? values[6] : null;
            if (spc.HasValue)
            {
                return spc.Value;
            }
            return 0;
        }
        
        public override object Clone()
        {
            // The base copy is made first, then each property object is replaced with that
            // object's own Clone result. Each as-cast gives null if a Clone returns a different
            // type.
            GTrendScottPlot clone = (GTrendScottPlot)base.Clone();
            clone.TrendDefinitions = this.TrendDefinitions.Clone() as GTrendDefinitions;
            clone.Background = this.Background.Clone() as Graphics.Objects.Properties.GPropBrush;
            clone.PlotAreaBrush = this.PlotAreaBrush.Clone() as Graphics.Objects.Properties.GPropBrush;
            clone.NumberOfDecimals = this.NumberOfDecimals.Clone() as Graphics.Objects.Properties.GNumberOfDecimals;
            clone.TrendShownSettings = this.TrendShownSettings.Clone() as Graphics.Objects.Properties.GTrendShownSettings;
            return clone;
        }

        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (Pena pena in TrendDefinitions.InitialPens)
                {
                    if (LanguageHelper.IsLanguageEnabled)
                    {
                        if (!String.IsNullOrEmpty(pena.Description))
                        {
                            // Empty descriptions, and descriptions containing '@' or '#', are not
                            // added to the language dictionary.
                            if (!pena.Description.Contains("@") && !pena.Description.Contains("#")) LanguageHelper.UpdateLanguageDictionary(pena.Description);
                        }
                    }
                }
            }
            // The base method runs even when languages are disabled. UpdateLanguageChanged calls
            // its base only inside the enabled check.
            base.UpdateLanguageExpression();
        }

        public override string getIndex()
        {
            return ("trendScottPlot");
        }

        public override bool HasError
        {
            get
            {
                // NumberOfDecimals and TrendShownSettings are not consulted here, so an error
                // reported only by them does not set this flag.
                return (base.HasError || trendDefinitions.HasError || backgroundBrush.HasError || plotAreaBrush.HasError);
            }
        }

        public override void UpdateLanguageChanged()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (Pena pena in TrendDefinitions.InitialPens)
                {
                    // Overwrites each initial pen's description in place with the value looked up
                    // for it.
                    pena.Description = LanguageHelper.GetLanguageValue(pena.Description);
                }

                base.UpdateLanguageChanged();
            }
        }

        /// <summary>
        /// Validation method
        /// Validate this object
        /// </summary>
        /// <param name="errors">List of log errors</param>
        /// <param name="fileName">File name of the project</param>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // Using &= runs every validation even after one fails, so all messages reach errors.
            // The result is false if any single check returns false. filePath is not passed on to
            // the base or child validations.
            bool result = true;

            result &= base.Validate(ref errors, fileName);

            // Each child receives a section label and this object's name, which identify where the
            // problem is in its messages.
            result &= trendDefinitions.Validate("", ref errors, "Trend Configuration", Name.Text, fileName);

            result &= backgroundBrush.Validate("", ref errors, "Background", Name.Text, fileName);

            result &= plotAreaBrush.Validate("", ref errors, "PlotAreaBrush", Name.Text, fileName);

            return result;
        }

        [Browsable(false)]
        public string HTMLChartLib
        {
            get
            {
                // Loads the jqPlot core first, then its renderer and label plugins. The plugins
                // extend the core, so they must come after it.
                string result = ""; 
                result += "\n\t\t<!-- ChartLib's -->";
                result += "\n\t\t<script language=\"javascript\" type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/jquery.jqplot.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.canvasTextRenderer.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.barRenderer.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.categoryAxisRenderer.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.pointLabels.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiJqPlotPath + "/plugins/jqplot.pieRenderer.min.js\"></script>";
                return result;
            }
        }

        public override string HTMLHeadScript
        {
            get
            {
                // Extends the base head script rather than replacing it, so the base
                // initialisation runs before the pause timer is set.
                string result = base.HTMLHeadScript;
                if (this.TrendDefinitions.StartPaused)
                {
                    // When StartPaused is set, the emitted script calls Pause on the trend 100 ms
                    // after the page starts. The object's name is written unquoted as the extra
                    // setTimeout argument, so it must resolve to a script variable holding the
                    // trend.
                    result += "\n\t\t\tsetTimeout(function (trend) { trend.Pause(); }, 100, " + this.Name.Text + ");";
                }
                return result;
            }
        }

        public override string HTMLHeadCode
        {
            get
            {
                // Emits the Flot core before its time, symbol, navigation, axis label and
                // crosshair plugins. After those come the color and date-time picker scripts,
                // their stylesheets, Bootstrap and the plotter helper CSS.
                string result = "";
                result += "\n\t\t<!-- TrendLib's -->";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.time.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.symbol.min.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.navigate.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.axislabels.js\"></script>";
                result += "\n\t\t<script type=\"text/javascript\" src=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiFlotPath + "/jquery.flot.crosshair.js\"></script>";
                result += "\n\t\t<script src=\"" + this.ParentDocument.WebRelativePath + "API/tinycolor-0.9.15.min.js\"></script>\n";
                result +=       "\t\t<script src=\"" + this.ParentDocument.WebRelativePath + "API/colorPicker/js/pick-a-color-1.1.7.min.js\"></script>\n";
                result +=       "\t\t<script src=\"" + this.ParentDocument.WebRelativePath + "API/dateTimePicker/js/bootstrap-datetimepicker.min.js\"></script>\n";
                result +=       "\t\t<script src=\"" + this.ParentDocument.WebRelativePath + "API/datetime.1-1.js\"></script>\n";
                result += "\n\t\t<link rel=\"stylesheet\" href=\"" + this.ParentDocument.WebRelativePath + "API/colorPicker/css/pick-a-color-1.1.7.min.css\">";
                result += "\n\t\t<link rel=\"stylesheet\" href=\"" + this.ParentDocument.WebRelativePath + "API/bootstrap/css/bootstrap.min.css\" >";
                result += "\n\t\t<link rel=\"stylesheet\" href=\"" + this.ParentDocument.WebRelativePath + "API/dateTimePicker/css/bootstrap-datetimepicker.min.css\">";
                result += "\n\t\t<link rel=\"stylesheet\" href=\"" + this.ParentDocument.WebRelativePath + Paths.WebApiPathTrend + "/PlotterHelper.css\" />";
                result += "\n\t\t<style type='text/css'>";
                // Scoped to the element whose id is the object's name, so the zero bottom margin
                // affects only this trend's color pickers.
                result += "\n\t\t\t#" + this.Name.Text + " .pick-a-color-markup {";
                result += "\n\t\t\t\tmargin-bottom: 0px !important;";
                result += "\n\t\t\t}";
                result += "\n\t\t</style>";
                return result;
            }
        }
    }
}
