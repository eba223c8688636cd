/*
 * Builds the script and HTML fragments that a graphic object contributes to generated web output,
 * and prepares the object's properties before a property grid shows it. The HTML hooks return
 * empty strings here, except HTMLHeadScript, which may emit a line that disables the object.
 * FindScriptTagValueLength and ReplaceZeroOnLowQuality work as a pair: the second finds each
 * ScriptTagValues reference, and the first measures how long its bracketed argument is so the
 * reference can be wrapped.
 */
namespace Graphics.Objects
{
using Kernel.Helpers;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.Contracts;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using Editors;
using Kernel.Logic;
using Kernel.Tag;

public abstract partial class AbstractGObject : AbstractPropertyContainer
    , IGraphicObject
    , IPGUserObject
{
    /// <summary>
    /// Refreshes Top, Left, Height, Width and Name, skipping any that are null, and turns off size
    /// editing for GGrouping instances. Any exception is swallowed, so the grid still opens.
    /// </summary>
    public virtual void OnBeforeShowOnPropertyGrid()
    {
        try
        {
            if (this.Location != null)
            {
                if (this.Location.Top != null)
                {
                    this.Location.Top.Refresh();
                }

                if (this.Location.Left != null)
                {
                    this.Location.Left.Refresh();
                }
            }

            if (this.Size != null)
            {
                if (this.Size.Height != null)
                {
                    this.Size.Height.Refresh();
                }

                if (this.Size.Width != null)
                {
                    this.Size.Width.Refresh();
                }
            }

            this.EnableSize(!(this is GGrouping));

            if (this.Name != null)
            {
                this.Name.Refresh();
            }
        }
        catch
        {   // in case of some strange PropertyContainer exception do nothing
        }
    }

    [HideProperty]
    [System.ComponentModel.Browsable(false)]
    public virtual string HTMLHeadCode
    {
        get
        {
            return "";
        }
    }

    [System.ComponentModel.Browsable(false)]
    public virtual string HTMLHeadDyn
    {
        get
        {
            return "";
        }
    }

    /// <summary>
    /// Additional java script code
    /// </summary>      
    [System.ComponentModel.Browsable(false)]
    public virtual string HTMLHeadScript
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            string tmp = "";
            // When the enabled state comes from a tag expression, no script is emitted. Only a
            // non-tag expression that evaluates to false produces a set_IsEnabled(false) call on
            // the object's name.
            if (this.isEnabled.LogicalExpr != null)
            {
                if (this.isEnabled.LogicalExpr.HasTagExpression)
                {
                    return sb.ToString();
                }
            }

            if (!this.isEnabled.ExpressionBool)
            {
                tmp = "\n\t\t\t" + Name.Text + ".set_IsEnabled(false);";
            }

            sb.Append(tmp);

            return sb.ToString();
        }
    }

    [HideProperty]
    [System.ComponentModel.Browsable(false)]
    public virtual string HTMLBodyCode
    {
        get
        {
            return "";
        }
    }

    [HideProperty]
    [System.ComponentModel.Browsable(false)]
    public virtual string HTMLLogics
    {
        get
        {
            return "";
        }
    }

    /// <summary>
    /// Returns the index of the first ']' that has no matching '[' after the start, counting nested
    /// pairs. For example, "x[1]]*2" gives 4. With no such bracket, it returns the string length.
    /// </summary>
    protected int FindScriptTagValueLength(string expr)
    {
        int i = 0;
        int openBracketCount = 0;
        while (i < expr.Length)
        {
            if (expr[i] == '[')
            {
                openBracketCount++;
            }
            else if (expr[i] == ']')
            {
                if (openBracketCount == 0)
                {
                    return i;
                }

                openBracketCount--;
            }

            i++;
        }

        return i;
    }

    protected string ReplaceZeroOnLowQuality(string expr)
    {
        int startIdx = 0;
        int searchFrom = 0;

        // For example, "a+ScriptTagValues[x[1]]*2" has startIdx 2 and length 4, so newExpr is
        // "ScriptTagValues[x[1]]". The result is "a+ZeroOnLowQuality(ScriptTagValues[x[1]])*2".
        while ((startIdx = expr.IndexOf("ScriptTagValues[", searchFrom)) >= 0)
        {
            var exprTmp = expr.Substring(startIdx + "ScriptTagValues[".Length);
            var length = this.FindScriptTagValueLength(exprTmp);

            var newExpr = expr.Substring(startIdx, "ScriptTagValues[".Length + length + 1);

            var tmp = expr.Substring(0, startIdx);
            var tmp2 = expr.Substring(tmp.Length + newExpr.Length);

            {
                expr = tmp + "ZeroOnLowQuality(" + newExpr + ")";
                // searchFrom is set before the tail is appended, so the next search starts after
                // the wrapped text and never wraps the same reference twice.
                searchFrom = expr.Length;
                expr += tmp2;
            }
        }

        return expr;
    }
}
}
