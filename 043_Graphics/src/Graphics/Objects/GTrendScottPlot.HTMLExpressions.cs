/*
 * Generates the JavaScript that a trend object puts into its web page, and releases the object's
 * child resources on disposal. The HTMLExpressions getter assembles one script string in a fixed
 * order: a document-ready block that loads history and scales, possibly with a localized tooltip,
 * and functions that push tag-driven start and end dates into the trend. It then adds a
 * ChangeScaleIcon function, a ready block for language updates from HTMLLanguageCode, and finally
 * the base class script. Dispose detaches this object's handlers from each child, then hands off
 * to the base class.
 */
using ConfigSuite.Internationalization;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        public override string HTMLExpressions
        {
            get
            {
                // The base script is read first but appended last, so everything this object
                // generates comes before it.
                string HTMLExpr = base.HTMLExpressions;
                string result = "";
                // This flag makes sure exactly one ready block calls updateHistory and initScales:
                // either the localized tooltip block sets it, or the fallback below emits the
                // block.
                bool startInitialized = false;
                string currentScreen = Name.Text;
                if (Tooltip.LogicalExpr != null)
                {
                    // For a tag-driven tooltip the flag stays false, so HTMLToolTipCode is added
                    // and the fallback ready block is still emitted.
                    if (Tooltip.LogicalExpr.HasTagExpression)
                        result += HTMLToolTipCode;
                    else if (LanguageHelper.IsLanguageEnabled && string.IsNullOrEmpty(Tooltip.Expression) == false)
                    {
                        result += "\n\t\t\t$(document).ready(function() {\n";
                        result += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        result += "\t\t\t\t" + Name.Text + ".updateHistory();\n";
                        result += "\t\t\t\t" + Name.Text + ".initScales();\n";
                        result += "\t\t\t});\n";
                        startInitialized = true;
                    }
                }

                if (!startInitialized)
                {
                    result += "\n\t\t\t$(document).ready(function() {\n";
                    result += "\t\t\t\t" + Name.Text + ".updateHistory();\n";
                    result += "\t\t\t\t" + Name.Text + ".initScales();\n";
                    result += "\t\t\t});\n";
                }

                // The date is only treated as a tag reference when it starts with "@". A null
                // value or any other value emits no function here.
                if (TrendDefinitions.TagInitialDate != null && TrendDefinitions.TagInitialDate.StartsWith("@"))
                {
                    string startDateExpression = "";
                    string startDateFunctionName = "Expr_" + Name.Text + "_TagInitialDate";
                    string tagName;
                    // Parse returns the JavaScript expression and reports the tag name through the
                    // out parameter. The trailing newline is trimmed so the expression can be
                    // wrapped on one line: a result of "X\n" becomes "(X);".
                    string startDate = ParentDocument.Parse(TrendDefinitions.TagInitialDate, out tagName, false, false).TrimEnd('\n');
                    // The key has the form "Expr_<name>_TagInitialDate$<tag>". It is passed
                    // through ParseAddExpressionTags into AddExpressionToList, which ties the
                    // generated function to that tag.
                    string startDateExpressionKey = startDateFunctionName + "$" + tagName;

                    startDate = "(" + startDate + ");";
                    startDateExpression += $"\n\t\t\tfunction {startDateFunctionName}()\n\t\t\t{{\n";
                    startDateExpression += $"\t\t\t\tvar startDate = {startDate}\n";
                    startDateExpression += "\t\t\t\tvar startDateString = startDate.toLocaleString();\n";
                    startDateExpression += "\t\t\t\tvar currentDate = func('#" + Name.Text + "_StartDate').data('date');\n";
                    // The trend is only updated when the tag's date, as a locale string, differs
                    // from the date stored on the start-date element. isUpdatingTag is true only
                    // for the duration of the UpdateStartDate call.
                    startDateExpression += "\t\t\t\tif(startDateString !== currentDate){\n";
                    startDateExpression += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = true;\n";
                    startDateExpression += "\t\t\t\t\t" + Name.Text + ".UpdateStartDate(startDate);\n";
                    startDateExpression += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = false;\n";
                    startDateExpression += "\t\t\t\t}\n";
                    // In this interpolated string "}}" produces one closing brace for the
                    // generated function.
                    startDateExpression += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(startDateExpressionKey)}');\n";
                    result += startDateExpression;
                }

                if (TrendDefinitions.TagEndDate != null && TrendDefinitions.TagEndDate.StartsWith("@"))
                {
                    string EndDateExpression = "";
                    string EndDateFunctionName = "Expr_" + Name.Text + "_TagEndDate";
                    string tagName;
                    // Same pattern as the start date, using the end-date element, UpdateEndDate
                    // and the TagEndDate key suffix.
                    string EndDate = ParentDocument.Parse(TrendDefinitions.TagEndDate, out tagName, false, false).TrimEnd('\n');
                    string EndDateExpressionKey = EndDateFunctionName + "$" + tagName;

                    EndDate = "(" + EndDate + ");";
                    EndDateExpression += "\n\t\t\tfunction " + EndDateFunctionName + "()\n\t\t\t{\n";
                    EndDateExpression += $"\t\t\t\tvar endDate = {EndDate}\n";
                    EndDateExpression += "\t\t\t\tvar endDateString = endDate.toLocaleString();\n";
                    EndDateExpression += "\t\t\t\tvar currentDate = func('#" + Name.Text + "_EndDate').data('date');\n";
                    EndDateExpression += "\t\t\t\tif(endDateString !== currentDate){\n";
                    EndDateExpression += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = true;\n";
                    EndDateExpression += "\t\t\t\t\t" + Name.Text + ".UpdateEndDate(endDate);\n";
                    EndDateExpression += "\t\t\t\t\t" + Name.Text + ".isUpdatingTag = false;\n";
                    EndDateExpression += "\t\t\t\t}\n";
                    EndDateExpression += $"\t\t\t}}\n\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(EndDateExpressionKey)}');\n";
                    result += EndDateExpression;
                }

                // The generated function is always emitted. It sets the button image and tooltip
                // from showYAxisProp, picking the multiple-scales or the single-scale image, then
                // calls showYAxis.
                result += "\tfunction ChangeScaleIcon()\n";
                result += "\t{\n";
                result += "\t\tvar button = document.getElementById('" + currentScreen + "_showYAxis');\n";
                result += "\t\tif(" + currentScreen + ".showYAxisProp) {\n";
                // Image URLs are prefixed with the document's WebRelativePath so they resolve
                // relative to the generated page.
                result += $"\t\t\tbutton.style.backgroundImage = \"url({ParentDocument.WebRelativePath}htmlImages/MultiScales.png)\";\n";
                result += "\t\t\tbutton.title = \"" + StringTable.Trend_Menu_MultipleScales + "\";\n";
                result += "\t\t}\n";
                result += "\t\telse {\n";
                result += $"\t\t\tbutton.style.backgroundImage = \"url({ParentDocument.WebRelativePath}htmlImages/SingleScale.png)\";\n";
                result += "\t\t\tbutton.title = \"" + StringTable.Trend_Menu_SingleScale + "\";\n";
                result += "\t\t}\n";
                result += "\t\t" + currentScreen + ".showYAxis();\n";
                result += "\t}\n";

                // This separate ready block appears only when HTMLLanguageCode returns text, which
                // happens only while language support is enabled.
                string languageCode = HTMLLanguageCode;
                if (string.IsNullOrEmpty(languageCode) == false)
                {
                    result += "\n\t\t\t$(document).ready(function() {\n";
                    result += languageCode;
                    result += "\t\t\t});\n";
                }

                result += HTMLExpr;

                return result;
            }
        }

        /// <summary>
        /// Returns one indented UpdateLanguage call when languages are enabled, and an empty string
        /// otherwise. The caller supplies the surrounding ready block.
        /// </summary>
        public override string HTMLLanguageCode
        {
            get
            {
                string retValue = "";
                if (LanguageHelper.IsLanguageEnabled)
                    retValue += "\t\t\t\t" + Name.Text + ".UpdateLanguage();\n";
                return retValue;
            }
        }

        /// <summary>
        /// The disposed flag turns repeat calls into no-ops. Child objects are only released when
        /// disposing is true, and each child gets the same handler types removed that this object
        /// attaches.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                if (numberOfDecimals != null)
                {
                    numberOfDecimals.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    numberOfDecimals.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    numberOfDecimals.Dispose();
                    numberOfDecimals = null;
                }
                if (trendDefinitions != null)
                {
                    trendDefinitions.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    trendDefinitions.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    // trendDefinitions additionally loses its screen-tag callback before it is
                    // disposed.
                    trendDefinitions.UnregisterOnGetScreenTag(new GTrendDefinitions.ScreenTags(GetScreenTags));
                    trendDefinitions.Dispose();
                    trendDefinitions = null;
                }
                if (trendShownSettings != null)
                {
                    trendShownSettings.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    trendShownSettings.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    // trendShownSettings is not disposed here. Its change notifications are
                    // switched off and the reference is dropped.
                    trendShownSettings.SetNotificationChanges(false);
                    trendShownSettings = null;
                }
                if (trendObject != null)
                {
                    // trendObject receives the same disposing argument that this object was given.
                    trendObject.Dispose(disposing);
                    trendObject = null;
                }
            }
            // The base class is disposed after the children, and the flag is set only after that
            // call returns.
            base.Dispose(disposing);
            disposed = true;
        }
    }
}
