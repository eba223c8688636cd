/*
 * Produces the client-side script and error checks for a menu object when it is exported to HTML.
 * HTMLExpressions collects tooltip code, dynamic brush expressions and the language code from
 * HTMLLanguageCode, then returns them ahead of the base class output. HasError and Validate check
 * the base object, the menu configuration and the three brushes. CsToJsObjectsList turns item
 * logic code into script functions.
 */
using Graphics.Objects.Properties;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Editors;
using WPFHelpers.Compilers;

namespace Graphics.Objects
{
  public partial class GMenu : AbstractObjectWithItems, ICloneable
  {
    public override string HTMLExpressions
    {
      get
      {
        string baseCode = base.HTMLExpressions;
        string code = "";
        // Tooltip code is added here only when its expression has a tag expression. Otherwise
        // HTMLLanguageCode sets the title directly.
        if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
          code += HTMLToolTipCode;

        List<string> functions = new List<string>();
        // The functions list is passed by ref so that each brush can add the names of the script
        // functions it generates. The background also applies to the " .sub-menu" selector.
        code += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background",
                   ref functions, new List<string>{Name.Text + " .sub-menu"});
        code += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text + ".menu a",
                   "color", ref functions);
        // PressedBrush is emitted twice, once for hover on top-level items and once for hover on
        // submenu items.
        code += PressedBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text + ".menu > li:hover",
                   "background", ref functions);
        code += PressedBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text + ".sub-menu li:hover",
                   "background", ref functions);

        string languageCode = HTMLLanguageCode;
        // The ready handler is written only when there is something to run. For example, two
        // collected functions and no language code give a handler that contains just two call
        // lines.
        if (functions.Count > 0 || !string.IsNullOrEmpty(languageCode))
        {
          code += "\n\t\t\t$(document).ready(function() {\n";
          if (!string.IsNullOrEmpty(languageCode))
            code += languageCode;
          foreach (string function in functions)
            code += "\t\t\t" + function + "();\n";
          code += "\t\t\t});\n";
        }

        return code + baseCode;
      }
    }

    public override string HTMLLanguageCode
    {
      get
      {
        string name = Name.Text;
        string code = "";

        if (LanguageHelper.IsLanguageEnabled)
        {
          foreach (GTreeItem item in menuConfig.AllGTreeItems)
          {
            if (item.Value == null || string.IsNullOrEmpty(item.Value.ToString()))
              continue;

            // Each element is found by the name "_" followed by the item's hash code, so the
            // rendered menu markup must use the same name.
            code += "\t\t\t\tdocument.getElementsByName('_" + item.GetHashCode() +
                    "')[0].textContent = " +
                    LanguageHelper.GetHtmlLanguegeValue(item.Value.ToString(), true);
          }

          if (!string.IsNullOrEmpty(Tooltip.Expression))
          {
            // LogicalExpr is built on demand here because the next line reads HasTagExpression
            // from it.
            if (Tooltip.LogicalExpr == null)
              Tooltip.UpdateLanguageExpression(Tooltip.Expression);
            if (!Tooltip.LogicalExpr.HasTagExpression)
              code += "\t\t\t\tdocument.getElementById('" + name + "').title = " +
                      LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
          }
        }

        return code;
      }
    }

    public override bool HasError
    {
      get
      {
        // Returns at the first part that reports an error, so the remaining parts are not queried.
        if (base.HasError)
          return true;
        if (menuConfig.HasError)
          return true;
        if (backgroundBrush.HasError)
          return true;
        if (foregroundBrush.HasError)
          return true;
        return pressedBrush.HasError;
      }
    }

    public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
    {
      // The non-short-circuit & makes every part run Validate and add its messages to errors, even
      // after an earlier part has failed.
      return base.Validate(ref errors, fileName, "") &
             menuConfig.Validate("", ref errors, "Menu Config", Name.Text, fileName) &
             backgroundBrush.Validate("", ref errors, "Background", Name.Text, fileName) &
             foregroundBrush.Validate("", ref errors, "Foreground", Name.Text, fileName) &
             pressedBrush.Validate("", ref errors, "PressedBrush", Name.Text, fileName);
    }

    public override IList<CsToJsObject> CsToJsObjectsList
    {
      get
      {
        IList<CsToJsObject> csToJs = base.CsToJsObjectsList;
        foreach (GTreeItem item in menuConfig.AllGTreeItems)
        {
          // Only childless items qualify, and only when either the item or its parent has logic
          // code.
          if ((!string.IsNullOrEmpty(item.Logic.Code) && item.Items.Count == 0 ||
               !string.IsNullOrEmpty(item.Parent.Logic.Code) && item.Items.Count == 0))
          {
            GTreeItem currentItem = item;
            // Walks from the leaf up through its ancestors, adding one function for each level
            // that has code.
            while (currentItem != null)
            {
              if (!string.IsNullOrEmpty(currentItem.Logic.Code))
              {
                if (currentItem.Logic.HasError)
                {
                  // A syntax error is logged and marks the document as failed, but the function is
                  // still added below.
                  AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                    new ScriptSyntaxException(string.Format(
                      StringTable.HTMLSave_ExprException, Name.Text,
                      currentItem.Logic.DisplayFunctionName, StringTable.HTMLSave_ScriptSyntaxMessage)),
                    ParentDocument);
                  ParentDocument.HasError = true;
                }

                string error;
                string codehtml = currentItem.Logic.Code;
                // The logic code is parsed by the parent document, and trailing newlines are
                // trimmed before the function is built.
                codehtml = ParentDocument.Parse(codehtml, out error, false, false).TrimEnd('\n');

                csToJs.Add(new CsToJsObject(GenerateCsToJsFunctionName(currentItem.Logic.FunctionName), codehtml, true, "void"));
              }

              currentItem = currentItem.Parent;
            }
          }
        }

        return csToJs;
      }
    }
  }
}
