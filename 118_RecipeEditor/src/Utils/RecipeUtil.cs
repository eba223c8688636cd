/*
 * Loads, saves, creates, deletes and edits the tags of recipe documents, all through static
 * methods that look recipes up by name. Most operations start with GetRecipeDocument, which
 * matches a bare name or a relative path against the shared RecipeEditor's document list and
 * returns that editor's document; when nothing matches, the caller logs an error and returns
 * false, null or an empty list. Load and save branch on TypeIndex: type 0 calls LoadRecipe or
 * SaveRecipe directly, and any other type goes through LoadSaveSmart, either on a new STA thread
 * with no result (Save, Load) or through the dispatcher with the boolean outcome returned
 * (SaveAndWait, LoadSync, LoadExSync). Tag edits change the document's RecipeItems list and then
 * write it back with Save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor;
using WPFHelpers.MockHelper;

namespace RecipeEditor.Utils
{
    public class RecipeUtil
    {
        #region Constructor

        /// <summary>
        /// Runs once, before the first use of any static member, so sm_recipeEditor already exists
        /// when GetRecipeDocument, RecipeDocs or GetRecipeNames first reads it.
        /// </summary>
        static RecipeUtil()
        {
            sm_recipeEditor = new RecipeEditor();
        }

        /// <summary>
        /// Every other member is static, so an instance carries no state of its own.
        /// </summary>
        public RecipeUtil()
        {
        }

        #endregion Constructor

        #region Fields

        /// <summary>
        /// Log source for the file-not-found errors raised by the load and save methods.
        /// </summary>
        const RuntimeSource RecipeFileLogSource = (RuntimeSource) 8;

        /// <summary>
        /// Log source used only by the exception handler of GetRecipeHeader.
        /// </summary>
        const RuntimeSource RecipeHeaderLogSource = (RuntimeSource) 11;

        /// <summary>
        /// Shared editor that backs every name lookup through RecipeDocs and GetRecipeDocument, and
        /// the folder listing in GetRecipeNames.
        /// </summary>
        static readonly RecipeEditor sm_recipeEditor;

        #endregion Fields

        #region Properties

        public static Kernel.Engine.IEngine RecipeEngine { get; set; } = null;

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Starts a save and returns without reporting success; a failure shows up only in the log.
        /// Type 0 documents save on the calling thread, and any other type saves on a new thread.
        /// </summary>
        public static void Save(string recipe)
        {
            RecipeDocument doc = GetRecipeDocument(recipe);

            // A missing document and a missing .rcp file both log the same message, so the log
            // does not tell the two cases apart.
            if (doc == null)
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            else if (!File.Exists(Path.Combine(doc.Folder + doc.Name + ".rcp")))
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            else
            {
                // Type 0 saves synchronously here; every other value is handed to the worker
                // thread below and this method returns before that save ends.
                switch (doc.TypeIndex)
                {
                    case 0:
                        doc.SaveRecipe();
                        return;
                    default:
                    {
                        // The thread runs the object overload of LoadSaveSmart, which unpacks the
                        // array built below: element 0 is the document, element 1 is true for
                        // save.
                        var thread = new Thread(LoadSaveSmart);
                        // Copies the caller's UI culture, so culture-sensitive lookups on the
                        // worker use the same culture rather than the thread default.
                        thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        object[] parameters = {doc, true};
                        // Apartment state can only be set before Start, so this call must stay
                        // ahead of thread.Start.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start(parameters);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as Save(string), except that a type 0 document is saved with SaveRecipe(path)
        /// and the worker receives a three-element array that ends with path.
        /// </summary>
        public static void Save(string recipe, string path)
        {
            RecipeDocument doc = GetRecipeDocument(recipe);

            if (doc == null)
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            else if (!File.Exists(Path.Combine(doc.Folder + doc.Name + ".rcp")))
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            else
            {
                switch (doc.TypeIndex)
                {
                    case 0:
                        doc.SaveRecipe(path);
                        return;
                    default:
                    {
                        var thread = new Thread(LoadSaveSmart);
                        thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                        object[] parameters = {doc, true, path};
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start(parameters);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a load and returns without a result. Type 0 documents load on the calling thread,
        /// and any other type loads on a new STA thread that carries the caller's UI culture.
        /// </summary>
        public static void Load(string recipe)
        {
            RecipeDocument doc = GetRecipeDocument(recipe);
            if (doc != null)
            {
                // The existence check uses Folder + Name + ".rcp" joined as plain strings, the
                // same path the save methods check.
                if (File.Exists(doc.Folder + doc.Name + ".rcp"))
                {
                    switch (doc.TypeIndex)
                    {
                        case 0:
                            doc.LoadRecipe();
                            break;
                        default:
                        {
                            var thread = new Thread(LoadSaveSmart);
                            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                            // False in element 1 tells LoadSaveSmart to load and to read
                            // LoadResult.
                            object[] parameters = {doc, false};
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.Start(parameters);
                        }
                            break;
                    }
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                }
            }
            else
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            }
        }

        /// <summary>
        /// Same as Load(string), except that a type 0 document loads with LoadRecipe(path) and the
        /// worker array carries path as its third element.
        /// </summary>
        public static void Load(string recipe, string path)
        {
            RecipeDocument doc = GetRecipeDocument(recipe);
            if (doc != null)
            {
                if (File.Exists(doc.Folder + doc.Name + ".rcp"))
                {
                    switch (doc.TypeIndex)
                    {
                        case 0:
                            doc.LoadRecipe(path);
                            break;
                        default:
                        {
                            var thread = new Thread(LoadSaveSmart);
                            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                            object[] parameters = {doc, false, path};
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.Start(parameters);
                        }
                            break;
                    }
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                }
            }
            else
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                    StringTable.RecipeDocument_ErrorFileNotFound);
            }
        }

        /// <summary>
        /// Blocking form of Save that returns the outcome: false when the document or its .rcp file
        /// is missing, or when any step throws, and otherwise the document's SaveResult.
        /// </summary>
        public static bool SaveAndWait(string recipe)
        {
            bool retVal = false;

            try
            {
                RecipeDocument doc = GetRecipeDocument(recipe);

                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                // Path.Combine with a single argument returns that argument, so this is the same
                // concatenated path the other methods check.
                string path = Path.Combine(doc.Folder + doc.Name + ".rcp");
                if (!File.Exists(path))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                switch (doc.TypeIndex)
                {
                    case 0:
                        doc.SaveRecipe();
                        // SaveResult is read right after SaveRecipe, so it holds this call's
                        // outcome; any exception from either is caught below and turns into false.
                        retVal = doc.SaveResult.Value;
                        return retVal;
                    default:
                    {
                        // The lambda writes retVal through ref, and the method returns it once
                        // Invoke has come back.
                        Mock.CurrentDispatcher.Invoke(() => LoadSaveSmart(doc, true, ref retVal));
                        return retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything thrown during lookup, save or the dispatcher call ends up here, logged
                // under the System source, and the method returns false.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Same as SaveAndWait(string), except that a type 0 document saves to path and lookup
        /// failures are logged under the System source with a different message.
        /// </summary>
        public static bool SaveAndWait(string recipe, string path)
        {
            bool retVal = false;

            try
            {
                RecipeDocument doc = GetRecipeDocument(recipe);

                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        StringTable.RecipeUtil_EmptyRpfPathError);
                    return retVal;
                }

                string rcpPath = Path.Combine(doc.Folder + doc.Name + ".rcp");
                if (!File.Exists(rcpPath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        StringTable.RecipeUtil_EmptyRpfPathError);
                    return retVal;
                }

                switch (doc.TypeIndex)
                {
                    case 0:
                        doc.SaveRecipe(path);
                        retVal = doc.SaveResult.Value;
                        return retVal;
                    default:
                    {
                        Mock.CurrentDispatcher.Invoke(() => LoadSaveSmart(doc, true, ref retVal));
                        return retVal;
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Blocking load that returns its outcome: false when the document or .rcp file is missing
        /// or anything throws; otherwise LoadResult after a direct LoadRecipe for type 0, or after
        /// LoadSaveSmart run through the dispatcher for other types.
        /// </summary>
        public static bool LoadSync(string recipe)
        {
            bool retVal = false;

            try
            {
                RecipeDocument doc = GetRecipeDocument(recipe);

                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                if (!File.Exists(doc.Folder + doc.Name + ".rcp"))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                // Type 0 takes the direct path; every other type falls through to the dispatcher
                // call below.
                if (doc.TypeIndex == 0)
                {
                    doc.LoadRecipe();
                    retVal = doc.LoadResult.Value;
                    return retVal;
                }

                Mock.CurrentDispatcher.Invoke(() => LoadSaveSmart(doc, false, ref retVal));
                return retVal;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Same as LoadSync, except that a type 0 document is loaded from path.
        /// </summary>
        public static bool LoadExSync(string recipe, string path)
        {
            bool retVal = false;

            try
            {
                RecipeDocument doc = GetRecipeDocument(recipe);

                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                if (!File.Exists(doc.Folder + doc.Name + ".rcp"))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeFileLogSource,
                        StringTable.RecipeDocument_ErrorFileNotFound);
                    return retVal;
                }

                if (doc.TypeIndex == 0)
                {
                    doc.LoadRecipe(path);
                    retVal = doc.LoadResult.Value;
                    return retVal;
                }

                Mock.CurrentDispatcher.Invoke(() => LoadSaveSmart(doc, false, ref retVal));
                return retVal;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Entry point for the worker threads started by Save and Load; it expects an object array
        /// holding the document, a save flag and, optionally, a path string.
        /// </summary>
        public static void LoadSaveSmart(object parameters)
        {
            object[] para = (object[]) parameters;
            //Document
            RecipeDocument doc = (RecipeDocument) para[0];
            bool isSave = (bool) para[1];

            if (para.Length == 3)
            {
                string path = (string) para[2]; //should throw for safety..
            }

            // The result written into ret stays local, so a caller on a worker thread gets no
            // outcome from this overload.
            bool ret = false;

            LoadSaveSmart(doc, isSave, ref ret);
        }

        /// <summary>
        /// Both branches run the document's own LoadSaveSmart with the same flag and differ only in
        /// which result they read: isSave true copies SaveResult, and false copies LoadResult into
        /// ret.
        /// </summary>
        public static void LoadSaveSmart(RecipeDocument doc, bool isSave, ref bool ret)
        {
            if (isSave)
            {
                doc.LoadSaveSmart(isSave);
                ret = doc.SaveResult.Value;
            }

            //default: load
            else
            {
                doc.LoadSaveSmart(isSave);
                ret = doc.LoadResult.Value;
            }
        }

        #endregion Public methods

        #region Recipe Apps Manager

        /// <summary>
        /// Opens and loads every .rcp file in the "Aplicativos" subfolder of the recipe path; if
        /// that folder is missing, the method does nothing.
        /// </summary>
        public static void LoadRecipeApplications()
        {
            var dir = Path.Combine(Paths.RecipePath, "Aplicativos");
            if (Paths.DirectoryExists(dir))
            {
                string[] fileList = Paths.GetFiles(dir, "*.rcp");
                // ReSharper disable once UnusedVariable
                var test = new RecipeEditor();
                RecipeDocument doc = new RecipeDocument();

                for (int i = 0; i < fileList.Length; i++)
                {
                    string item = fileList[i];
                    // Open is called on the document left over from the previous file; when it
                    // does not return a RecipeDocument, the else branch puts in a new instance so
                    // the next iteration has an object to call Open on.
                    doc = doc.Open(item) as RecipeDocument;
                    if (doc != null)
                    {
                        doc.LoadRecipe();
                    }
                    else
                    {
                        // A file that fails to open is skipped without logging.
                        doc = new RecipeDocument();
                    }
                }
            }
        }

        #endregion Recipe Apps Manager

        #region Recipe Editing methods

        /// <summary>
        /// Checks a recipe filename/path is valid.
        /// </summary>
        /// <param name="docName">The filename/path to validate.</param>
        /// <returns>Returns true if valid, else false.</returns>
        public static bool CheckPathName(string docName)
        {
            // The checks run in order, and the first failure returns false: blank, rooted,
            // containing "..", and then the per-segment name rules.
            if (string.IsNullOrWhiteSpace(docName))
                return false;

            // A rooted name such as "C:\batch" or "/batch" would resolve outside the recipe folder
            // when combined, so it is refused.
            if (Path.IsPathRooted(docName))
                return false;

            if (docName.Contains(".."))
                return false;

            // Both separator kinds split the name; for example, "Line1\batch" and "Line1/batch"
            // both give the segments "Line1" and "batch".
            string[] splitString = docName.Split(new[] {'/', '\\'});

            for (int i = 0; i < splitString.Length; i++)
            {
                string subItemContent = splitString[i];

                // Empty segments from doubled or trailing separators, as in "Line1//batch" or
                // "Line1/", are skipped rather than rejected.
                if (string.IsNullOrEmpty(subItemContent))
                    continue;

                if (!CheckNameRules(subItemContent))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Each segment is checked against ReservedWords with the flag set to true; a new
        /// ReservedWords instance is built for every segment.
        /// </summary>
        static bool CheckNameRules(object name) => new ReservedWords().IsValid((string) name, true);

        /// <summary>
        /// Called to create a recipe.
        /// </summary>
        /// <param name="recipeName">The display name of the recipe.</param>
        /// <param name="rpfPath">The full path to the RPF to save.</param>
        /// <param name="saveMode"><see cref="RecipeSaveMode"/></param>
        /// <param name="tags">Recipe requisites.</param>
        /// <returns>Returns true if a recipe is successfully created.</returns>
        public static bool CreateRecipe(
          string recipeName,
          string rpfPath,
          RecipeSaveMode saveMode,
          string[] tags,
          bool relativeRpfPath = false)
        {
            bool bRet = false;
            RecipeDocument doc;

            try
            {
                // An empty name is rejected before CheckPathName so it gets its own log message.
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        StringTable.CreateRecipe_Error_EmptyDocName);
                    return bRet;
                }

                if (!CheckPathName(recipeName))
                {
                    var msg = string.Format(StringTable.CreateRecipe_Error_InvalidDocName, recipeName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, msg);
                    return bRet;
                }

                // A fresh editor is assigned to the document below, whether the document is new or
                // was found by name.
                RecipeEditor docType = new RecipeEditor();
                doc = GetRecipeDocument(recipeName);

                // An unknown name leads to a new document; a known one is reconfigured and saved
                // over, keeping any fields this method does not set.
                if (doc == null)
                {
                    doc = new RecipeDocument();
                }

                // This flag must be set before the data path is computed, because the branch below
                // reads doc.IsRelativePath.
                doc.IsRelativePath = relativeRpfPath;
                doc.Editor = docType;
                // With its extension, so that Folder is the recipe's folder on Linux too (a
                // Unix path without an extension counts as a folder).
                doc.Path = Path.Combine(Paths.RecipePath, recipeName) + ".rcp";

                // The data-file extension follows the save mode, compared case-insensitively. For
                // example, "batch" becomes "batch.rpf" under File and "batch.xml" otherwise.
                // "batch.RPF" is left unchanged.
                if (saveMode == RecipeSaveMode.File)
                {
                    if (!rpfPath.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
                        rpfPath += ".rpf";
                }
                else if (!rpfPath.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase))
                {
                    rpfPath += ".xml";
                }

                // Runs after doc.Path is set, so doc.Folder is the new recipe's folder; the data
                // path is first anchored under the recipe path and then turned into a path
                // relative to that folder and the project.
                if (doc.IsRelativePath)
                {
                    rpfPath = Path.Combine(Paths.RecipePath, rpfPath);
                    doc.RecipePath = Paths.GetPathRelativeFromProjectPath(rpfPath, doc.IsRelativePath, doc.Folder);
                }
                else
                {
                    // An absolute data path is stored exactly as given, extension included.
                    doc.RecipePath = rpfPath;
                }

                doc.SaveMode = saveMode;

                // Items are replaced only when tags are given; null or an empty array leaves an
                // existing document's items untouched.
                if (tags != null && tags.Length != 0)
                {
                    doc.RecipeItems.Clear();

                    foreach (string tagName in tags)
                    {
                        var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

                        // Names that do not resolve to a runtime tag, or that resolve to a dummy
                        // tag, are logged as warnings and skipped, and creation still goes on.
                        if (tag == null || TagManager.IsDummyTag(tag))
                        {
                            var msg = string.Format(StringTable.SVRecipe_AppendTags_InvalidTag,
                                "SVRecipe.CreateRecipe", tagName, recipeName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, msg);
                            continue;
                        }

                        // Each valid name is added as given; this loop does no duplicate check.
                        var rcpItem = new RcpItem(tagName);
                        doc.RecipeItems.Add(rcpItem);
                    }
                }

                // An existing .rcp file only triggers a warning; the save below overwrites it.
                if (File.Exists(Path.Combine(Paths.RecipePath, recipeName) + ".rcp"))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System,
                        StringTable.CreateRecipe_Warning_OverwritingFile);
                }

                // Only the last path segment is passed to SaveAs; for example, "Line1/batch" saves
                // as "batch", and the folder part reached the document through doc.Path.
                recipeName = Path.GetFileName(recipeName);
                doc.SaveAs(recipeName);
                bRet = true;
            }
            catch (Exception ex)
            {
                // Exceptions, including the one a null rpfPath raises at the extension check, are
                // logged with their message and make the method return false.
                var msg = string.Format(StringTable.SVRecipe_Exception, "SVRecipe.CreateRecipe", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Deletes the recipe's .rcp file and its data file. It returns true once the document is
        /// found, even when neither file existed on disk, and false for an empty name, an unknown
        /// recipe or an exception.
        /// </summary>
        public static bool RemoveRecipe(string recipeName)
        {
            bool bRet;
            try
            {
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        StringTable.RemoveRecipe_Error_EmptyDocName);
                    bRet = false;
                    return bRet;
                }

                RecipeDocument doc = GetRecipeDocument(recipeName);
                if (doc != null)
                {
                    // The .rcp file is removed first, so if deleting the data file throws, the
                    // recipe definition is already gone.
                    if (File.Exists(doc.Path))
                        File.Delete(doc.Path);

                    //null or empty
                    if (!string.IsNullOrEmpty(doc.RecipePath))
                    {
                        string f = "";

                        // A relative data path is resolved against the project and the document
                        // folder, the reverse of the conversion done in CreateRecipe.
                        if (doc.IsRelativePath)
                            f = Paths.GetPathAbsolutFromProjectPath(doc.RecipePath, doc.Folder);
                        else
                            f = doc.RecipePath;

                        if (File.Exists(f))
                            File.Delete(f);
                    }
                }
                else
                {
                    var msg = string.Format(StringTable.RemoveRecipe_Error_DocNotFound, recipeName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, msg);
                    bRet = false;
                    return bRet;
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                bRet = false;
                return bRet;
            }

            return true;
        }

        /// <summary>
        /// Returns the non-empty tag names in item order; an empty or unknown recipe name also
        /// gives an empty list, so only the log tells that case apart from a recipe with no tags.
        /// </summary>
        public static List<string> GetRecipeTags(string recipeName)
        {
            List<string> tags = new List<string>();

            if (string.IsNullOrEmpty(recipeName))
            {
                var msg = string.Format(StringTable.SVRecipe_Error_EmptyDocName, "SVRecipe.GetRecipeTags");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return tags;
            }

            RecipeDocument doc = GetRecipeDocument(recipeName);
            if (doc != null)
            {
                for (int i = 0; i < doc.RecipeItems.Count; ++i)
                {
                    RcpItem item = doc.RecipeItems[i];
                    // Items with an empty TagName are left out of the result.
                    if (!string.IsNullOrEmpty(item.TagName))
                    {
                        tags.Add(item.TagName);
                    }
                }
            }
            else
            {
                var msg = string.Format(StringTable.SVRecipe_Error_DocNotFound, "SVRecipe.GetRecipeTags", recipeName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return tags;
            }

            return tags;
        }

        /// <summary>
        /// Wraps the single name in a one-element list for the list overload.
        /// </summary>
        public static void AppendTagsToRecipe(string recipeName, string tagName)
        {
            AppendTagsToRecipe(recipeName, new List<string> {tagName});
        }

        /// <summary>
        /// Adds each valid tag that is not already in the recipe, matching names case-insensitively
        /// through ToUpper, and saves only when the list is non-null and non-empty.
        /// </summary>
        public static void AppendTagsToRecipe(string recipeName, List<string> tagNames)
        {
            if (string.IsNullOrEmpty(recipeName))
            {
                var msg = string.Format(StringTable.SVRecipe_Error_EmptyDocName, "SVRecipe.AppendTagsToRecipe");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            RecipeDocument doc = GetRecipeDocument(recipeName);
            if (doc == null)
            {
                var msg = string.Format(StringTable.SVRecipe_Error_DocNotFound, "SVRecipe.AppendTagsToRecipe",
                    recipeName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            if (tagNames != null && tagNames.Count > 0)
            {
                //Checks for duplicated entries
                foreach (string tagName in tagNames)
                {
                    // A name that does not resolve, or that resolves to a dummy tag, is logged as
                    // a warning and does not stop the remaining names.
                    var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

                    if (tag is null || TagManager.IsDummyTag(tag))
                    {
                        var msg = string.Format(StringTable.SVRecipe_AppendTags_InvalidTag,
                            "SVRecipe.AppendTagsToRecipe", tagName, recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System,
                            msg);
                    }

                    //Verifica se já foi incluso.
                    else if (!doc.RecipeItems.Any(r => r.TagName.ToUpper() == tagName.ToUpper()))
                    {
                        // An earlier name in the same list is already in RecipeItems when a repeat
                        // is checked, so the repeat lands in the already-included branch.
                        var rcpItem = new RcpItem(tagName);
                        //Insert tags according to delete buttons position.
                        int count = doc.RecipeItems.Count;
                        // When the last item has an empty TagName, the new item goes in front of
                        // it so that row stays last; for example, [A, B, ""] plus C becomes [A, B,
                        // C, ""].
                        if (count > 0 && string.IsNullOrEmpty(doc.RecipeItems[doc.RecipeItems.Count - 1].TagName))
                            doc.RecipeItems.Insert(count - 1, rcpItem);
                        else doc.RecipeItems.Add(rcpItem);
                        var msg = string.Format(StringTable.AppendTagsFromRecipe_DebugLog, tagName, recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, msg);
                    }

                    else if (doc.RecipeItems.Any(r => r.TagName.ToUpper() == tagName.ToUpper()))
                    {
                        // A tag that is already present is only noted at Debug level.
                        var msg = string.Format(StringTable.AppendTagsFromRecipe_AddAlreadyIncludedTag, tagName,
                            recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, msg);
                    }
                }

                // Called once after the loop, so every accepted tag is written in a single save.
                doc.Save();
            }
        }

        /// <summary>
        /// Wraps the single name in a one-element list for the list overload.
        /// </summary>
        public static void RemoveTagsFromRecipe(string recipeName, string tagName)
        {
            RemoveTagsFromRecipe(recipeName, new List<string> {tagName});
        }

        /// <summary>
        /// Removes the first case-insensitive match for each name. tagNames must not be null, since
        /// the loop has no guard and this method catches no exceptions.
        /// </summary>
        public static void RemoveTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            if (string.IsNullOrEmpty(recipeName))
            {
                var msg = string.Format(StringTable.SVRecipe_Error_EmptyDocName, "SVRecipe.RemoveTagsFromRecipe");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            RecipeDocument doc = GetRecipeDocument(recipeName);
            if (doc == null)
            {
                var msg = string.Format(StringTable.SVRecipe_Error_DocNotFound, "SVRecipe.RemoveTagsFromRecipe",
                    recipeName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            foreach (var tagName in tagNames)
            {
                // Empty names are skipped silently; names are not checked against the tag manager,
                // so any name still in the recipe can be removed.
                if (!string.IsNullOrEmpty(tagName))
                {
                    // Only the first matching item goes per name; listing a name twice removes a
                    // second copy only if one exists.
                    RcpItem recipeItem = doc.RecipeItems.FirstOrDefault(r => r.TagName.ToUpper().Equals(tagName.ToUpper()));
                    if (recipeItem != null)
                    {
                        doc.RecipeItems.Remove(recipeItem);
                        var msg = string.Format(StringTable.RemoveTagsFromRecipe_DebugLog, tagName, recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, msg);
                    }
                    else
                    {
                        var msg = string.Format(StringTable.RemoveTagsFromRecipe_Error_TagNotFound, tagName, recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System,
                            msg);
                    }
                }
            }

            // The document is saved even when no name matched.
            doc.Save();
        }

        /// <summary>
        /// Replaces the recipe's whole item list with the unique non-empty names given, with no
        /// tag-manager validation. The list is cleared before tagNames is read, so tagNames must
        /// not be null.
        /// </summary>
        public static void ReplaceTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            if (string.IsNullOrEmpty(recipeName))
            {
                var msg = string.Format(StringTable.SVRecipe_Error_EmptyDocName, "SVRecipe.ReplaceTagsFromRecipe");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            RecipeDocument doc = GetRecipeDocument(recipeName);
            if (doc == null)
            {
                var msg = string.Format(StringTable.SVRecipe_Error_DocNotFound, "SVRecipe.ReplaceTagsFromRecipe",
                    recipeName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                    msg);
                return;
            }

            // Remove all tags
            doc.RecipeItems.Clear();
            // Logged once after clearing, before any item is added back.
            string lm = string.Format(StringTable.ReplaceTagsFromRecipe_DebugLog, recipeName);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, lm);

            // Duplicates are dropped case-insensitively; for example, ["Temp", "TEMP", "Speed"]
            // yields the items Temp and Speed.
            foreach (string tagName in tagNames)
            {
                if (!string.IsNullOrEmpty(tagName))
                {
                    // Add tag if it is not duplicated
                    // ReSharper disable once InvertIf
                    if (doc.RecipeItems.FirstOrDefault(r => r.TagName.ToUpper().Equals(tagName.ToUpper())) == null)
                    {
                        var rcpItem = new RcpItem(tagName);
                        doc.RecipeItems.Add(rcpItem);
                        
                        lm = string.Format(StringTable.ReplaceTagsFromRecipe_DebugLog1, tagName, recipeName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, lm);
                    }
                }
            }

            // A single save writes the cleared and refilled list; an empty tagNames list saves a
            // recipe with no items.
            doc.Save();
        }

        /// <summary>
        /// Lists the documents the shared editor finds in the given subfolder of the recipe path;
        /// the list starts empty and GetDocuments fills it.
        /// </summary>
        public static List<string> GetRecipeNames(string folderName)
        {
            List<string> fileNames = new List<string>();
            var folder = Path.Combine(Paths.RecipePath, folderName);
            sm_recipeEditor.GetDocuments(folder, fileNames);
            return fileNames;
        }

        /// <summary>
        /// Evaluated on every access, so each call asks the editor for its current document list.
        /// </summary>
        public static IList<string> RecipeDocs => sm_recipeEditor.GetAllDocuments();

        /// <summary>
        /// Finds a recipe by file name or by relative path, compared case-insensitively with either
        /// separator, and returns null for a null or empty name or when nothing matches.
        /// </summary>
        public static RecipeDocument GetRecipeDocument(string RecipeFile)
        {
            if (!string.IsNullOrEmpty(RecipeFile))
            {
                // Everything from the first dot on is dropped, so "batch" and "batch.rcp" both
                // look up "batch".
                RecipeFile = RecipeFile.Split('.')[0];
                using (var enumerator = RecipeDocs.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string current = enumerator.Current;
                        // Backslashes become forward slashes, so the last segment can be taken the
                        // same way for either separator.
                        string fileName = current.Replace("\\", "/");
                        if (fileName.Contains("/"))
                        {
                            // Keeps only the last segment; for example, "Line1\batch" becomes
                            // "batch".
                            fileName = fileName.Split('/')[fileName.Split('/').Length - 1];
                        }

                        // Matches on the bare file name or on the whole normalized path; for
                        // example, "BATCH" and "line1/batch" both match the entry "Line1\batch".
                        // The first entry that matches wins, so same-named recipes in different
                        // folders resolve to whichever the editor lists first.
                        if (fileName.Equals(RecipeFile, StringComparison.CurrentCultureIgnoreCase) ||
                            current.Replace("\\", "/").Equals(RecipeFile.Replace("\\", "/"),
                                StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The match goes to the shared editor's CreateDocument; the as cast
                            // gives null if that call returns some other document type.
                            return sm_recipeEditor.CreateDocument(current) as RecipeDocument;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns six strings in a fixed order: data path, relative flag, type, save mode, save
        /// trigger and load trigger. Any failure gives an empty list, so callers can check Count
        /// before indexing.
        /// </summary>
        public static List<string> GetRecipeHeader(string recipeName)
        {
            try
            {
                if (string.IsNullOrEmpty(recipeName))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        string.Format(StringTable.SVRecipe_Error_EmptyDocName, "SVRecipe.GetRecipeHeader"));
                    return new List<string>();
                }

                RecipeDocument doc = GetRecipeDocument(recipeName);
                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        string.Format(StringTable.SVRecipe_Error_DocNotFound, "SVRecipe.GetRecipeHeader", recipeName));
                    return new List<string>();
                }

                // The first two entries are the stored data path as saved and the relative flag as
                // "True" or "False".
                var recipeHeader = new List<string> {doc.RecipePath, doc.IsRelativePath.ToString()};

                // Type 0 reports "Default" together with its save mode; any other type reports
                // "Smart" with an empty string in that slot, so the list always has six entries.
                if (doc.TypeIndex == 0) //Default
                {
                    recipeHeader.Add("Default");
                    recipeHeader.Add(doc.SaveMode.ToString());
                }
                else //Smart
                {
                    recipeHeader.Add("Smart");
                    recipeHeader.Add("");
                }

                // Both triggers are added as their ToString text after the type-specific pair.
                recipeHeader.Add(doc.TriggerSave.ToString());
                recipeHeader.Add(doc.TriggerLoad.ToString());


                return recipeHeader;
            }
            catch (Exception ex)
            {
                var msg = string.Format(StringTable.SVRecipe_Exception, "SVRecipe.GetRecipeHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RecipeHeaderLogSource, msg);

                // An exception yields the same empty list as a missing recipe; the two differ only
                // in the log source and message.
                return new List<string>();
            }
        }

        /// <summary>
        /// Lists the absolute paths of the data files that exist on disk for every loaded recipe.
        /// Relative data paths are resolved against the project and the document folder.
        /// </summary>
        public static List<string> GetRecipesFilesToSync()
        {
            List<string> toSyncList = new List<string>();
            // Uses a separate editor and LoadAllDocuments rather than the shared sm_recipeEditor.
            var docListLocal = new RecipeEditor().LoadAllDocuments();

            foreach (IDocument doc in docListLocal)
            {
                RecipeDocument recipe = doc as RecipeDocument;

                if (recipe == null)
                {
                    continue;
                }

                // A relative data path is resolved the same way RemoveRecipe resolves it, so both
                // methods look at the same file.
                var rpfPathLocal = string.Empty;
                if (recipe.IsRelativePath)
                    rpfPathLocal = Paths.GetPathAbsolutFromProjectPath(recipe.RecipePath, recipe.Folder);
                else
                    rpfPathLocal = recipe.RecipePath;

                // Check existence
                if (File.Exists(rpfPathLocal))
                {
                    toSyncList.Add(rpfPathLocal);
                }
            }

            return toSyncList;
        }

        #endregion Recipe Editing methods
    }
}
