/*
 * Builds JavaScript text that an HTML export embeds to drive a graphic object's visibility,
 * enabled state, size, position and tooltip from its expressions. Tag-bound visible and enabled
 * expressions become named functions that are registered through AddExpressionToList. Literal
 * expressions become direct setter calls. Size and location expressions that are not plain numbers
 * also get resize scripts. The tooltip expression is parsed, formatted by tag type and wrapped in
 * a function that sets the element's title. The remaining script properties return empty strings
 * here and are virtual, so derived objects can supply their own text.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ServiceCommonTypes;
using System.Resources;
using System.Windows.Controls;
using System.Windows;
using Graphics.Dialogs;

namespace Graphics.Objects
{

	public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, IPropertyGridHelper, IObjectSecurity, ICommomProperties
	{
		#region Functions

		/// <summary>
		/// The script is assembled in a fixed order: the visible function, the enable function, the
		/// literal setters, the resize scripts and then the tag scripts for Left, Top, Height and
		/// Width.
		/// </summary>
		[Browsable(false), HideProperty]
		public virtual string HTMLExpressions
		{
			get
			{
				string name = Name.Text;
				var str = new System.Text.StringBuilder();
				double tValue;

				bool hasTagExprEnable = isEnabled.LogicalExpr != null && isEnabled.LogicalExpr.HasTagExpression;
				string exprIsEnableAsync = "Expr_" + name + "_Enabled";

				#region Visible Tag
				if (isVisible.LogicalExpr != null && isVisible.LogicalExpr.HasTagExpression)
				{
					string exprIsVisibleAsync = "Expr_" + name + "_Visible";
					string strVisible = "\t\t\tfunction " + exprIsVisibleAsync + "()\n\t\t\t{\n";

					// One trailing semicolon is removed so the expression can be wrapped in
					// parentheses later; for example "@A > 1;" becomes "@A > 1".
					string exprVisible = isVisible.Expression.TrimEnd();
					if (exprVisible.TrimEnd().EndsWith(";"))
					{
						exprVisible = exprVisible.Remove(exprVisible.Length - 1, 1);
					}

					string functionIn;
					List<string> componentNamesIn;
					// The parser returns a suffix that is appended after "$" to form the
					// registered name, and the component names that the generated code must verify
					// first.
					exprVisible = ParentDocument.ParseWithScreenTagCalls(exprVisible, out functionIn, out componentNamesIn, false, false, true).TrimEnd('\n');
					// Only the visible expression passes through ReplaceZeroOnLowQuality; the
					// enable expression below does not.
					exprVisible = ReplaceZeroOnLowQuality(exprVisible);

					string visibleExprName = exprIsVisibleAsync + "$" + functionIn;
					// Converting the result to an upper-case string lets one test accept both a
					// boolean and the number 1. A value of true gives "TRUE" and 1 gives "1", and
					// either sets visible; any other value leaves it false.
					exprVisible = "(" + exprVisible + ").toString().toUpperCase()";

					strVisible += "\t\t\t\tvar visible = true;\n";
					strVisible += ParentDocument.VerifyHTMLScreenTags(componentNamesIn.ToArray(), "\t\t\t\t");

					// An opening brace is emitted only when components were found, so the
					// assignment and setter sit after the checks from VerifyHTMLScreenTags. The
					// matching closing brace below depends on the same count.
					if (componentNamesIn.Count > 0)
					{
						strVisible += "\t\t\t\t{\n";
					}

					strVisible += "\t\t\t\tvisible = " + exprVisible + ".trim() === \"TRUE\" || " + exprVisible + ".trim() == \"1\";\n";
					strVisible += "\n\t\t\t\t" + name + ".set_IsVisible(visible);\n";

					if (componentNamesIn.Count > 0)
					{
						strVisible += "\t\t\t\t}\n";
					}

					strVisible += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(visibleExprName) + "');\n";
					str.Append(strVisible);
				}
				#endregion

				#region Enable Tag
				if (hasTagExprEnable)
				{
					string strEnable = "\t\t\tfunction " + exprIsEnableAsync + "()\n\t\t\t{\n";

					string exprEnable = isEnabled.Expression.TrimEnd();
					if (exprEnable.TrimEnd().EndsWith(";"))
					{
						exprEnable = exprEnable.Remove(exprEnable.Length - 1, 1);
					}

					string functionIn;
					List<string> componentNamesIn;
					exprEnable = ParentDocument.ParseWithScreenTagCalls(exprEnable, out functionIn, out componentNamesIn, false, false, true).TrimEnd('\n');

					string enableExprName = exprIsEnableAsync + "$" + functionIn;
					exprEnable = "(" + exprEnable + ").toString().toUpperCase()";

					strEnable += "\t\t\t\tvar enable = true;\n";
					strEnable += ParentDocument.VerifyHTMLScreenTags(componentNamesIn.ToArray(), "\t\t\t\t");

					if (componentNamesIn.Count > 0)
					{
						strEnable += "\t\t\t\t{\n";
					}

					strEnable += "\t\t\t\tenable = " + exprEnable + ".trim() === \"TRUE\" || " + exprEnable + ".trim() == \"1\";\n";
					strEnable += "\n\t\t\t\t" + name + ".set_IsEnabled(enable);\n";

					if (componentNamesIn.Count > 0)
					{
						strEnable += "\t\t\t\t}\n";
					}

					strEnable += "\t\t\t}\n";

					#region VisibleContainer && EnableContainer
					// For GGrouping, registration of the enable function is wrapped in a window
					// load handler, so it runs only after the page has loaded.
					if (this is GGrouping)
					{
						strEnable += "\t\t\t$(window).load(function() {\n\t";
					}
					#endregion

					strEnable += "\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(enableExprName) + "');\n";

					#region VisibleContainer && EnableContainer
					if (this is GGrouping)
					{
						strEnable += "\t\t\t});\n";
					}
					#endregion

					str.Append(strEnable);
				}
				#endregion

				#region Visible & Enable Functions
				// A non-tag expression with no '@' or '#' is written as a literal in lower case;
				// for example "True" becomes set_IsVisible(true).
				if (!isVisible.ExpressionBool)
				{
					if (!isVisible.Expression.Contains('@') && !isVisible.Expression.Contains('#'))
					{
						str.Append("\t\t\t" + name + ".set_IsVisible(" + isVisible.Expression.ToLower() + ");\n");
					}
				}

				if (!isEnabled.ExpressionBool)
				{
					if (!isEnabled.Expression.Contains('@') && !isEnabled.Expression.Contains('#'))
					{
						str.Append("\t\t\t" + name + ".set_IsEnabled(" + isEnabled.Expression.ToLower() + ");\n");
					}
				}
				#endregion

				#region Left & Top
				// An empty expression, or one that parses as a double such as "120", is a fixed
				// value and gets no resize script. BuildTagScript below is still called for all
				// four.
				tValue = 0d;

				if (!string.IsNullOrEmpty(Size._HeightTag.Expression) && !double.TryParse(Size._HeightTag.Expression, out tValue))
				{
					str.Append(BuildResizeScript("Height", Size._HeightTag.Expression));
				}

				if (!string.IsNullOrEmpty(Size._WidthTag.Expression) && !double.TryParse(Size._WidthTag.Expression, out tValue))
				{
					str.Append(BuildResizeScript("Width", Size._WidthTag.Expression));
				}

				if (!string.IsNullOrEmpty(Location._TopTag.Expression) && !double.TryParse(Location._TopTag.Expression, out tValue))
				{
					str.Append(BuildResizeScript("Top", Location._TopTag.Expression));
				}

				if (!string.IsNullOrEmpty(Location._LeftTag.Expression) && !double.TryParse(Location._LeftTag.Expression, out tValue))
				{
					str.Append(BuildResizeScript("Left", Location._LeftTag.Expression));
				}

				str.Append(BuildTagScript(Location._LeftTag.Expression, "Left"));
				str.Append(BuildTagScript(Location._TopTag.Expression, "Top"));
				str.Append(BuildTagScript(Size._HeightTag.Expression, "Height"));
				str.Append(BuildTagScript(Size._WidthTag.Expression, "Width"));
				#endregion

				return str.ToString();
			}
		}

		#region Functions scripts
		/// <summary>
		/// The base implementations of these script hooks contribute nothing to the page.
		/// </summary>
		[Browsable(false)]
		public virtual string HTMLScreenTagChanged
		{
			get
			{
				return "";
			}
		}
		[Browsable(false)]
		public virtual string HTMLScreenTagExpressions
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public virtual string HTMLLanguageCode
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public virtual string HTMLToolTipPrefix
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public virtual string HTMLToolTipCode
		{
			get
			{
				var str = new System.Text.StringBuilder();
				// This function name and the parser's suffix form the name registered with
				// AddExpressionToList.
				string func = "Expr_" + Name.Text + "_ToolTip";

				string flaRetVal;
				string expr = ParentDocument.Parse(Tooltip.Expression, out flaRetVal, false, false).TrimEnd('\n');
				string functionName = func + "$" + flaRetVal;

				bool specialEncapsulation = false;
				expr = ParseUserFuntion(expr, ref specialEncapsulation);

				// Number formatting applies only when ParseUserFuntion did not set
				// specialEncapsulation and the parsed text references ScriptTagValues.
				if (!specialEncapsulation && expr.IndexOf("ScriptTagValues") >= 0)
				{
					string tagType = GetTagType(Tooltip.Expression);
					if (tagType == "Float")
					{
						INumberOfDecimals iNumberOfDecimals = this as INumberOfDecimals;
						// The object's own decimal count is used when it implements
						// INumberOfDecimals; otherwise the project-wide default applies.
						int decimals = iNumberOfDecimals != null ? iNumberOfDecimals.NumberOfDecimals.Value : ProjectSettingsHandler.Decimals;
						expr = ParseTagFloatHtml(expr, decimals);
					}
					else if (tagType == "Integer")
					{
						expr = ParseTagIntHtml(expr);
					}
				}

				expr = ParseCastInt(expr);

				str.Append("\r\n                function ");
				str.Append(func);
				str.Append("() {\r\n                    let gObject = document.getElementById('");

				// The element id is HTMLToolTipPrefix followed by the object name. In the base
				// class the prefix is empty, so the id is just the name. The generated function
				// returns early when no such element exists.
				str.Append(HTMLToolTipPrefix);
				str.Append(Name.Text);

				str.Append("');\r\n                    if (!gObject) return;\r\n                    let tooltip = ");

				str.Append(expr);

				str.Append(";\r\n                    gObject.title = tooltip;\r\n                }\r\n                AddExpressionToList('");
				str.Append(ParentDocument.ParseAddExpressionTags(functionName));
				str.Append("');");


				return str + "\n";
			}
		}


		#endregion
		#endregion

    }


}
