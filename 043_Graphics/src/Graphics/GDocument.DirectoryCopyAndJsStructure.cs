using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Kernel;
using WPFHelpers.Compilers;
using Graphics.Objects.ChartObjects;
using Graphics.Objects;
using ICSharpCode.AvalonEdit.Document;
using System.Windows;
using Graphics.Dialogs.Controls;
using Graphics.Objects.ScriptObjects;
using WPFHelpers;
using ScottPlot;
using System.Web;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Security;
using Graphics.Objects.Properties;
using Editors;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {

        #region Copy all files in folder to another

        private void DirectoryCopy(string sourceDirectory, string targetDirectory)
        {
            DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(sourceDirectory);
            // Subdirectories are listed before the existence check, so a missing source throws
            // DirectoryNotFoundException from GetDirectories and the check below is never reached.
            DirectoryInfo[] diSourceSubDirectory = sourceDirectoryInfo.GetDirectories();

            if (!sourceDirectoryInfo.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirectory);

            if (!Directory.Exists(targetDirectory))
                Directory.CreateDirectory(targetDirectory);

            FileInfo[] files = sourceDirectoryInfo.GetFiles();

            foreach (FileInfo file in files)
            {
                string tempPath = System.IO.Path.Combine(targetDirectory, file.Name);
                file.CopyTo(tempPath, true);
                var fileAttribute = File.GetAttributes(tempPath);
                if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    //read-only is on.
                    fileAttribute &= ~FileAttributes.ReadOnly;
                    File.SetAttributes(tempPath, fileAttribute);
                }
            }
            foreach (DirectoryInfo subdir in diSourceSubDirectory)
            {
                string tempPath = System.IO.Path.Combine(targetDirectory, subdir.Name);
                DirectoryCopy(subdir.FullName, tempPath);
            }
        }

        #endregion


		#region CheckDateExpressions

		public string CheckDateExpressions(string expression, string objName)
        {
            // Only the first Text expression for this object is checked; a second occurrence is
            // left unwrapped.
            int startPos = expression.IndexOf("Expr_" + objName + "_Text");
            if (startPos < 0)
                return expression;

            if (expression.IndexOf("= (ScriptTagValues[GetKey(\"", startPos) < 0)
                return expression;

            string tagString = "";
            startPos = expression.IndexOf("= (ScriptTagValues[GetKey(\"", startPos);
            if (startPos < 0)
                return expression;

            // 27 is the length of the marker = (ScriptTagValues[GetKey(" so the offset starts at
            // the first character of the tag name.
            int offset = 27;
            while (startPos + offset < expression.Length)
            {
                // Characters are collected until the next one is the closing quote, so the tag
                // string holds only the tag name.
                tagString = tagString.Insert(tagString.Length, expression[startPos + offset].ToString());
                char ch = expression[startPos + offset + 1];
                if (ch.ToString() == "\"")
                {
                    // Moves the insert point past "= (" so ReformatDate( lands right before
                    // ScriptTagValues.
                    startPos += 3;
                    break;
                }
                offset++;
            }

            var manager = TagManager.GetManagerFromTagName(tagString);
            if (manager != null)
            {
                var tag = manager.GetTag(tagString, false);
                if (tag != null)
                {
                    if (tag is ITag)
                    {
                        if (tag.Type == EnumTagType.DateTime)
                        {
                            expression = expression.Insert(startPos, "ReformatDate(");
                            // Plus 2 places the closing text after ")]", giving
                            // ReformatDate(ScriptTagValues[GetKey("...")], "") inside the outer
                            // parenthesis.
                            startPos = expression.IndexOf(")])", startPos) + 2;
                            expression = expression.Insert(startPos, ", \"\")");
                        }
                    }
                }
            }
            return expression;
        }


        #endregion

        #region function GetJsCodeByFunctionName

        /// <summary>
        /// Get the JS Code of a user function, from the conversion process done before by UpdateCsToJsStructure method. 
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="isMTVItem">The object is an item of MultiTagViewer class.</param>
        /// <param name="TemplateChildrenWebNames">Can be null, not important.
		///     <br/> If the function is part of the user template, then this parameter have a dictionary
		///     <br/> of Graphics.Objects.IGraphicObject.Name (key name) and Graphics.Objects.IGraphicObject.WebName (value name),
		///     <br/> which is the name of the graphical object which has the same name of "Graphics.Objects.IGraphicObject.Name" but is actually on the screen.
		///     <br/> It is necessary to replace variables names on the javascript user template functions to reference the object that already exists on the screen.
		/// </param>
        /// <returns>The string of the corresponding JS code to use on the web for example, or empty string if function is not found.</returns>
        public string GetJsCodeByFunctionName(string functionName, bool isMTVItem = false, Dictionary<string, string> TemplateChildrenWebNames = null)
        {
            CsToJsObject csToJsObject = null;

            if (isMTVItem)
                csToJsObject = mtvItemStructure[functionName];
            else
                csToJsObject = csToJsItems[functionName];

            if (csToJsObject == null)
                return "";

            string jsCode = null;
            // With no JS conversion but C# code present, the C# source is used as is.
            if (string.IsNullOrEmpty(csToJsObject.JsCode) && !string.IsNullOrEmpty(csToJsObject.CsCode))
                jsCode = csToJsObject.CsCode;
            else
            {
                if (csToJsObject.JsCode != null && csToJsObject.CsCode != null)
                {
                    // Increment and decrement operators get a separate pass over the converted JS,
                    // using the C# source as reference.
                    if (csToJsObject.CsCode.Contains("++") || csToJsObject.CsCode.Contains("--"))
                        jsCode = CsToJsObject.CorrectCodeOperators(csToJsObject.JsCode, csToJsObject.CsCode);
                    else
                        jsCode = csToJsObject.JsCode;
                }
                else
                    jsCode = csToJsObject.JsCode;
            }

            foreach (string user in ConfigHelper.AutoCompleteUserFunctions.Keys)
            {
                ConfigHelper.AutoCompleteUserFunctions.TryGetValue(user, out List<string> functions);
                foreach (string function in functions)
                {
                    // The ValroVo check keeps calls that are already prefixed from being
                    // prefixed twice.
                    if (jsCode.Contains(user + "." + function + "(") && 
                        !jsCode.Contains("ValroVo." + user + "." + function + "("))
                    {
                        jsCode = jsCode.Replace(user + "." + function + "(", "ValroVo." + user + "." + function + "(");
                        // The library script parse runs again after every replacement, so it sees
                        // all prefixes added so far.
                        jsCode = ParseUserFunctionLibraryScript(jsCode);
                    }
                }
            }

            string result = csToJsObject.ThreatJsCode(jsCode, TemplateChildrenWebNames, functionName);
            // Multi-tag viewer items expect a plain returned value, so the assignment to val is
            // dropped from the return statement.
            if (isMTVItem && result.Trim().StartsWith("return val ="))
                result = result.Replace("return val =", "return ");
            return result;
        }

        #endregion

        #region Structure for JS

        public void UpdateCsToJsStructure()
        {
            // The compiler is rebuilt before the structures are filled, so the collected scripts
            // are compiled against the current document.
            logicalCompiler = CreateDocumentCompiler();

            // The old structures are disposed before new ones replace them, so no stale
            // conversions remain when objects were removed.
            if (csToJsItems != null)
            {
                csToJsItems.Dispose();
                csToJsItems = null;
            }

            if (mtvItemStructure != null)
            {
                mtvItemStructure.Dispose();
                mtvItemStructure = null;
            }

            csToJsItems = new CsToJsStructure();
            mtvItemStructure = new CsToJsStructure();

            // Tag change scripts are converted only when the document is a template; on ordinary
            // screens only object scripts are collected.
            if (IsUserObject) // only for template
            {
                foreach (var tag in ScreenTags.Items)
                {
                    if (tag.OnChangeScript != null && tag.OnChangeScript.LogicalUnit != null)
                        csToJsItems.AddRange(BuildLogicCsToJsObjects(tag.OnChangeScript));
                }
            }

            foreach (var obj in Items)
            {
                CollectCsToJsObjects(obj);
            }

            // Conversion runs once after all objects are collected, replacing each structure with
            // its converted result.
            csToJsItems = ConvertScriptCsToJs(csToJsItems);
            mtvItemStructure = ConvertAndReplaceToken(mtvItemStructure);
        }

        #endregion

    }
}
