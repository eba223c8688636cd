/*
 * Parses and checks tag expressions and validates a graphics object's expression-backed
 * properties. One private helper finds a matching closing delimiter by counting nested openers,
 * and static and instance helpers detect, rewrite and extract '@'/'#' tag references in text.
 * HasError and Validate both consult CanValidateSize before looking at size, so overriding that
 * one property changes both checks together.
 */
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;

namespace Graphics.Objects
{
	/// <summary>
	/// Abstract class for all graphics objects. It mainly defines the basic anchors, and enforces IGraphicObject
	/// </summary>  
	public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, IReferencedObject
	{
        /// <summary>
        /// Returns the position of the closing delimiter that matches the nesting started at pos, skipping nested
        /// opening/closing pairs. If not found, -1 is returned.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="pos"></param>
        /// <param name="openSeq"></param>
        /// <param name="closeSeq"></param>
        /// <returns></returns>
        private int FindMatchingDelimiter(string text, int pos, string openSeq, string closeSeq)
        {
            int epos = -1;
            // Example: in "a(b(c)d)e" with pos 2, just after the first '(', the first ')' is at 5.
            // The '(' at 3 raises the level to 1. Then the ')' at 5 lowers it back to 0, and the
            // ')' at 7 is returned as the match.
            int closePos = text.IndexOf(closeSeq, pos);
            if (closePos < 0)
                return epos;

            int level = 0;
            bool found = false;
            while (!found)
            {
                int openPos = text.IndexOf(openSeq, pos);
                if (openPos != -1)
                {
                    // An opener that appears before the current closer starts a deeper level. The
                    // opener scan then resumes after it, but the pending closer is kept.
                    if (openPos <= closePos)
                    {
                        ++level;
                        pos = openPos + openSeq.Length;
                        continue;
                    }

                    epos = closePos;
                }

                // A closer found while the level is still raised only ends an inner pair, so the
                // scan moves to the next closer after it.
                if (level != 0)
                {
                    --level;
                    closePos = text.IndexOf(closeSeq, closePos + 1);
                    if (closePos == -1)
                        found = true;
                }
                else
                {
                    epos = closePos;
                    found = true;
                }
            }

            return epos;
        }

        protected bool IsExpr(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            if (text.ToLower().StartsWith("rtsp://"))
                return false;

            // Any of these characters counts, wherever it appears in the text.
            var operators = new[] { '+', '-', '*', '/', '%' };

            // Text with a tag marker but no operator is a plain tag reference, not an expression.
            // For example, "@Tag1" gives false and "@Tag1*2" gives true. An operator with no
            // marker, as in "a+b", also gives false.
            if (text.Contains('@') || text.StartsWith('#') || text.Contains("ScriptTagValues"))
                return text.IndexOfAny(operators) >= 0;

            return false;
        }

        public string FormatScreenTag(string screenTag)
        {

            string startTagExp = "";
            string endTagExp = "";

            int indexStart = screenTag.IndexOf(".");
            int bracketStart = screenTag.IndexOf("[");
            int indexFormat = -1;

            if (bracketStart != -1)
            {
                indexFormat = bracketStart;
            }

            if (indexStart != -1)
            {
                indexFormat = indexStart;

                if (bracketStart != -1)
                {
                    // When both a '.' and a '[' are present, the split happens at whichever comes
                    // first.
                    indexFormat = Math.Min(indexStart, bracketStart);
                }
            }

            if (indexFormat == -1)
            {
                startTagExp = screenTag;
                endTagExp = "";
            }
            else
            {
                startTagExp = screenTag.Substring(0, indexFormat);
                endTagExp = screenTag.Substring(indexFormat);
            }

            // Only the part from the split point is upper-cased. For example, "Screen1.Tag[0]"
            // becomes "Screen1#.TAG[0]", and "Screen1" becomes "Screen1#".
            return startTagExp + "#" + endTagExp.ToUpper();  
        }

        protected static string GetStrippedSourceName(string source)
        {
            // Only one leading '#' is removed, and then everything from the first '.' is cut off.
            // For example, "#Tag.Value" becomes "Tag".
            if (source.StartsWith('#'))
                source = source.Remove(0, 1);

            if (source.Contains('.'))
                source = source.Substring(0, source.IndexOf('.'));

            return source;
        }

		static public List<string> GetTagsInExpression(string expression)
		{
			// After an '@' or '#', the pattern takes a run of word characters and dots, optionally
			// followed by a bracketed index. For example, "@A.B[1]+#C" yields "@A.B[1]" and "#C".
			// The prefix stays in each result, and duplicates are not removed.
			Regex r = new Regex(@"[@#](([\w\.]*[\[][^\]]*[\]]*)|([\w\.]*))*", RegexOptions.None);
			var ret = new List<string>();
			foreach (var match in r.Matches(expression))
			{
				var tagName = match.ToString();			
				
				ret.Add(tagName);
			}
			return ret;
		}

		[Browsable(false)]
		[HideProperty]
		public virtual string HTMLReloadCode
		{
			get { return "";  }
		}

        [System.ComponentModel.Browsable(false)]
        public virtual IDocumentLogic CompiledObject
        {
            get { return compiledObjectValue; }
            set { compiledObjectValue = value; }
        }

		[Browsable(false)]
        public virtual bool CanValidateSize

        {
            get
            {
                // Overrides returning false drop size from both HasError and Validate.
                return true;
            }
        }

		[Browsable(false)]
        public virtual bool HasError
        {
            get
            {
                if (isEnabled.HasError || isVisible.HasError)
                    return true;
                if (tooltipExpression.HasError)
                    return true;
                if (location.HasError)
                    return true;
                // Size is consulted only when the object allows size validation.
                if (CanValidateSize && size.HasError)
                    return true;
                if (name.HasError)
                    return true;
                return false;
            }
        }

        public virtual bool Validate(ref List<Kernel.Messages.MessageData> errors, string fileName = "", string filePath = "")
        {
            bool ret = true;
            // Size and location are validated with an empty expression, while the other properties
            // pass their own Expression.
            if (CanValidateSize)
                ret &= size.Validate("", ref errors, "Size", Name.Text,fileName,filePath);
            // The results are combined with &= rather than returned early, so every validator runs
            // and adds its messages to errors even after an earlier one fails.
            ret &= location.Validate("", ref errors, "Location", Name.Text,fileName,filePath);
            ret &= isEnabled.Validate(isEnabled.Expression, ref errors, "IsEnabled",Name.Text,fileName,filePath);
            ret &= isVisible.Validate(isVisible.Expression, ref errors, "IsVisible", Name.Text,fileName,filePath);
            ret &= tooltipExpression.Validate(tooltipExpression.Expression, ref errors, "Tooltip",Name.Text,fileName,filePath);

            return ret;
        }
    }
}
