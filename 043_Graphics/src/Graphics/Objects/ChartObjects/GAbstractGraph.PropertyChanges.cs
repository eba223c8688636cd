/*
 * Routes property notifications from the chart's child property objects (title, config, legend,
 * decimals) into the graph's own change tracking, and ignores the listed bookkeeping notifications
 * so they do not mark the chart as changed. ProcessPropertyChanging reports the coming change
 * through SetChanging. For the title and legend objects it uses a chart-prefixed name.
 * ProcessPropertyChanged then syncs the background and plot-area brushes, warns on non-positive
 * axis intervals, calls SetChanged and may refresh the preview. Senders that are not handled here
 * go to the base class.
 */
using Graphics.Objects.Properties;

namespace Graphics.Objects.ChartObjects {
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals {

        protected override void ProcessPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // A title change does not return here, so the brush-sync branches below can still run
            // for the same event.
            if (sender == Title && e.PropertyName != "IsCommonPropertyEqual") {
                UpdateTitle();
                SetChanged("Title");
            }
            // The brush is only reassigned when both objects exist and their selected brushes
            // differ.
            if (e.PropertyName == "BackgroundColor") {
                if (chartConfig.BackgroundBrush != null && chartConfig.BackgroundColor != null
                        && chartConfig.BackgroundBrush.SelectedBrush != chartConfig.BackgroundColor.SelectedBrush)
                    chartConfig.BackgroundBrush.SelectedBrush = chartConfig.BackgroundColor.SelectedBrush;
            } else if (e.PropertyName == "PlotAreaColor") {
                if (chartConfig.PlotAreaBrush != null && chartConfig.PlotAreaColor != null
                        && chartConfig.PlotAreaBrush.SelectedBrush != chartConfig.PlotAreaColor.SelectedBrush)
                    chartConfig.PlotAreaBrush.SelectedBrush = chartConfig.PlotAreaColor.SelectedBrush;
            }
            // Every event from these senders returns inside this block, so none of them reaches
            // the base handler.
            if (sender == Config || sender == LegendFormat || sender == TitleHorizontalAlignment || sender == TitleFormat || sender == LegendSize.Height || sender == LegendSize.Width) {
                // These notifications end processing without SetChanged or a preview update.
                if (e.PropertyName == "SelectedSerie"
                        || e.PropertyName == "SeriesIndex"
                        || e.PropertyName == "SerieVisibility"
                        || e.PropertyName == "ColorVisibility"
                        || e.PropertyName == "PieVisibility"
                        || e.PropertyName == "IsCommonPropertyEqual"
                        || e.PropertyName == "RemovingCategory"
                        || e.PropertyName == "ConfigIsEnabled")
                    return;
                // A zero or negative interval only logs a warning naming the document. The value
                // stays, and the change is still recorded below.
                if ((e.PropertyName == "IntervalAxisX" && Config.IntervalAxisX.Value <= 0)
                        || (e.PropertyName == "IntervalAxisY" && Config.IntervalAxisY.Value <= 0))
                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, new Kernel.Messages.MessageData(ConfigSuite.Internationalization.StringTable.GAbstractGraph_NegativeIntervalAxis, ParentDocument.Name));
                // Brushes are rebuilt only after defaults were applied and while the parent
                // document has unsaved changes.
                if (defaultsApplied && ParentDocument != null && ParentDocument.IsDirty)
                    updateBrushes(false);
                SetChanged(e.PropertyName);
                // During application validation or while subscribed, the change is recorded but
                // the preview is not refreshed.
                if (Kernel.Logic.LogicalCompiler.ValidatingApplication || IsSubscribed)
                    return;
                UpdatePreview();
                return;
            }
            if (sender == numberOfDecimals) {
                SetChanged("NumberOfDecimals");
                return;
            }
            base.ProcessPropertyChanged(sender, e);
        }

        protected override void ProcessPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e) {
            if (sender == Title) {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging("ChartTitle");
            } else if (sender == TitleHorizontalAlignment) {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging("ChartTitleHorizontalAlignment");
            } else if (sender == TitleFormat) {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging("ChartTitleFormat");
            } else if (sender == LegendFormat) {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging("ChartLegendFormat");
            } else if (sender == LegendSize.Height || sender == LegendSize.Width) {
                if (e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging("ChartLegendSize");
            } else if (sender == Config) {
                if (e.PropertyName != "SelectedSerie" && e.PropertyName != "SeriesIndex" && e.PropertyName != "SerieVisibility" && e.PropertyName != "ColorVisibility" && e.PropertyName != "PieVisibility" && e.PropertyName != "IsCommonPropertyEqual")
                    SetChanging(e.PropertyName);
            } else if (sender == numberOfDecimals) {
                SetChanging("NumberOfDecimals");
            } else {
                base.ProcessPropertyChanging(sender, e);
            }
        }

        /// <summary>
        /// Builds a GPropBrush from an editor brush by copying its selected brush, dynamic colors,
        /// expression text and dynamic flag.
        /// </summary>
        public GPropBrush PropBrushToGPropBrush(Editors.PropertyObjects.PropBrush propBrush) {
			var propBrushReturn = new GPropBrush();
			propBrushReturn.SelectedBrush = propBrush.SelectedBrush;
			// A dynamic brush starts with a "_default_" entry holding the selected brush, placed
			// ahead of any copied entries.
			if (propBrush.IsDynamic) {
				var item = new WPFHelpers.Controls.DynamicColorColumns { Value = "_default_" };
				item.Color = propBrush.SelectedBrush;
				propBrushReturn.DynamicColors = new WPFHelpers.Collections.PHIObservableCollectionWpf<WPFHelpers.Controls.DynamicColorColumns>();
				propBrushReturn.DynamicColors.Add(item);
			}

			if (propBrush.DynamicColors != null) {
				// Entries are cloned, so later edits to the result do not touch the editor brush's
				// items.
				foreach (var el in propBrush.DynamicColors)
					propBrushReturn.DynamicColors.Add(el.Clone() as WPFHelpers.Controls.DynamicColorColumns);
			}

			// The expression holder is created if missing so that its text can be set on the next
			// line.
			if (propBrushReturn.Expression == null)
				propBrushReturn.Expression = new GExpr();
			propBrushReturn.Expression.Expression = propBrush.Expression;
			propBrushReturn.IsDynamic = propBrush.IsDynamic;
			return propBrushReturn;

		}


        /// <summary>
        /// Extends the base export list with a function for the chart title when the title needs
        /// evaluation at runtime.
        /// </summary>
        public override System.Collections.Generic.IList<WPFHelpers.Compilers.CsToJsObject> CsToJsObjectsList
		{
			get {
				System.Collections.Generic.IList<WPFHelpers.Compilers.CsToJsObject> returnList = base.CsToJsObjectsList;
				string errorMsg = "";
				// The title expression is wrapped as a variable assignment so that the document
				// parser can translate it. Trailing newlines are trimmed from the result.
				string html = "var a = " + Title.Expression + ";";
				html = ParentDocument.Parse(html, out errorMsg, false, false).TrimEnd('\n');
				// An entry is produced only when parsing reported an error or the expression
				// contains '@'. Otherwise the base list is returned unchanged.
				if (!string.IsNullOrEmpty(errorMsg) || Title.Expression.Contains('@')) {
					// A title already in error is logged and flags the document as failed instead
					// of being exported.
					if (Title.HasError) {
						Kernel.Exceptions.ExprNotExecutedExpection exception = new(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, Name.Text, Title.PropertyName, Title.Error));
						Editors.AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(exception, ParentDocument);
						ParentDocument.HasError = true;
					}
					else {
						// The function name comes from the title's logical unit, and its result is
						// assigned to the title's first tag.
						returnList.Add(new WPFHelpers.Compilers.CsToJsObject(GenerateCsToJsFunctionName((Title.LogicalExpr as Kernel.Logic.ILogicalUnit).FunctionName), html, Title.AssignValueToFirstTag, "void"));
					}
				}
				return returnList;
			}
		}
    }
}
