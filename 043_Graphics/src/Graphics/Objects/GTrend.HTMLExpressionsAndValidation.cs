/*
 * Builds the client-side JavaScript for the trend's HTML export, keeps pen descriptions in step
 * with the language dictionary, and combines error and validation results from the trend
 * definitions and brushes. HTMLExpressions returns the generated script placed in front of the
 * base class output. That script holds a document-ready block that calls updateHistory and
 * autoScale, an optional function for each date tag expression registered through
 * AddExpressionToList, a ChangeScaleIcon function, and a language ready block taken from
 * HTMLLanguageCode. The language members do their work only while LanguageHelper.IsLanguageEnabled
 * is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Graphics.Objects.Trend;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.Base;
using Kernel.Messages;
using WPFHelpers;
using Microsoft.Research.DynamicDataDisplay.Internationalization;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using Graphics.Objects.Properties;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// The result is inputScript followed by base.HTMLExpressions, so every script generated
        /// here comes before the markup the base class produces.
        /// </summary>
        public override string HTMLExpressions
        {
            get
            {
                string retVal = "";
                string inputScript = "";
                string htmlLanguage = "", className, startDateTagExpression, endDateTagExpression, startDateTags, endDateTags, startDate, endDate,
                    startDateCallScript, endDateCallScript, startDateScript, endDateScript;

                // This flag records whether the tooltip branch has already written the ready block
                // with updateHistory and autoScale, so the fallback below does not add a second
                // one.
                bool readyScriptAdded = false;

                retVal = base.HTMLExpressions;

                if (Tooltip.LogicalExpr != null)
                {
                    if (Tooltip.LogicalExpr.HasTagExpression)
                    {
                        // Here the tooltip comes from HTMLToolTipCode and readyScriptAdded stays
                        // false, so the fallback still writes the ready block.
                        inputScript += HTMLToolTipCode;
                    }
                    else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        inputScript += "\n\t\t\t$(document).ready(function() {\n";
                        inputScript += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        inputScript += "\t\t\t\t" + Name.Text + ".updateHistory();\n";
                        inputScript += "\t\t\t\t" + Name.Text + ".autoScale();\n";
                        inputScript += "\t\t\t});\n";

                        readyScriptAdded = true;
                    }
                }

                // The fallback runs when there is no tooltip expression, when the tooltip uses a
                // tag expression, or when language is disabled. In each case the trend still gets
                // updateHistory and autoScale on load.
                if (!readyScriptAdded)
                {
                    inputScript += "\n\t\t\t$(document).ready(function() {\n";
                    inputScript += "\t\t\t\t" + Name.Text + ".updateHistory();\n";
                    inputScript += "\t\t\t\t" + Name.Text + ".autoScale();\n";
                    inputScript += "\t\t\t});\n";
                }

                // Only a value starting with "@" is turned into a tag expression, and a null or
                // plain value writes nothing. For example, a trend named Trend1 gets a function
                // called Expr_Trend1_TagInitialDate.
                if (TrendDefinitions.TagInitialDate != null && TrendDefinitions.TagInitialDate.StartsWith("@"))
                {
                    startDateTagExpression = "Expr_" + Name.Text + "_TagInitialDate";
                    // Parse returns the JavaScript expression and passes out the tags it uses.
                    // Trailing newlines are trimmed so the expression can be wrapped as "(expr);".
                    startDate = ParentDocument.Parse(TrendDefinitions.TagInitialDate, out startDateTags, false, false).TrimEnd('\n');
                    // The registered call string is the function name, a "$" and the tag list,
                    // which passes through ParseAddExpressionTags before going into
                    // AddExpressionToList.
                    startDateCallScript = startDateTagExpression + "$" + startDateTags;
                    startDate = "(" + startDate + ");";

                    startDateScript = "\n\t\t\tfunction " + startDateTagExpression + "()\n\t\t\t{\n";
                    startDateScript += "\t\t\t\tvar startDate = " + startDate + "\n";
                    startDateScript += "\t\t\t\tvar startDateString = startDate.toLocaleString();\n";
                    startDateScript += "\t\t\t\tvar currentDate = func('#" + Name.Text + "_StartDate').data('date');\n";
                    // The new date's locale string is compared with the date stored on the trend's
                    // _StartDate element. When they differ, UpdateStartDate runs with
                    // isUpdatingTag set to true. After the if, UpdateStartDate is called once more
                    // whatever the result.
                    startDateScript += "\t\t\t\tif(startDateString !== currentDate){\n";
                    startDateScript += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = true;\n";
                    startDateScript += "\t\t\t\t\t" + Name.Text + ".UpdateStartDate(startDate);\n";
                    startDateScript += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = false;\n";
                    startDateScript += "\t\t\t\t}\n";
                    startDateScript += "\t\t\t\t" + Name.Text + ".UpdateStartDate(startDate)\n";
                    startDateScript += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(startDateCallScript) + "');\n";

                    inputScript += startDateScript;
                }

                if (TrendDefinitions.TagEndDate != null && TrendDefinitions.TagEndDate.StartsWith("@"))
                {
                    // This mirrors the start-date block and reuses the JavaScript names startDate
                    // and startDateString. It reads the _EndDate element and calls UpdateEndDate
                    // instead.
                    endDateTagExpression = "Expr_" + Name.Text + "_TagEndDate";
                    endDate = ParentDocument.Parse(TrendDefinitions.TagEndDate, out endDateTags, false, false).TrimEnd('\n');
                    endDateCallScript = endDateTagExpression + "$" + endDateTags;
                    endDate = "(" + endDate + ");";

                    endDateScript = "\n\t\t\tfunction " + endDateTagExpression + "()\n\t\t\t{\n";
                    endDateScript += "\t\t\t\tvar startDate = " + endDate + "\n";
                    endDateScript += "\t\t\t\tvar startDateString = startDate.toLocaleString();\n";
                    endDateScript += "\t\t\t\tvar currentDate = func('#" + Name.Text + "_EndDate').data('date');\n";
                    endDateScript += "\t\t\t\tif(startDateString !== currentDate){\n";
                    endDateScript += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = true;\n";
                    endDateScript += "\t\t\t\t\t" + Name.Text + ".UpdateEndDate(startDate);\n";
                    endDateScript += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = false;\n";
                    endDateScript += "\t\t\t\t}\n";
                    endDateScript += "\t\t\t\t" + Name.Text + ".UpdateEndDate(startDate)\n";
                    endDateScript += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(endDateCallScript) + "');\n";

                    inputScript += endDateScript;
                }

                className = Name.Text;

                // The function name is fixed, but the button id and the object it works on come
                // from Name.Text. Depending on showYAxisProp it swaps the icon and the localized
                // title, then calls showYAxis.
                inputScript += "\tfunction ChangeScaleIcon()\n";
                inputScript += "\t{\n";
                inputScript += "\t\tvar button = document.getElementById('" + className + "_showYAxis');\n";
                inputScript += "\t\tif(" + className + ".showYAxisProp) {\n";
                inputScript += "\t\t\tbutton.style.backgroundImage = \"url(./htmlImages/MultiScales.png)\";\n";
                inputScript += "\t\t\tbutton.title = \"" + StringTable.Trend_Menu_MultipleScales + "\";\n";
                inputScript += "\t\t}\n";
                inputScript += "\t\telse {\n";
                inputScript += "\t\t\tbutton.style.backgroundImage = \"url(./htmlImages/SingleScale.png)\";\n";
                inputScript += "\t\t\tbutton.title = \"" + StringTable.Trend_Menu_SingleScale + "\";\n";
                inputScript += "\t\t}\n";
                inputScript += "\t\t" + className + ".showYAxis();\n";
                inputScript += "\t}\n";

                htmlLanguage = HTMLLanguageCode;

                // HTMLLanguageCode is empty when language is disabled, so no language ready block
                // is written in that case.
                if (!string.IsNullOrEmpty(htmlLanguage))
                {
                    inputScript += "\n\t\t\t$(document).ready(function() {\n";
                    inputScript += htmlLanguage;
                    inputScript += "\t\t\t});\n";
                }

                return inputScript + retVal;
            }
        }

        /// <summary>
        /// Returns one line that calls UpdateLanguage on the trend's script object, or an empty
        /// string when language is disabled.
        /// </summary>
        public override string HTMLLanguageCode
        {
            get
            {
                string retVal = "";
                if (LanguageHelper.IsLanguageEnabled)
                {
                    retVal += "\t\t\t\t" + Name.Text + ".UpdateLanguage();\n";
                }
                return retVal;
            }
        }

        /// <summary>
        /// Adds each pen description to the language dictionary. Empty descriptions and those
        /// containing "@" or "#" are skipped. The base method runs whether or not language is
        /// enabled.
        /// </summary>
        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (Pena p in TrendDefinitions.InitialPens)
                {
                    if (!LanguageHelper.IsLanguageEnabled || string.IsNullOrEmpty(p.Description))
                        continue;

                    if (!p.Description.Contains("@") && !p.Description.Contains("#"))
                        LanguageHelper.UpdateLanguageDictionary(p.Description);
                }
            }

            base.UpdateLanguageExpression();
        }

        /// <summary>
        /// The index is the fixed string "trend" for every instance.
        /// </summary>
        public override string getIndex()
        {
            return "trend";
        }

        /// <summary>
        /// Reports an error if the base object, the trend definitions or any of the background,
        /// plot area or toolbar brushes reports one.
        /// </summary>
        public override bool HasError
        {
            get
            {
                return base.HasError
                    || this.trendDefinitions.HasError
                    || this.backgroundBrush.HasError
                    || this.plotAreaBrush.HasError
                    || this.toolbarBrush.HasError;
            }
        }

        /// <summary>
        /// Replaces each initial pen description with its value in the current language. Unlike
        /// UpdateLanguageExpression, the base method is only called when language is enabled.
        /// </summary>
        public override void UpdateLanguageChanged()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (Pena p in this.TrendDefinitions.InitialPens)
                {
                    p.Description = LanguageHelper.GetLanguageValue(p.Description);
                }

                base.UpdateLanguageChanged();
            }
        }

        /// <summary>
        /// The &amp;= operator lets every validator run and add its messages to errors even after
        /// an earlier one fails. The result is true only if the base object, the trend definitions,
        /// the background brush and the plot area brush all pass. The section names given here
        /// label the messages for each part.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            var VFinalResult = true;

            VFinalResult &= base.Validate(ref errors, fileName);
            VFinalResult &= this.trendDefinitions.Validate("", ref errors, "Trend Configuration", this.Name.Text, fileName);
            VFinalResult &= this.backgroundBrush.Validate("", ref errors, "Background", this.Name.Text, fileName);
            VFinalResult &= this.plotAreaBrush.Validate("", ref errors, "PlotAreaBrush", this.Name.Text, fileName);

            return VFinalResult;
        }
    }
}
