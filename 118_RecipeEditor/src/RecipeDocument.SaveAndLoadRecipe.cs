/*
 * Serializes a Recipe to an XML file and loads one back, pushing each loaded item value into the
 * runtime tags of the document's recipe items. Saving forces an .xml extension, creates the folder
 * if needed, and logs the outcome; an empty path or an error clears _SaveOk. Loading resolves a
 * tag-indirected or relative path and reads the recipe by SaveMode. It then clears the item tags'
 * dynamic vectors, runs Check_Runtime, and writes each matching value under a shared EngineInfo.
 * _LoadOk starts true and is cleared by any failure, so callers can read it afterward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Collections;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor.Utils;

namespace RecipeEditor
{
    /// <summary>
    /// The recipe document
    /// </summary>
    public partial class RecipeDocument : AbstractDocument, IReferencedObject
    {
        #region Private methods

        /// <summary>
        /// Saves the recipe.
        /// </summary>
        /// <param name="sPath">The s path.</param>
        /// <param name="recipe">The recipe.</param>
        private void SaveRecipe(string sPath, Recipe recipe)
        {
            // Declared outside the try so the finally block can close the stream whether
            // serialization succeeds or throws.
            FileStream fStream = null;
            try
            {
                // An empty path stops the save before any file work; the flag is cleared and
                // nothing is logged.
                if (string.IsNullOrEmpty(sPath))
                {
                    _SaveOk = false;
                    return;
                }
                // Only the last path segment is checked for an extension, so a dot in a folder
                // name does not count. Example: "C:/data/r1.txt" gives segment "\r1.txt", which
                // has a dot but not .xml, so sPath becomes "C:/data/r1.xml"; "C:\data\r1" becomes
                // "C:\data\r1.xml".
                var path = sPath.Replace("/", "\\");
                if (path.Contains("\\"))
                    path = path.Substring(path.LastIndexOf("\\"));

                if (path.Contains('.'))
                {
                    if (!path.EndsWith(".xml", System.StringComparison.CurrentCultureIgnoreCase))
                        sPath = sPath.Substring(0, sPath.LastIndexOf('.')) + ".xml";
                }
                else
                {
                    sPath += ".xml";
                }

                //if the folder doesn't exists we create it
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(sPath)))
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sPath));

                // FileMode.Create replaces an existing file of the same name.
                fStream = new FileStream(sPath, FileMode.Create);
                var serializer = new XmlSerializer(typeof(Recipe));
                serializer.Serialize(fStream, recipe);
                
                var message = string.Format(StringTable.SVRecipe_SuccessfulSave, sPath);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Recipe, message);
            }
            catch (Exception ex)
            {
                // Failures from folder creation, opening or serializing are logged with the
                // document name and clear _SaveOk; the exception is not rethrown.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Database, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), ex);
                _SaveOk = false;
            }
            finally
            {
                // Runs on success, failure and early return; on the empty-path return fStream is
                // still null.
                if (fStream != null)
                {
                    fStream.Close();
                    fStream.Dispose();
                    fStream = null;
                }
            }

        }

        /// <summary>
        /// Makes sure that the tags will be correctly handled.
        /// </summary>
        private void MakeSureTagsAreAlwaysUpdated()
        {
            // Items without a tag name are skipped, as are tag names with no dynamic vector.
            foreach (var recipeItem in RecipeItems)
            {
                if (!string.IsNullOrEmpty(recipeItem.TagName))
                {
                    var dv = TagManager.GetDynamicVector(recipeItem.TagName);
                    if (dv != null)
                    {
                        // LoadRecipe calls this before writing values, so old vector contents do
                        // not mix with the loaded recipe.
                        dv.Clear();
                    }
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Loads the recipe.
        /// </summary>
        public void LoadRecipe()
        {
            // RecipePath is passed unchanged; all resolution happens in the overload.
            LoadRecipe(RecipePath);
        }

        /// <summary>
        /// Loads the recipe.
        /// </summary>
        /// <param name="sPath">The s path.</param>
        public void LoadRecipe(string sPath)
        {
            try
            {
                // A path starting with '@' names a tag whose current string value becomes the
                // path; if no tag is found the '@' text is resolved as it is.
                if (!string.IsNullOrEmpty(sPath) && sPath.StartsWith('@'.ToString()))
                {
                    var tag = TagManager.GetITag(sPath);
                    if (tag != null)
                        sPath = tag.Value.ValueString;
                }
                // Set before loading so that only the later failure branches can clear it.
                _LoadOk = true;

                // resolve the path against the document folder or the project path
                if (IsRelativePath)
                    sPath = new System.Uri(new System.Uri(Folder), sPath).LocalPath;
                else
                    sPath = new System.Uri(new System.Uri(Paths.ProjectPath), sPath).LocalPath;

                // load from file
                Recipe recipe = null;
                var saveMode = SaveMode;
                if (saveMode == RecipeSaveMode.File)
                    recipe = LoadPlainFile(sPath);
                else if (saveMode == RecipeSaveMode.XML)
                    recipe = LoadDefinitions(sPath);

                // If the save mode is neither File nor XML, or loading fails, the recipe stays null
                // and no tag is touched.
                if (recipe == null)
                {
                    _LoadOk = false;
                    return;
                }

                // Vectors are cleared and Check_Runtime runs on the loaded recipe before any tag
                // receives a value.
                MakeSureTagsAreAlwaysUpdated();
                Check_Runtime(recipe);

                // Tags from every item are gathered first, then each is matched against the loaded
                // recipe items.
                List<ITag> tags = new List<ITag>();
                foreach (var recipeItem in RecipeItems)
                {
                    tags.AddRange(TagManager.GetAllITags(recipeItem.TagName, null));
                }

                foreach (var t in tags)
                {
                    // Only the segment after the first '/' is matched, with a case-sensitive
                    // comparison, e.g. "Group/Speed" matches item "Speed" and "A/B/C" gives "B".
                    var tagName = t.Name.ValueString;
                    if (tagName.Contains('/'))
                        tagName = tagName.Split('/')[1];

                    var recipeItem = recipe.Items.FirstOrDefault(item => item.Name == tagName);
                    if (recipeItem == null)
                        continue;

                    try
                    {
                        // An item with a null value leaves its tag unchanged.
                        if (t != null && recipeItem.Value != null)
                        {
                            object value = recipeItem.Value;
                            // For DateTime tags, a value whose text parses as a long is read as
                            // ticks, e.g. 864000000000 is one day after DateTime.MinValue;
                            // otherwise the raw value is passed.
                            if (t.Type == EnumTagType.DateTime && long.TryParse(recipeItem.Value.ToString(), out var ticks))
                                value = new System.DateTime(ticks);

                            // Created once and reused on later loads, marking each write as coming
                            // from the recipe engine with this document's name.
                            if (_EngineInfo == null)
                            {
                                _EngineInfo = new EngineInfo(RecipeUtil.RecipeEngine);
                                _EngineInfo.Info = Name;
                            }
                            t.SetValueWithEngineInfo(value, _EngineInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one tag is logged and clears _LoadOk, but the loop
                        // continues with the remaining tags.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Database, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), ex);
                        _LoadOk = false;
                    }
                }
                // This is reached only when a recipe was loaded. Exceptions outside the per-tag
                // loop are logged by the outer catch, which also clears the flag.
                TagManager.SaveLateManagersList();
            }
            catch (Exception ex)
            {
                // Covers path resolution and loading errors, such as the UriFormatException that
                // System.Uri throws when the base folder is not an absolute path.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Database, string.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), ex);
                _LoadOk = false;
            }
        }

        #endregion
    }
}
