/*
 * Resets a chart graph's visual settings to their configured initial values, subscribes the graph
 * and its dynamic brushes to an engine, and resolves tag-driven colors at runtime.
 * SetObjectInitValues restores each setting, redraws the grid, title style and legend only where a
 * value differed, and then calls the FinalizeReloadChart hook. Subscribe stores the engine,
 * flushes queued log entries, force-subscribes the dynamic axis, plot area and background brushes,
 * and, when activating at runtime, calls UpdateDynamicColors. That method relies on
 * UpdateDynamicExpression to replace a brush expression with a tag's current value.
 * CollectTagLeaves walks a tag group depth-first and unsubscribes its leaf members.
 */
using System.Collections.Generic;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region IGraphical implementation
        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();

            // The background is always reset and pushed straight to the chart control, whatever
            // its current value.
            Config.BackgroundColor.SelectedBrush = Config.BackgroundColor.InitialValue;
            _chart.Background = Config.BackgroundColor.SelectedBrush;
            Config.PlotAreaBrush.SelectedBrush = Config.PlotAreaBrush.InitialValue;
            Config.PlotAreaColor.SelectedBrush = Config.PlotAreaColor.InitialValue;

            if (titleExpression != null)
            {
                // The title text is restored only when no tag expression drives it, so a tag-bound
                // title keeps its runtime text.
                if (titleExpression.LogicalExpr == null || !titleExpression.LogicalExpr.HasTagExpression)
                {
                    titleExpression.Expression = titleExpression.InitialValue;
                    UpdateTitle();
                }
            }

            if (Config.ShowGridBorder.Value != Config.ShowGridBorder.InitialValue)
            {
                Config.ShowGridBorder.Value = Config.ShowGridBorder.InitialValue;
                updateGridBorder(Config.ShowGridBorder.Value);
            }

            if (Config.ShowVerticalLines.Value != Config.ShowVerticalLines.InitialValue
                || Config.ShowHorizontalLines.Value != Config.ShowHorizontalLines.InitialValue)
            {
                Config.ShowVerticalLines.Value = Config.ShowVerticalLines.InitialValue;
                Config.ShowHorizontalLines.Value = Config.ShowHorizontalLines.InitialValue;
                updateGridLinesVisibility();
            }

            // The flag gathers alignment and format changes so that updateTitleStyle runs once
            // even when both changed.
            bool flag = false;
            if (TitleHorizontalAlignment.SelectedIndex != TitleHorizontalAlignment.InitialValue)
            {
                TitleHorizontalAlignment.SelectedIndex = TitleHorizontalAlignment.InitialValue;
                flag = true;
            }
            // The return value of UpdateInitialValues is treated as a changed indicator, the same
            // way as the comparisons above.
            if (TitleFormat.UpdateInitialValues())
            {
                flag = true;
            }
            if (flag)
            {
                updateTitleStyle();
            }

            // Width, height and format changes are merged into one flag, so the legend is rebuilt
            // at most once.
            bool legendChanged = false;
            if (LegendSize.Width.Value != LegendSize.Width.InitialValue)
            {
                LegendSize.Width.Value = LegendSize.Width.InitialValue;
                legendChanged = true;
            }
            if (LegendSize.Height.Value != LegendSize.Height.InitialValue)
            {
                LegendSize.Height.Value = LegendSize.Height.InitialValue;
                legendChanged = true;
            }
            if (LegendFormat.UpdateInitialValues())
            {
                legendChanged = true;
            }
            if (legendChanged)
            {
                // The legend is rebuilt with null here, whereas UpdateDynamicColors passes the
                // converted axis brush.
                updateLegend(null);
            }

            FinalizeReloadChart();
        }
        #endregion

        #region RuntimeCreation
        /// <summary>
        /// Empty virtual hook for derived graphs to override.
        /// </summary>
        protected virtual void InitReloadChart()
        {
        }

        protected virtual void FinalizeReloadChart()
        {
        }
        #endregion

        #region Subscription
        public override void Subscribe(IEngine eng, bool activate)
        {
            // The engine is stored before the base and Config subscriptions run.
            engine = eng;
            base.Subscribe(eng, activate);
            Config.Subscribe(eng, activate, this);

            // Each queued entry is an object array with the severity at index 0 and the message at
            // index 1. The list is cleared afterwards, so a later Subscribe call does not log the
            // same entries again.
            if (Config.ToLog != null && Config.ToLog.Count > 0)
            {
                foreach (object[] array in Config.ToLog)
                {
                    RuntimeLogger.Log((ConfigSuite.ProjectSettings.LogLevel.MessageSeverity)array[0], RuntimeSource.System, (string)array[1]);
                }
                Config.ToLog.Clear();
            }

            // Only dynamic brushes are force-subscribed, each with this graph as handler and with
            // the parent document and compiled object for resolving tags.
            if (Config.AxisBrush != null && Config.AxisBrush.IsDynamic)
            {
                Config.AxisBrush.ForceSubscribeDynamic(eng, activate, this, ParentDocument, CompiledObject);
            }
            if (Config.PlotAreaBrush != null && Config.PlotAreaBrush.IsDynamic)
            {
                Config.PlotAreaBrush.ForceSubscribeDynamic(eng, activate, this, ParentDocument, CompiledObject);
            }
            if (Config.BackgroundBrush != null && Config.BackgroundBrush.IsDynamic)
            {
                Config.BackgroundBrush.ForceSubscribeDynamic(eng, activate, this, ParentDocument, CompiledObject);
            }

            // Colors are resolved only while activating in runtime mode, not on deactivation.
            if (activate && ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                UpdateDynamicColors();
            }

            titleExpression.SubscribeQualities(eng, activate);
        }
        #endregion

        #region Colors
        public void UpdateDynamicColors()
        {
            // Returns without changes outside runtime or before Config exists.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime || Config == null)
            {
                return;
            }

            // For each color and brush pair, the color's expression supplies the tag name and the
            // brush receives that tag's value. The axis brush is also handed to the legend.
            if (Config.AxisColor != null && Config.AxisBrush != null && Config.AxisBrush.IsDynamic)
            {
                UpdateDynamicExpression(Config.AxisColor.Expression, Config.AxisBrush);
                updateLegend(Config.AxisBrush.ConvertToBrush(true));
            }

            if (Config.PlotAreaColor != null && Config.PlotAreaBrush != null && Config.PlotAreaBrush.IsDynamic)
            {
                UpdateDynamicExpression(Config.PlotAreaColor.Expression, Config.PlotAreaBrush);
                createPlotAreaStyle(Config.PlotAreaBrush.ConvertToBrush(true));
            }

            if (Config.BackgroundColor != null && Config.BackgroundBrush != null && Config.BackgroundBrush.IsDynamic)
            {
                UpdateDynamicExpression(Config.BackgroundColor.Expression, Config.BackgroundBrush);
                _chart.Background = Config.BackgroundBrush.ConvertToBrush(true);
            }
        }

        public void UpdateDynamicExpression(string tagName, GPropBrush gPropBrush)
        {
            // Nothing happens when the brush has no expression to write into or the tag name is
            // empty.
            if (gPropBrush.Expression == null || string.IsNullOrEmpty(tagName))
            {
                return;
            }
            // A leading '@' is simply stripped, so "@Tank1" becomes "Tank1". A leading '#' is
            // instead resolved by the brush into a screen tag name.
            if (tagName.StartsWith('@'))
            {
                tagName = tagName.Substring(1);
            }
            else if (tagName.StartsWith('#'))
            {
                tagName = gPropBrush.GetScreenTagName(tagName, ParentDocument, CompiledObject);
            }
            tagName = TagKey.FormatTagName(tagName);
            // The tag's ".Value" property is looked up, for example "Tank1.Value", and its value's
            // string form becomes the brush expression.
            ITagProperty tagProperty = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(tagName + ".Value"), false);
            gPropBrush.Expression.Expression = tagProperty.Value.ToString();
        }
        #endregion

        #region Tag members
        private void CollectTagLeaves(string groupPath)
        {
            // A group path with no members is itself treated as a leaf and unsubscribed.
            string[] tagMembers = ViewerTagManager.GetTagMembers(groupPath);
            if (tagMembers.Length == 0)
            {
                UnsubscribeRuntimeItem(groupPath);
                return;
            }
            string[] array = tagMembers;
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                // Members without children are unsubscribed directly, while the others are
                // recursed into. As a result, each branch member's children are fetched twice,
                // once here and once inside the recursive call.
                if (ViewerTagManager.GetTagMembers(text).Length == 0)
                {
                    this.UnsubscribeRuntimeItem(text);
                }
                else
                {
                    this.CollectTagLeaves(text);
                }
            }
        }
        #endregion
    }
}
