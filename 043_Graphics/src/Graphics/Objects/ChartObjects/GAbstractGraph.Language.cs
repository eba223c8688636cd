/*
 * Converts WPF brushes into CSS color strings and keeps the chart's title and series names in step
 * with the language dictionary. UpdateLanguageExpression registers texts with the dictionary while
 * language support is on, and drops the title's language expression when it is off.
 * UpdateLanguageChanged then writes translated values into the chart title and legend items.
 */
using System;
using System.Windows.Media;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects.ChartObjects
{
	public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
	{
		public string GetHTMLBrushWithOpacity(Brush brush)
		{
			if (brush == null)
				return "";

			if (brush is SolidColorBrush)
			{
				// Scales the alpha byte to 0–1 (255 gives 1; 128 gives 0.50196, written "0.502");
				// the comma replacement keeps a dot decimal point under comma cultures.
				double opacity = 0.00392156862745098 * ((SolidColorBrush)brush).Color.A;
				return "rgba(" + ((SolidColorBrush)brush).Color.R + ", " + ((SolidColorBrush)brush).Color.G + ", " + ((SolidColorBrush)brush).Color.B + ", " + (Math.Round(opacity, 4)).ToString().Replace(",", ".") + ")";
			}
			else if (brush is GradientBrush)
			{
				// Only gradient stops 0 and 1 are read; any further stops are ignored.
				Color firstColor;
				if (brush is LinearGradientBrush)
					firstColor = ((LinearGradientBrush)brush).GradientStops[0].Color;
				else
					firstColor = (((RadialGradientBrush)brush).GradientStops)[0].Color;

				double firstOpacity = 0.00392156862745098 * firstColor.A;
				String style = "";
				if (brush is LinearGradientBrush)
				{
					// Defaults to "to right"; it becomes "to bottom" only when EndPoint X
					// truncates to 0 and Y is exactly 1, e.g. (0, 1). StartPoint is not consulted.
					style = "to right";
					var endPoint = ((LinearGradientBrush)brush).EndPoint;
					if ((int)endPoint.X == 0)
					{
						if (endPoint.Y == 1)
							style = "to bottom";
					}
				}

				Color secondColor;
				if (brush is LinearGradientBrush)
					secondColor = (((LinearGradientBrush)brush).GradientStops)[1].Color;
				else
					secondColor = (((RadialGradientBrush)brush).GradientStops)[1].Color;

				double secondOpacity = 0.00392156862745098 * secondColor.A;
				string color1 = "rgba(" + firstColor.R + ", " + firstColor.G + ", " + firstColor.B + ", " + (Math.Round(firstOpacity, 4)).ToString().Replace(",", ".") + ")";
				string color2 = "rgba(" + secondColor.R + ", " + secondColor.G + ", " + secondColor.B + ", " + (Math.Round(secondOpacity, 4)).ToString().Replace(",", ".") + ")";

				if (brush is LinearGradientBrush)
					return string.Format("linear-gradient({0}, {1}, {2})", style, color1, color2);
				else
					return string.Format("radial-gradient({0}, {1})", color1, color2);
			}
			else
			{
				// Brushes that are neither solid nor gradient fall back to black.
				return "#000000";
			}
		}
		public override void UpdateLanguageExpression()
		{
			if (LanguageHelper.IsLanguageEnabled)
			{
				// Builds the title's language expression from its raw text only when none exists
				// yet.
				if (titleExpression.LogicalExpr == null && !string.IsNullOrEmpty(titleExpression.Expression))
					titleExpression.UpdateLanguageExpression(titleExpression.Expression);

				titleExpression.UpdateLanguageDictionary();

				foreach (var serie in Config.Series)
				{
					if (LanguageHelper.IsLanguageEnabled)
					{
						if (!string.IsNullOrEmpty(serie.NameSerie))
						{
							// Series names containing '@' or '#' are not added to the dictionary.
							if (!serie.NameSerie.Contains('@') && !serie.NameSerie.Contains('#'))
							{
								LanguageHelper.UpdateLanguageDictionary(serie.NameSerie);
							}
						}
					}
				}
			}
			else if (titleExpression.LogicalExpr != null)
			{
				// With language off, a title containing neither '@' nor '#' has its language
				// expression removed and cleared.
				string tmpStr1 = titleExpression.Expr;
				if (!tmpStr1.Contains('@'.ToString()))
				{
					string tmpStr2 = titleExpression.Expr;
					if (!tmpStr2.Contains('#'.ToString()))
					{
						RemoveExpr(titleExpression.LogicalExpr);
						titleExpression.UpdateLanguageExpression(null);
					}
				}
			}

			base.UpdateLanguageExpression();
		}

		public override void UpdateLanguageChanged()
		{
			if (LanguageHelper.IsLanguageEnabled)
			{
				if (titleExpression.IsLanguage)
					_chart.Title = LanguageHelper.GetLanguageValue(titleExpression.Expr);
				foreach (System.Windows.Controls.DataVisualization.Charting.LegendItem item in _chart.LegendItems)
				{
					string str = item.Content.ToString();
					// Legend texts starting with '@' or '#' are left untranslated.
					if (!str.StartsWith('@') && !str.StartsWith('#'))
						item.Content = LanguageHelper.GetLanguageValue(str);
				}
				// The base update runs only while language support is enabled.
				base.UpdateLanguageChanged();
			}
		}
	}
}
