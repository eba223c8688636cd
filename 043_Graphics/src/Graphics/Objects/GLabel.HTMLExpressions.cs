/*
 * Generates the client-side JavaScript for a label on an HTML screen. The HTMLExpressions getter
 * extends the base output in several steps: a write-back function when the label's expression
 * references a tag, an expression function that refreshes the label text, tooltip code, background
 * and foreground colour functions, and finally a document-ready block. That block runs the
 * language assignments from HTMLLanguageCode and the collected colour functions.
 * UpdateLanguageExpression keeps the expression's language binding in step with whether language
 * support is enabled.
 */
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace Graphics.Objects
{
	/// <summary>
	/// Class GLabel
	/// </summary>
	public partial class GLabel : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
	{
		/// <summary>
		/// Gets the HTML expressions.
		/// </summary>
		/// <value>The HTML expressions.</value>
		public override string HTMLExpressions
		{
			get
			{
				string result = base.HTMLExpressions;
				// The expression is parsed as the JavaScript statement "var a = ...;" so that the
				// referenced tag path and screen tags come back through the out parameters. The
				// tag path is split on '$' for write-back and compared with empty before the
				// refresh function is built.
				ParentDocument.ParseWithScreenTagCalls("var a = " + Expression.Expression + ";", out string tagPath, out List<string> screenTags, false, false, true);

				if (expression.LogicalExpr is not null)
				{
					// A write-back is generated only when the expression references a tag through
					// '#' or '@'.
					if (Expression.Expression.Contains('#') || Expression.Expression.Contains('@'))
					{
						if (!Expression.AssignValueToFirstTag)
						{
							result += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
						}
						else if (Expression.Expression.StartsWith('#'))
						{
							// A leading '#' marks a screen tag, so it is stripped before
							// formatting. The formatted name is trimmed only when it is not null.
							string formatted = FormatScreenTag(Expression.Expression.Substring(1));
							if (formatted != null)
							{
								formatted = formatted.Trim();
							}

							result += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
							result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + formatted + "'), GetScreenTagPropertyInfo('" + formatted + "'), '" + Name.Text + "', 'Value');\n";
							result += "\t\t\t}\n";
						}
						else
						{
							// The trailing '$' is removed so the last element is the last
							// referenced tag. For example, "Area/Speed;2$" becomes
							// ["Area/Speed;2"].
							var cleared = tagPath.TrimEnd('$').Split('$');
							string tag = cleared[cleared.Length - 1];
							// The text after the final ';' must parse as an integer offset,
							// otherwise no write-back is emitted. For "Area/Speed;2" this gives
							// offset 2, tag "Area/Speed", and the lookup uses "Speed".
							if (int.TryParse(tag.Substring(tag.LastIndexOf(";") + 1), out int offset))
							{
								tag = tag.Substring(0, tag.LastIndexOf(";"));

								var currentTagObject = Kernel.Tag.TagManager.GetITag(tag.Substring(tag.LastIndexOf("/") + 1));
								// String-typed tags, or names the tag manager cannot resolve, get
								// no write-back function.
								if (currentTagObject != null && currentTagObject.Type != Kernel.Tag.EnumTagType.String)
								{
									result += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
									result += "\t\t\t\tWriteTag(\"" + tag + "\", " + offset + ", '" + Name.Text + "', 'Value');\n";
									result += "\t\t\t}\n";
								}
							}
						}
					}
				}

				if (tagPath != string.Empty)
				{
					string indent = string.Empty;
					if (Expression.LogicalExpr is null)
					{
						Expression.Container = this;
					}

					if (Expression.LogicalExpr is not null)
					{
						// The right-hand side is taken from the generated JavaScript for the
						// logical expression, after "var a = " or, failing that, after the first
						// "=". For example, "var a = x + 1;" yields "x + 1".
						var logical = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Expression.LogicalExpr?.FunctionName), false);

						int startFormat = logical.IndexOf("var a = ");
						int skip = "var a = ".Length;
						if (startFormat < 0)
						{
							startFormat = logical.IndexOf("=");
							skip = "=".Length;
						}

						string exp = logical.Substring(startFormat + skip).Trim().TrimEnd(';');

						var name = "Expr_" + Name.Text + "_Text";
						var function = "\t\t\tfunction " + name + "()\n\t\t\t{\n";
						function += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");
						// When screen tags are present, the innerHTML assignment is indented one
						// extra tab.
						if (screenTags.Count > 0)
						{
							indent = "\t";
						}

						// Float results are formatted with the label's NumberOfDecimals. Integer
						// results go through the integer parser, and other types are left as they
						// are.
						if (GetTagType(Expression.Expression) == nameof(Kernel.Tag.EnumTagType.Float))
						{
							exp = ParseTagFloatHtml(exp, NumberOfDecimals.Value);
						}
						else if (GetTagType(Expression.Expression) == nameof(Kernel.Tag.EnumTagType.Integer))
						{
							exp = ParseTagIntHtml(exp);
						}

						string value = $"ValueWithLowQuality({exp}, '{tagPath}')";
						function += indent + "\t\t\t\tdocument.getElementById('" + Name.Text + "_Text').innerHTML = (";
						function += value + ");\n";
						// The function is registered under its name joined to the tag path with
						// '$'.
						function += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(name + "$" + tagPath) + "');\n";
						result += function;
					}
				}

				if (Tooltip.LogicalExpr is not null && Tooltip.LogicalExpr.HasTagExpression)
				{
					result += HTMLToolTipCode;
				}

				// Background and Foreground add the names of their generated functions to this
				// list. Those functions are then called inside the ready block.
				List<string> destinationObjectList = new List<string>();
				result += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref destinationObjectList);
				result += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref destinationObjectList);
				string jsTooltipCodes = HTMLLanguageCode;

				// The ready block is emitted only when there are colour functions or language code
				// to run.
				if (destinationObjectList.Count > 0 || !string.IsNullOrEmpty(jsTooltipCodes))
				{
					result += "\n\t\t\t$(document).ready(function() {\n";
					if (!string.IsNullOrEmpty(jsTooltipCodes))
					{
						result += jsTooltipCodes;
					}

					foreach (string functionName in destinationObjectList)
					{
						result += "\t\t\t" + functionName + "();\n";
					}

					result += "\t\t\t});\n";
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the HTML language code.
		/// </summary>
		/// <value>The HTML language code.</value>
		public override string HTMLLanguageCode
		{
			get
			{
				string lang = string.Empty;
				string document = this.Name.Text;

				if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
				{
					if (!string.IsNullOrEmpty(Expression.Expression))
					{
						// Language text replaces the label text only for literal expressions,
						// since tag-based text comes from the expression function.
						if (!Expression.Expression.Contains('#') && !Expression.Expression.Contains('@'))
						{
							lang = "\t\t\t\tdocument.getElementById('" + document + "_Text').innerHTML = " + Kernel.Helpers.LanguageHelper.GetHtmlLanguegeValue(Expression.Expression, true);
						}
					}

					if (!string.IsNullOrEmpty(Tooltip.Expression))
					{
						// The tooltip's logical expression is created on demand before
						// HasTagExpression is read.
						if (Tooltip.LogicalExpr == null)
						{
							Tooltip.UpdateLanguageExpression(Tooltip.Expression);
						}

						if (!Tooltip.LogicalExpr.HasTagExpression)
						{
							lang += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + Kernel.Helpers.LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
						}
					}
				}

				return lang;
			}
		}

		/// <summary>
		/// Gets the index.
		/// </summary>
		/// <returns>System.String.</returns>
		public override string getIndex()
		{
			return "label";
		}

		/// <summary>
		/// Updates the language expression.
		/// </summary>
		public override void UpdateLanguageExpression()
		{
			if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
			{
				// When language support is enabled, a language expression is built only if none
				// exists and the expression is non-empty, and the dictionary is refreshed either
				// way.
				if (expression.LogicalExpr is null)
				{
					if (!string.IsNullOrEmpty(expression.Expression))
					{
						expression.UpdateLanguageExpression(expression.Expression);
					}
				}

				expression.UpdateLanguageDictionary();
			}
			else
			{
				if (expression.LogicalExpr is not null)
				{
					// When language support is disabled, a logical expression without tag markers
					// is removed and cleared, while tag-based ones are kept.
					if (!expression.Expr.Contains('@') && !expression.Expr.Contains('#'))
					{
						base.RemoveExpr(expression.LogicalExpr);
						expression.UpdateLanguageExpression(null);
					}
				}
			}
			base.UpdateLanguageExpression();
		}
	}
}
