using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Exceptions;
using Kernel.Logic;
using Kernel.Tag;
using Editors;
using System.Windows;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System.IO;
using Kernel.Helpers;
using ConfigSuite.Security;
using Kernel.ProjectInfo;
using WPFHelpers.Compilers;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {

        #region Private Methods
        private void CollectCsToJsObjects(IGraphicObject pGraphicObject)
        {
            // se for um objeto de grupo coleta informações do seu conteúdo
            if (pGraphicObject is GGrouping)
            {
                foreach (IGraphicObject child in ((GGrouping)pGraphicObject).Children)
                {
                    CollectCsToJsObjects(child);
                }
            }
            // se for um objeto de menu especifico coleta seus componentes
            else if (pGraphicObject is GMenu)
            {
                ((GMenu)pGraphicObject).VerifyTreeViewItems();
                // GMenu is checked before GUserObject and its tree items are verified before its
                // Children are walked; the cast to GUserObject means GMenu is reached through that
                // type.
                foreach (IGraphicObject child in ((GUserObject)pGraphicObject).Children)
                {
                    CollectCsToJsObjects(child);
                }
            }
            // se for um objeto de usuário coleta seus componentes
            else if (pGraphicObject is GUserObject)
            {
                foreach (IGraphicObject child in ((GUserObject)pGraphicObject).Children)
                {
                    CollectCsToJsObjects(child);
                }
            }
           else if (pGraphicObject is MultiTagViewer)
            {
                ((MultiTagViewer) pGraphicObject).VerifyColumnsFields();
                // Column fields go to mtvItemStructure instead of csToJsItems, so they are kept
                // apart from the screen's own script pieces. Columns without a graphic object add
                // nothing.
                foreach (var item in ((MultiTagViewer) pGraphicObject).Config.ColumnsFields)
                {
                    if (item.GraphicObject != null)
                    {
                        mtvItemStructure.AddRange(item.GraphicObject.CsToJsObjectsList);
                    }
                }
            }
            // caso contrario guarda as informação
            else
            {
                // Only leaf objects contribute their own list; containers contribute only through
                // their children.
                csToJsItems.AddRange(pGraphicObject.CsToJsObjectsList);
            }
        }
        private IList<CsToJsObject> BuildLogicCsToJsObjects(GLogic pGLogic)
        {
            IList<CsToJsObject> result = new List<CsToJsObject>();
            // Logic with empty or null code yields an empty list, so no script function is emitted
            // for it.
            if (!string.IsNullOrEmpty(pGLogic.Code))
            {
                // A syntax error is logged and flags the document, but the function is still
                // generated so the save continues.
                if (pGLogic.HasError)
                {
                    AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(new ScriptSyntaxException(string.Format(StringTable.HTMLSave_ExprException, Name, pGLogic.DisplayFunctionName, StringTable.HTMLSave_ScriptSyntaxMessage)), this);
                    HasError = true;
                }
                string documentsId;
                string code = Parse(pGLogic.Code, out documentsId, false, false);
                result.Add(new CsToJsObject(GenerateCsToJsFunctionName(pGLogic.FunctionName), code, true, "void"));
            }
            return result;
        }
        public string GenerateCsToJsFunctionName(string sFunctionName)
        {
            string sVariables = Paths.GetDocumentFullNameFromPath(Path, Editor.Path, Editor.Extention).Replace("\\", "_");
            // The document name has backslashes replaced by underscores so it can form part of a
            // script identifier; the name appears twice before the function name.
            return $"{sVariables}_{sVariables}_{sFunctionName}";
        }

        /// <summary>
        /// Formats a screen tag by inserting '#' before the first '.' or '[' and upper-casing the rest of the tag.
        /// </summary>
        /// <param name="screenTag">The screen tag to be formatted.</param>
        /// <returns>The part before the first '.' or '[', then '#', then the upper-cased remainder.</returns>
        public string FormatScreenTag(string screenTag)
        {
            // Initialize a string variable to store the first part of the screen tag
            string prefix = "";

            // Initialize a string variable to store the second part of the screen tag
            string suffix = "";

            // Find the index of the '.' character in the screenTag
            int dotIndex = screenTag.IndexOf(".");

            // Find the index of the opening square bracket '[' in the screenTag
            int bracketIndex = screenTag.IndexOf("[");

            // Index where the second part of the screen tag starts
            int endIndex = -1;

            // Both IndexOf calls return -1 when absent, so Math.Min is only taken when both are
            // found; otherwise a -1 would win and cut at the start.
            if (dotIndex != -1 && bracketIndex != -1)
            {
                // If both are found, split at the first of them
                endIndex = Math.Min(dotIndex, bracketIndex);
            }
            else if (dotIndex != -1)
            {
                // Only '.' is found
                endIndex = dotIndex;
            }
            else if (bracketIndex != -1)
            {
                // Only '[' is found
                endIndex = bracketIndex;
            }
            else
            {
                // If neither '[' nor '.' is found, the whole screen tag is the first part
                prefix = screenTag;
            }

            if (endIndex != -1)
            {
                // Extract the portion of the screenTag before the end index and from the end index on
                prefix = screenTag.Substring(0, endIndex);
                // Everything from the first separator on is upper-cased, the prefix keeps its
                // case. Example: "Pump1.level[0]" gives "Pump1#.LEVEL[0]"; "Pump1" with no
                // separator gives "Pump1#".
                suffix = screenTag.Substring(endIndex);
            }

            // Return the concatenated result
            return prefix + "#" + suffix.ToUpper();
        }


        /// <summary>
        /// If Task was canceled, throws exception
        /// </summary>
        /// <param name="tokenSource"></param>
        /// <exception cref="OperationCanceledException"></exception>
        private void ThrowIfTokenCancelled(CancellationTokenSource tokenSource)
        {
            if (tokenSource == null)
                return;

            // Cancellation is raised as OperationCanceledException so callers can stop a long save
            // between steps; a null source means the save cannot be cancelled.
            if (tokenSource.Token.IsCancellationRequested)
            {
                tokenSource.Token.ThrowIfCancellationRequested();
            }
        }
        #endregion

        #region Public Methods

        public void ExportFilesToRemoteHtml(string webPath)
        {

            if (Items != null)
            {
                // Only GSymbol items need their picture generated and their XAML copied into the
                // web folder; the ToList snapshot keeps the loop apart from later changes to
                // Items.
                foreach (GSymbol symbol in Items.Where(item => item is GSymbol).ToList())
                {
                    if (symbol != null)
                    {
                        symbol.generatePicture(symbol.Config, webPath);
                        // The symbol is located by category and title joined with a backslash.
                        GSymbol.CopyXAMLToHTMLFolder(symbol.Config.SelectedSymbolCategory + @"\" + symbol.Config.SelectedSymbolTitle, webPath);
                    }
                }

            }
        }

        public void SaveHTML(GTab parentTab = null, string templateDocFrameName = null, GUserObject templateObj = null, CancellationTokenSource tokenSource = null, bool isTemplate = false)
        {
            // When no web folder is configured, a folder named after the project under the IIS
            // default root is stored in the settings and reused by later saves.
            if (string.IsNullOrEmpty(ProjectSettingsHandler.DefaultWebFolder))
            {
                ProjectSettingsHandler.DefaultWebFolder = @"C:\inetpub\wwwroot\" + ProjectInfo.Info.ProjectName;
            }

            SaveHTML(ProjectSettingsHandler.DefaultWebFolder, parentTab, templateDocFrameName, templateObj, tokenSource, isTemplate);
        }

        #endregion
    }
}
