/*
 * Static helpers that look up recipe documents by name and then load, save, create, delete or edit
 * their tag lists. Save, Load, CreateRecipe, RemoveRecipe, GetRecipeHeader and the tag methods
 * resolve a name through GetRecipeDocument, which scans the shared editor's document list on each
 * call. The tag-editing methods then write the changed list back through the document's Save. Most
 * failures are logged through RuntimeLogger and end in an early return, an empty list or false.
 * Save and Load, however, throw for documents whose TypeIndex is not zero.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace RecipeEditor.Utils
{
    /// <summary>
    /// All members are static, so the engine reference and the single recipeEditor instance are
    /// shared by every caller. GetRecipeDocument, RecipeDocs and GetRecipeNames read documents
    /// through that one editor, while CreateRecipe and GetRecipesFilesToSync create editors of
    /// their own.
    /// </summary>
    public class RecipeUtil
    {
        /// <summary>
        /// Reference to the project Engine
        /// </summary>
        private static IEngine engine;
        /// <summary>
        /// Recipe Editor
        /// </summary>
        private static readonly RecipeEditor recipeEditor = new RecipeEditor();
        /// <summary>
        /// The recipe engine
        /// </summary>
        public static IEngine RecipeEngine
        {
            get
            {
                return engine;
            }
            set
            {
                engine = value;
            }
        }
        /// <summary>
        /// Save a recipe document to it file path
        /// </summary>
        /// <param name="recipe">Recipe to be saved</param>
        public static void Save(string recipe)
        {
            // Looks the document up by name and requires its file at Folder + Name + ".rcp" to
            // exist. A missing document or file is logged and the call returns without saving, but
            // a nonzero TypeIndex throws, so callers see two failure styles. Path.Combine with a
            // single argument adds no separator, so Folder must already end with one for the file
            // to be found.
            RecipeDocument document = GetRecipeDocument(recipe);
            if (document == null || !File.Exists(Path.Combine(document.Folder + document.Name + ".rcp")))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Documents,
                    StringTable.RecipeDocument_ErrorFileNotFound);
                return;
            }
            if (document.TypeIndex != 0)
            {
                throw new Exception("Smart Recipe not yet implemented for Linux");
            }
            document.SaveRecipe();
        }
        /// <summary>
        /// Save a recipe document to a specific path
        /// </summary>
        /// <param name="recipe">Recipe to be saved</param>
        /// <param name="path">Path to save the recipe</param>
        public static void Save(string recipe, string path)
        {
            // Runs the same checks as the one-argument Save. The existence check still looks at
            // the document's own .rcp file rather than at path; only after it passes is path
            // handed to SaveRecipe.
            RecipeDocument document = GetRecipeDocument(recipe);
            if (document == null || !File.Exists(Path.Combine(document.Folder + document.Name + ".rcp")))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Documents,
                    StringTable.RecipeDocument_ErrorFileNotFound);
                return;
            }
            if (document.TypeIndex != 0)
            {
                throw new Exception("Smart Recipe not yet implemented for Linux");
            }
            document.SaveRecipe(path);
        }
        /// <summary>
        /// Loads a recipe Document to Tags
        /// </summary>
        /// <param name="recipe">Recipe to be loaded</param>
        public static void Load(string recipe)
        {
            // Uses the same lookup and checks as Save, then calls LoadRecipe. The file check runs
            // before the TypeIndex check, so a missing file is logged even for documents that
            // would otherwise throw.
            RecipeDocument document = GetRecipeDocument(recipe);
            if (document == null || !File.Exists(document.Folder + document.Name + ".rcp"))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Documents,
                    StringTable.RecipeDocument_ErrorFileNotFound);
                return;
            }
            if (document.TypeIndex != 0)
            {
                throw new Exception("Smart Recipe not yet implemented for Linux");
            }
            document.LoadRecipe();
        }
        /// <summary>
        /// Loads a recipe Document to Tags
        /// </summary>
        /// <param name="recipe">Recipe to be loaded</param>
        /// <param name="path">Path to load the recipe from</param>
        public static void Load(string recipe, string path)
        {
            // As in the two-argument Save, existence is tested on the document's own .rcp file,
            // and path is used only as the source passed to LoadRecipe.
            RecipeDocument document = GetRecipeDocument(recipe);
            if (document == null || !File.Exists(document.Folder + document.Name + ".rcp"))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Documents,
                    StringTable.RecipeDocument_ErrorFileNotFound);
                return;
            }
            if (document.TypeIndex != 0)
            {
                throw new Exception("Smart Recipe not yet implemented for Linux");
            }
            document.LoadRecipe(path);
        }
        /// <summary>
        /// Load Application recipes from project
        /// </summary>
        public static void LoadRecipeApplications()
        {
            // Only .rcp files in the "Aplicativos" subfolder of the recipe path are loaded. If
            // that folder is absent, the method returns without logging anything.
            string applicationsPath = Path.Combine(Paths.RecipePath, "Aplicativos");
            if (!Paths.DirectoryExists(applicationsPath))
            {
                return;
            }
            string[] files = Paths.GetFiles(applicationsPath, "*.rcp");
            new RecipeEditor();
            // One RecipeDocument serves as the receiver for Open. Each successful Open replaces it
            // with the opened document, which then becomes the receiver for the next file.
            RecipeDocument document = new RecipeDocument();
            for (int index = 0; index < files.Length; index++)
            {
                string file = files[index];
                document = document.Open(file) as RecipeDocument;
                if (document != null)
                {
                    document.LoadRecipe();
                }
                else
                {
                    // When Open does not yield a RecipeDocument, the variable would be null, so a
                    // fresh instance is put back to keep the next Open from running on a null
                    // receiver. The failed file is skipped silently.
                    document = new RecipeDocument();
                }
            }
        }
        /// <summary>
        /// Check if the rcp name is valid
        /// </summary>
        /// <param name="docName">name to be checked</param>
        public static bool CheckPathName(string docName)
        {
            // Se estiver vazio, retorna inválido (não é permitido String "vazia" ou com WhiteSpaces)
            if (string.IsNullOrWhiteSpace(docName))
            {
                return false;
            }
            // Rooted names such as "/x" or "C:\x" are refused, so Path.Combine in CreateRecipe
            // cannot replace the recipe folder with them.
            if (Path.IsPathRooted(docName))
            {
                return false;
            }
            // This is a plain substring test, so besides "../x", any name with two dots in a row,
            // such as "a..b", is refused.
            if (docName.Contains(".."))
            {
                return false;
            }
            // Both slash kinds split segments. Empty segments from "a//b" or a trailing slash are
            // skipped rather than refused. Every other segment must pass ReservedWords, so
            // "line1/recipeA" is accepted only if both "line1" and "recipeA" are valid.
            string[] parts = docName.Split('/', '\\');
            foreach (string part in parts)
            {
                if (!string.IsNullOrEmpty(part) && !IsValidWord(part))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a new ReservedWords checker for each segment checked.
        /// </summary>
        private static bool IsValidWord(string word)
        {
            return new ReservedWords().IsValid(word, true);
        }
        /// <summary>
        /// Cria um novo documento e abre no editor
        /// </summary>
        /// <param name="recipeName">Name of the recipe</param>
        /// <param name="rpfPath">Path of the recipe data file</param>
        /// <param name="saveMode">Save mode of the recipe</param>
        /// <param name="tags">Tags of the recipe</param>
        /// <param name="relativeRpfPath">Whether the data file path is relative to the project</param>
        public static bool CreateRecipe(string recipeName, string rpfPath, RecipeSaveMode saveMode, string[] tags,
            bool relativeRpfPath = false)
        {
            try
            {
                // Null and empty names get their own message before CheckPathName runs.
                // Whitespace-only names reach CheckPathName and are logged as invalid.
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes,
                        StringTable.CreateRecipe_Error_EmptyDocName);
                    return false;
                }
                if (!CheckPathName(recipeName))
                {
                    string error = string.Format(StringTable.CreateRecipe_Error_InvalidDocName, recipeName);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                    return false;
                }
                RecipeEditor editor = new RecipeEditor();
                // An existing document of the same name is reused and its settings are
                // overwritten; otherwise a blank one is started. The editor created above is
                // attached either way.
                RecipeDocument document = GetRecipeDocument(recipeName);
                if (document == null)
                {
                    document = new RecipeDocument();
                }
                document.IsRelativePath = relativeRpfPath;
                document.Editor = editor;
                document.Path = Path.Combine(Paths.RecipePath, recipeName);
                // The default save mode gets .rpf and any other mode gets .xml, each appended only
                // if missing under a case-insensitive test: "data" becomes "data.rpf", while
                // "data.RPF" stays as is. A null rpfPath throws here and ends in the catch block,
                // returning false.
                if (saveMode == default)
                {
                    if (!rpfPath.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
                    {
                        rpfPath += ".rpf";
                    }
                }
                else if (!rpfPath.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    rpfPath += ".xml";
                }
                // A relative path is first placed under Paths.RecipePath and then turned back into
                // a path relative to the document folder for storage. RemoveRecipe and
                // GetRecipesFilesToSync resolve it again with GetPathAbsolutFromProjectPath.
                if (document.IsRelativePath)
                {
                    rpfPath = Path.Combine(Paths.RecipePath, rpfPath);
                    document.RecipePath = Paths.GetPathRelativeFromProjectPath(rpfPath, document.IsRelativePath, document.Folder);
                }
                else
                {
                    document.RecipePath = rpfPath;
                }
                document.SaveMode = saveMode;
                // Only a non-empty tags array replaces the item list; null or empty keeps any
                // items a reused document already had. Names that resolve to no runtime tag, or to
                // a dummy tag, are logged as alerts and skipped. Repeated names are not filtered
                // here, unlike in AppendTagsToRecipe.
                if (tags != null && tags.Length != 0)
                {
                    document.RecipeItems.Clear();
                    foreach (string tagName in tags)
                    {
                        ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                        if (tag == null || TagManager.IsDummyTag(tag))
                        {
                            string warning = string.Format(StringTable.SVRecipe_AppendTags_InvalidTag,
                                "SVRecipe.CreateRecipe", tagName, recipeName);
                            RuntimeLogger.Log(MessageSeverity.Alert, RuntimeSource.Recipes, warning);
                            continue;
                        }
                        RcpItem item = new RcpItem(tagName);
                        document.RecipeItems.Add(item);
                    }
                }
                // An existing .rcp file only triggers an alert; creation goes on and SaveAs writes
                // over it.
                if (File.Exists(Path.Combine(Paths.RecipePath, recipeName) + ".rcp"))
                {
                    RuntimeLogger.Log(MessageSeverity.Alert, RuntimeSource.Recipes,
                        StringTable.CreateRecipe_Warning_OverwritingFile);
                }
                // Only the last path segment is passed to SaveAs, so "line1/recipeA" is saved
                // under the name "recipeA". The folder part was already placed in document.Path
                // above.
                recipeName = Path.GetFileName(recipeName);
                document.SaveAs(recipeName);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, SaveAs included, is logged and reported as
                // false rather than rethrown.
                string message = string.Format(StringTable.SVRecipe_Exception, "SVRecipe.CreateRecipe", ex.Message);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, message);
                return false;
            }
        }
        /// <summary>
        /// Remove uma receita da lista de documentos.
        /// </summary>
        public static bool RemoveRecipe(string recipeName)
        {
            try
            {
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes,
                        StringTable.RemoveRecipe_Error_EmptyDocName);
                    return false;
                }
                // An empty name or a name that GetRecipeDocument cannot resolve returns false with
                // nothing deleted.
                RecipeDocument document = GetRecipeDocument(recipeName);
                if (document == null)
                {
                    string error = string.Format(StringTable.RemoveRecipe_Error_DocNotFound, recipeName);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                    return false;
                }
                // The document file at document.Path is deleted first, and a missing file is not
                // treated as an error.
                if (File.Exists(document.Path))
                {
                    File.Delete(document.Path);
                }
                // With no data file path stored, the removal counts as successful once the
                // document file is handled.
                if (string.IsNullOrEmpty(document.RecipePath))
                {
                    return true;
                }
                string dataFilePath = "";
                // Relative data paths are resolved against the document folder, reversing how
                // CreateRecipe stored them.
                if (document.IsRelativePath)
                {
                    dataFilePath = Paths.GetPathAbsolutFromProjectPath(document.RecipePath, document.Folder);
                }
                else
                {
                    dataFilePath = document.RecipePath;
                }
                if (File.Exists(dataFilePath))
                {
                    File.Delete(dataFilePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors such as a failed delete are logged with the exception and reported as
                // false. The document file may already be gone at that point.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, ex);
                return false;
            }
        }
        /// <summary>
        /// Retorna uma lista de tag names que aparecem dentro de uma determinada receita.
        /// </summary>
        public static List<string> GetRecipeTags(string recipeName)
        {
            // Always returns a list, empty when the name is empty or unknown, so callers need not
            // check for null.
            List<string> tagNames = new List<string>();
            RecipeDocument document;
            if (string.IsNullOrEmpty(recipeName))
            {
                string error = string.Format(StringTable.SVRecipe_Error_EmptyDocName,
                    "SVRecipe.GetRecipeTags");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return tagNames;
            }
            document = GetRecipeDocument(recipeName);
            if (document == null)
            {
                string error = string.Format(StringTable.SVRecipe_Error_DocNotFound,
                    "SVRecipe.GetRecipeTags", recipeName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return tagNames;
            }
            foreach (RcpItem item in document.RecipeItems)
            {
                // Items without a tag name, such as a trailing empty entry, are left out of the
                // result.
                if (!string.IsNullOrEmpty(item.TagName))
                {
                    tagNames.Add(item.TagName);
                }
            }
            return tagNames;
        }
        /// <summary>
        /// Adiciona uma tagName no fim da lista de tags.
        /// </summary>
        public static void AppendTagsToRecipe(string recipeName, string tagName)
        {
            // Wraps the single name in a list so both overloads share one code path.
            AppendTagsToRecipe(recipeName, new List<string> { tagName });
        }
        /// <summary>
        /// Adiciona uma lista de tags no fim da lista de tags.
        /// </summary>
        public static void AppendTagsToRecipe(string recipeName, List<string> tagNames)
        {
            RecipeDocument document;
            if (string.IsNullOrEmpty(recipeName))
            {
                string error = string.Format(StringTable.SVRecipe_Error_EmptyDocName,
                    "SVRecipe.AppendTagsToRecipe");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            document = GetRecipeDocument(recipeName);
            if (document == null)
            {
                string error = string.Format(StringTable.SVRecipe_Error_DocNotFound,
                    "SVRecipe.AppendTagsToRecipe", recipeName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            // A null or empty list leaves the document untouched and unsaved. Any non-empty list
            // ends in one Save, even when every name was skipped.
            if (tagNames != null && tagNames.Count > 0)
            {
                foreach (string tagName in tagNames)
                {
                    // Names that resolve to no runtime tag, or to a dummy tag, are logged as
                    // alerts and skipped before any change.
                    ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                    if (tag == null || TagManager.IsDummyTag(tag))
                    {
                        string warning = string.Format(StringTable.SVRecipe_AppendTags_InvalidTag,
                            "SVRecipe.AppendTagsToRecipe", tagName, recipeName);
                        RuntimeLogger.Log(MessageSeverity.Alert, RuntimeSource.Recipes, warning);
                        continue;
                    }
                    // Duplicates are found by comparing upper-cased names, so "Tank1" and "TANK1"
                    // count as the same tag.
                    if (!document.RecipeItems.Any(r => r.TagName.ToUpper() == tagName.ToUpper()))
                    {
                        RcpItem item = new RcpItem(tagName);
                        int count = document.RecipeItems.Count;
                        List<RcpItem> items = document.RecipeItems;
                        // If the list ends with an item whose tag name is empty, the new item goes
                        // just before it so the empty entry stays last: [A, ""] plus B gives [A,
                        // B, ""]. Otherwise the item is appended.
                        if (count > 0 && string.IsNullOrEmpty(items[^1].TagName))
                        {
                            document.RecipeItems.Insert(count - 1,
                                item); // coloca a tag antes do último item que é string vazia
                        }
                        else
                        {
                            document.RecipeItems.Add(item);
                        }
                        string debugMessage = string.Format(StringTable.AppendTagsFromRecipe_DebugLog, tagName, recipeName);
                        RuntimeLogger.Log(MessageSeverity.Trace, RuntimeSource.Recipes, debugMessage);
                        continue;
                    }
                    // This is reached only when the tag was already present, because the add
                    // branch continues. It only logs at Trace level and changes nothing.
                    if (document.RecipeItems.Any(r => r.TagName.ToUpper() == tagName.ToUpper()))
                    {
                        string message = string.Format(StringTable.AppendTagsFromRecipe_AddAlreadyIncludedTag, tagName,
                            recipeName);
                        RuntimeLogger.Log(MessageSeverity.Trace, RuntimeSource.Recipes, message);
                    }
                }
                document.Save();
            }
        }
        /// <summary>
        /// Remove uma tagName.
        /// </summary>
        public static void RemoveTagsFromRecipe(string recipeName, string tagName)
        {
            // Wraps the single name in a list so both overloads share one code path.
            RemoveTagsFromRecipe(recipeName, new List<string> { tagName });
        }
        /// <summary>
        /// Remove uma lista de tags.
        /// </summary>
        public static void RemoveTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            RecipeDocument document;
            if (string.IsNullOrEmpty(recipeName))
            {
                string error = string.Format(StringTable.SVRecipe_Error_EmptyDocName,
                    "SVRecipe.RemoveTagsFromRecipe");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            document = GetRecipeDocument(recipeName);
            if (document == null)
            {
                string error = string.Format(StringTable.SVRecipe_Error_DocNotFound,
                    "SVRecipe.RemoveTagsFromRecipe", recipeName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            // Empty names are skipped silently. For each other name, only the first
            // case-insensitive match is removed, and a name with no match is logged as an alert.
            foreach (string tagName in tagNames)
            {
                if (string.IsNullOrEmpty(tagName))
                {
                    continue;
                }
                RcpItem item = document.RecipeItems.FirstOrDefault(r => r.TagName.ToUpper().Equals(tagName.ToUpper()));
                if (item != null)
                {
                    document.RecipeItems.Remove(item);
                    string debugMessage = string.Format(StringTable.RemoveTagsFromRecipe_DebugLog, tagName, recipeName);
                    RuntimeLogger.Log(MessageSeverity.Trace, RuntimeSource.Recipes, debugMessage);
                    continue;
                }
                string warning = string.Format(StringTable.RemoveTagsFromRecipe_Error_TagNotFound, tagName, recipeName);
                RuntimeLogger.Log(MessageSeverity.Alert, RuntimeSource.Recipes, warning);
            }
            // The document is saved after the loop even when no item was removed.
            document.Save();
        }
        /// <summary>
        /// Substitui a lista de tags de uma receita
        /// </summary>
        public static void ReplaceTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            RecipeDocument document;
            string message;
            if (string.IsNullOrEmpty(recipeName))
            {
                string error = string.Format(StringTable.SVRecipe_Error_EmptyDocName,
                    "SVRecipe.ReplaceTagsFromRecipe");
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            document = GetRecipeDocument(recipeName);
            if (document == null)
            {
                string error = string.Format(StringTable.SVRecipe_Error_DocNotFound,
                    "SVRecipe.ReplaceTagsFromRecipe", recipeName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                return;
            }
            // The old items are cleared before any new name is looked at, including a trailing
            // empty entry that AppendTagsToRecipe keeps last.
            document.RecipeItems.Clear();
            message = string.Format(StringTable.ReplaceTagsFromRecipe_DebugLog, recipeName);
            RuntimeLogger.Log(MessageSeverity.Trace, RuntimeSource.Recipes, message);
            foreach (string tagName in tagNames)
            {
                // Unlike CreateRecipe and AppendTagsToRecipe, names are not checked against
                // TagManager here. Only empty names and case-insensitive repeats are skipped, so
                // ["A", "a", "", "B"] yields items A and B.
                if (!string.IsNullOrEmpty(tagName))
                {
                    if (document.RecipeItems.FirstOrDefault(r => r.TagName.ToUpper().Equals(tagName.ToUpper())) == null)
                    {
                        RcpItem item = new RcpItem(tagName);
                        document.RecipeItems.Add(item);
                        message = string.Format(StringTable.ReplaceTagsFromRecipe_DebugLog1, tagName, recipeName);
                        RuntimeLogger.Log(MessageSeverity.Trace, RuntimeSource.Recipes, message);
                    }
                }
            }
            document.Save();
        }
        /// <summary>
        /// Retorna a lista de todas as receitas de certo equipamento.
        /// A receita possui o nome do arquivo e o nome da receita.
        /// </summary>
        public static List<string> GetRecipeNames(string folderName)
        {
            List<string> recipeNames = new List<string>();
            // The folder name is combined with Paths.RecipePath, and the shared editor fills a
            // list that starts empty on every call.
            string folderPath = Path.Combine(Paths.RecipePath, folderName);
            recipeEditor.GetDocuments(folderPath, recipeNames);
            return recipeNames;
        }
        /// <summary>
        /// List of all document in editor
        /// </summary>
        public static IList<string> RecipeDocs => recipeEditor.GetAllDocuments();
        /// <summary>
        /// Returns a reference to a recipe document loaded in rcp Manager.
        /// To change the info, call SaveRecipe()
        /// </summary>
        /// <param name="RecipeFile">Name of the recipe file</param>
        public static RecipeDocument GetRecipeDocument(string RecipeFile)
        {
            // Returns null for an empty name, as it does when nothing matches, so callers handle
            // both cases with one null check.
            if (string.IsNullOrEmpty(RecipeFile))
            {
                return null;
            }
            // Everything from the first dot on is dropped, so "RecipeA.rcp" becomes "RecipeA". A
            // name with an inner dot, such as "v1.2", is cut to "v1".
            RecipeFile = RecipeFile.Split('.')[0];
            // RecipeDocs calls GetAllDocuments again on every lookup, and the first matching entry
            // wins.
            foreach (string documentPath in RecipeDocs)
            {
                // After backslashes are normalized, the entry is reduced to its last segment, so
                // "Line1\RecipeA" is compared as "RecipeA". A bare name can therefore match a
                // document in any subfolder.
                string documentName = documentPath.Replace("\\", "/");
                if (documentName.Contains("/"))
                {
                    documentName = documentName.Split('/')[documentName.Split('/').Length - 1];
                }
                if (documentName.Equals(RecipeFile, StringComparison.CurrentCultureIgnoreCase))
                {
                    return recipeEditor.CreateDocument(documentPath) as RecipeDocument;
                }
                // Failing that, the whole entry is compared with the requested name, both with
                // backslashes normalized, which lets a caller pick a document by its
                // folder-qualified path.
                if (documentPath.Replace("\\", "/")
                    .Equals(RecipeFile.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                {
                    return recipeEditor.CreateDocument(documentPath) as RecipeDocument;
                }
            }
            return null;
        }
        /// <summary>
        /// Retorna a lista com os atributos da receita
        /// </summary>
        public static List<string> GetRecipeHeader(string recipeName)
        {
            try
            {
                // Every failure, exceptions included, returns an empty list instead of null, so a
                // count of zero tells callers the lookup failed.
                if (string.IsNullOrEmpty(recipeName))
                {
                    string error = string.Format(StringTable.SVRecipe_Error_EmptyDocName,
                        "SVRecipe.GetRecipeHeader");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                    return new List<string>();
                }

                RecipeDocument document = GetRecipeDocument(recipeName);
                if (document == null)
                {
                    string error = string.Format(StringTable.SVRecipe_Error_DocNotFound,
                        "SVRecipe.GetRecipeHeader", recipeName);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipes, error);
                    return new List<string>();
                }
                // On success the header holds six entries in this order: data file path,
                // relative-path flag as text, type label, save mode, save trigger and load
                // trigger. Callers read it by position.
                List<string> header = new List<string>();
                header.Add(document.RecipePath);
                header.Add(document.IsRelativePath.ToString());
                // A TypeIndex of 0 is reported as "Default" with its save mode. Any other value is
                // reported as "Smart" with an empty save-mode slot, so later positions do not
                // shift.
                if (document.TypeIndex == 0)
                {
                    header.Add("Default");
                    header.Add(document.SaveMode.ToString());
                }
                else
                {
                    header.Add("Smart");
                    header.Add("");
                }

                header.Add(document.TriggerSave.ToString());
                header.Add(document.TriggerLoad.ToString());
                return header;
            }
            catch (Exception ex)
            {
                string message = string.Format(StringTable.SVRecipe_Exception,
                    "SVRecipe.GetRecipeHeader", ex.Message);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Archiving, message);
                return new List<string>();
            }
        }
        /// <summary>
        /// Get the name of recipes files to sync
        /// </summary>
        public static List<string> GetRecipesFilesToSync()
        {
            List<string> files = new List<string>();

            // A fresh editor loads the whole document set here instead of the shared recipeEditor,
            // and items that are not RecipeDocument are skipped.
            RecipeEditor editor = new RecipeEditor();
            foreach (IDocument item in editor.LoadAllDocuments())
            {
                RecipeDocument document = item as RecipeDocument;
                if (document != null)
                {
                    // Relative paths are resolved against the document folder, as CreateRecipe
                    // stored them. Only files that exist are listed, so recipes without a data file
                    // are left out.
                    string filePath = document.IsRelativePath ? Paths.GetPathAbsolutFromProjectPath(document.RecipePath, document.Folder) : document.RecipePath;
                    if (File.Exists(filePath))
                    {
                        files.Add(filePath);
                    }
                }
            }
            return files;
        }
    }
}
