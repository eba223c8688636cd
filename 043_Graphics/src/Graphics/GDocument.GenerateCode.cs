/*
 * Helpers used when generating code from a graphic document's scripts. One collects the distinct
 * GetKey(...) call texts in a script, one builds an empty variable declaration, and one adds
 * braces around single-line bodies of control statements in script code. They share no state and
 * none calls another.
 */
using System;
using System.Collections.Generic;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;
using Graphics.Dialogs.Controls;
using ConfigSuite.Security;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Editors;
using System.Text;
using System.Text.RegularExpressions;

namespace Graphics
{
		public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
		{

		#region Methods
		/// <summary>
		/// Scans for each "GetKey(" and cuts from it to its matching closing parenthesis, so nested
		/// calls stay whole. Each call text is kept once, in order of first appearance.
		/// </summary>
		private List<string> ExtractGetKeyCalls(string script) {
			List<string> calls = new List<string>();
			if (script.Contains("GetKey(")) {
				int position = 0;
				while (script.IndexOf("GetKey(", position) > -1) {
					int start = script.IndexOf("GetKey(", position);
					int open = script.IndexOf("(", start);
					// When no closing index is found (-1), scanning stops and the calls found so
					// far are returned.
					int close = script.GetClosingCharIndex(open, '(', ')');
					if (open == -1 || close == -1) {
						break;
					}
					string call = script.Substring(start, close - start + 1);
					// Resuming at the closing parenthesis skips calls nested inside the one just
					// taken.
					position = close;
					if (!calls.Contains(call)) {
						calls.Add(call);
					}
				}
			}
			if (script.Contains("GetKey(")) {
				int position = 0;
				while (script.IndexOf("GetKey(", position) > -1) {
					int start = script.IndexOf("GetKey(", position);
					int open = script.IndexOf("(", start);
					int close = script.GetClosingCharIndex(open, '(', ')');
					if (open == -1 || close == -1) {
						break;
					}
					string call = script.Substring(start, close - start + 1);
					position = close;
					if (!calls.Contains(call)) {
						calls.Add(call);
					}
				}
			}
			return calls;
		}

		/// <summary>
		/// For name "x" and isString true the result is `string x = "";` followed by CRLF;
		/// otherwise ScreenTagDefaultName is used as the type.
		/// </summary>
		private string BuildEmptyDeclaration(string name, bool isString) {
			string type = "";
			if (isString) {
				type = "string";
			}
			else {
				type = ScreenTagDefaultName;
			}
			return string.Concat(type, " ", name, " = \"\";\r\n");
		}

		/// <summary>
		/// Inject intrim braces to JScode in order to generate better C# code.
		/// </summary>
		public string InjectBracesCode(string jsCode)
		{
			// Matches a control keyword followed by a parenthesised part on the same line, so
			// "else", and "do", "try" or "finally" without parentheses, are not treated as
			// headers.
			var regExp = new Regex(@"(if|switch|case|while|do|for|foreach|try|catch|finally|lock)((\s\()|\()[^\n]*\)");
			var result = new StringBuilder();
			var lines = string.IsNullOrEmpty(jsCode) ? new string[0] : jsCode.Split('\n');

			var bracers = 0;
			var isControlFound = false;
			bool isBraceClosed = true, isLastLine = false;
			string current = "";

			// Runs one pass past the last line, so a brace still open at the end can be closed.
			for (int i = 0; i <= lines.Length; i++)
			{
				current = "";
				if (i != lines.Length)
				{
					current = lines[i];
				}
				else
				{
					if (isBraceClosed)
					{
						continue;
					}
					current = lines[i - 1];
					isLastLine = true;
				}

				var matches = regExp.Matches(current);

				// The previous line was a control header; a body line without "{" gets "{" before
				// it and leaves the brace pending. For "if (a)", "x();", "y();" the output is "if
				// (a)", "{", "x();", "}", "y();".
				if (isControlFound)
				{
					if (!current.Contains("{"))
					{
						result.Append(current.Insert(0, "{\n") + "\n");
						isControlFound = matches.Count > 0;
						isBraceClosed = false;
						bracers++;
						continue;
					}
					result.Append(current + "\n");
					isControlFound = matches.Count > 0;
					isBraceClosed = true;
					continue;
				}

				if (matches.Count != 0)
				{
					if (isBraceClosed)
					{
						result.Append(current + "\n");
					}
					else
					{
						result.Append(current.Insert(0, "\n}\n"));
						bracers--;
					}
					isControlFound = true;
					continue;
				}

				if (current.Contains("}"))
				{
					if (!isBraceClosed)
					{
						current = current.Insert(current.Length, "\n}\n");
						bracers--;
					}
					isBraceClosed = true;
					result.Append(current + "\n");
					continue;
				}

				// An "else" closes the pending brace first and counts as a header, so its body is
				// braced too.
				if (current.Contains("else"))
				{
					if (isBraceClosed)
					{
						result.Append(current + "\n");
						continue;
					}
					result.Append(current.Insert(0, "\n}\n"));
					isBraceClosed = true;
					isControlFound = true;
					bracers--;
					continue;
				}

				if (isBraceClosed)
				{
					result.Append(string.Concat(current, "\n"));
					continue;
				}

				if (isLastLine)
				{
					// The last line's text is already at the end of the output, so the pending
					// brace is closed after it.
					result.Append("\n}\n");
					isBraceClosed = true;
					bracers--;
					continue;
				}

				result.Append(current.Insert(0, "\n}\n"));
				result.Append("\n");
				bracers--;
				isBraceClosed = true;
			}

			// Closes any braces still counted as open.
			while (bracers > 0)
			{
				result.Append("\n}\n");
				bracers--;
			}
			jsCode = result.ToString();
			return jsCode;
		}

		#endregion

}
}
