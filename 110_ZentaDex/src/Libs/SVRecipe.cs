/*
 * Exposes recipe operations as static methods that each pick one of two backends per call: when
 * Program.IsRemote is true the call goes to RecipeClientHelper, otherwise to RecipeUtil. Arguments
 * and results pass through unchanged, except in the CreateRecipe overloads. Those fill in
 * defaults, convert tag lists to arrays, and hand the save mode to the remote side as an int but
 * to the local side as the RecipeSaveMode enum. The class holds no state of its own, so its only
 * shared input is Program.IsRemote, read afresh on every call.
 */
using ConfigSuite.RuntimeConfiguration;

using Kernel.AppClient;


using RecipeEditor.Utils;

using System.Collections.Generic;
namespace ZentaDex.Libs
{
    /// <summary>
    /// Each public method carries a PhiFunctionComments attribute whose first string repeats its
    /// signature, so changing a signature leaves that string out of step unless it is edited as
    /// well.
    /// </summary>
    [PhiSystemLibrary]
    public class SVRecipe
    {
        [PhiFunctionComments("void Save(string RecipeFile)", "PHIFunctionLibrary_PHIRecipe_Save1")]
        public static void Save(string RecipeFile)
        {
            // The remote branch returns right after delegating, so exactly one backend handles a
            // given call; dropping that return would run the save on both backends.
            if (Program.IsRemote)
            {
                RecipeClientHelper.Save(RecipeFile);
                return;
            }
            RecipeUtil.Save(RecipeFile);
        }

        /// <summary>
        /// The two-argument form adds a Path, and on the remote side it maps to SaveEx rather than
        /// to an overload of Save, so backend method names do not line up one to one.
        /// </summary>
        [PhiFunctionComments("void Save(string RecipeFile, string Path)", "PHIFunctionLibrary_PHIRecipe_Save2")]
        public static void Save(string RecipeFile, string Path)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.SaveEx(RecipeFile, Path);
                return;
            }
            RecipeUtil.Save(RecipeFile, Path);
        }

        /// <summary>
        /// Returns nothing to the caller; LoadAndWait is the variant that hands back the backend's
        /// bool.
        /// </summary>
        [PhiFunctionComments("void Load(string RecipeFile)", "PHIFunctionLibrary_PHIRecipe_Load1")]
        public static void Load(string RecipeFile)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.Load(RecipeFile);
                return;
            }
            RecipeUtil.Load(RecipeFile);
        }

        [PhiFunctionComments("void Load(string RecipeFile, string Path)", "PHIFunctionLibrary_PHIRecipe_Load2")]
        public static void Load(string RecipeFile, string Path)
        {
            if (Program.IsRemote)
            {
                // LoadEx on the remote side corresponds to the local two-argument RecipeUtil.Load.
                RecipeClientHelper.LoadEx(RecipeFile, Path);
                return;
            }
            RecipeUtil.Load(RecipeFile, Path);
        }

        /// <summary>
        /// The waiting variants return the backend's bool unchanged; the remote side uses the
        /// Sync-suffixed helper while the local side keeps the SaveAndWait name.
        /// </summary>
        [PhiFunctionComments("bool SaveAndWait(string RecipeFile)", "PHIFunctionLibrary_PHIRecipe_SaveAndWait1")]
        public static bool SaveAndWait(string RecipeFile)
        {
            if (Program.IsRemote)
                return RecipeClientHelper.SaveSync(RecipeFile);
            return RecipeUtil.SaveAndWait(RecipeFile);
        }

        [PhiFunctionComments("bool SaveAndWait(string RecipeFile, string Path)", "PHIFunctionLibrary_PHIRecipe_SaveAndWait2")]
        public static bool SaveAndWait(string RecipeFile, string Path)
        {
            if (Program.IsRemote)
                return RecipeClientHelper.SaveExSync(RecipeFile, Path);
            return RecipeUtil.SaveAndWait(RecipeFile, Path);
        }

        /// <summary>
        /// Locally this goes to RecipeUtil.LoadSync rather than a LoadAndWait method, unlike
        /// SaveAndWait, which calls RecipeUtil.SaveAndWait.
        /// </summary>
        [PhiFunctionComments("bool LoadAndWait(string RecipeFile)", "PHIFunctionLibrary_PHIRecipe_LoadAndWait1")]
        public static bool LoadAndWait(string RecipeFile)
        {
            if (Program.IsRemote)
                return RecipeClientHelper.LoadSync(RecipeFile);
            return RecipeUtil.LoadSync(RecipeFile);
        }

        [PhiFunctionComments("bool LoadAndWait(string RecipeFile, string Path)", "PHIFunctionLibrary_PHIRecipe_LoadAndWait2")]
        public static bool LoadAndWait(string RecipeFile, string Path)
        {
            if (Program.IsRemote)
                return RecipeClientHelper.LoadExSync(RecipeFile, Path);
            // The Path form uses LoadExSync on both backends.
            return RecipeUtil.LoadExSync(RecipeFile, Path);
        }

        /// <summary>
        /// The five CreateRecipe overloads all converge on the same two backend calls, each
        /// supplying whatever the caller omitted; recipeName and pathRpf are never altered at this
        /// layer.
        /// </summary>
        [PhiFunctionComments("bool CreateRecipe(string recipeName, string filePath)", "PHIFunctionLibrary_PHIRecipe_CreateRecipe")]
        public static bool CreateRecipe(string recipeName, string pathRpf)
        {
            if (!Program.IsRemote)
            {
                // Overload defaults: no initial tags, File save mode and a relative path
                // (true), matching the remote branch below.
                return RecipeUtil.CreateRecipe(recipeName, pathRpf, RecipeEditor.RecipeSaveMode.File, System.Array.Empty<string>(), true);
            }
            // The remote helper takes the save mode as an int, hence the cast of the enum value.
            return RecipeClientHelper.CreateRecipe(recipeName, pathRpf, (int)RecipeEditor.RecipeSaveMode.File, System.Array.Empty<string>(), true);
        }

        /// <summary>
        /// tags.ToArray() copies the list into a new array, so later changes to the caller's list
        /// do not reach the backend; a null list throws NullReferenceException before either
        /// backend is called.
        /// </summary>
        [PhiFunctionComments("bool CreateRecipe(string recipeName, string filePath, List<string> tags)", "PHIFunctionLibrary_PHIRecipe_CreateRecipe1")]
        public static bool CreateRecipe(string recipeName, string pathRpf, List<string> tags)
        {
            if (!Program.IsRemote)
            {
                return RecipeUtil.CreateRecipe(recipeName, pathRpf, RecipeEditor.RecipeSaveMode.File, tags.ToArray(), true);
            }
            return RecipeClientHelper.CreateRecipe(recipeName, pathRpf, (int)RecipeEditor.RecipeSaveMode.File, tags.ToArray(), true);
        }

        /// <summary>
        /// Same defaults as the first overload, except that isRelative comes from the caller.
        /// </summary>
        [PhiFunctionComments("bool CreateRecipe(string recipeName, string filePath, bool isRelative)", "PHIFunctionLibrary_PHIRecipe_CreateRecipe2")]
        public static bool CreateRecipe(string recipeName, string pathRpf, bool isRelative)
        {
            if (!Program.IsRemote)
            {
                return RecipeUtil.CreateRecipe(recipeName, pathRpf, RecipeEditor.RecipeSaveMode.File, System.Array.Empty<string>(), isRelative);
            }
            return RecipeClientHelper.CreateRecipe(recipeName, pathRpf, (int)RecipeEditor.RecipeSaveMode.File, System.Array.Empty<string>(), isRelative);
        }

        /// <summary>
        /// Only the save mode is still fixed to File here; the five-argument overload below lets
        /// callers choose XML.
        /// </summary>
        [PhiFunctionComments("bool CreateRecipe(string recipeName, string filePath, List<string> tags, bool isRelative)", "PHIFunctionLibrary_PHIRecipe_CreateRecipe3")]
        public static bool CreateRecipe(string recipeName, string pathRpf, List<string> tags, bool isRelative)
        {
            if (!Program.IsRemote)
            {
                return RecipeUtil.CreateRecipe(recipeName, pathRpf, RecipeEditor.RecipeSaveMode.File, tags.ToArray(), isRelative);
            }
            return RecipeClientHelper.CreateRecipe(recipeName, pathRpf, (int)RecipeEditor.RecipeSaveMode.File, tags.ToArray(), isRelative);
        }
        [PhiFunctionComments("bool CreateRecipe(string recipeName, string filePath, List<string> tags, bool isRelative, int saveMode)", "PHIFunctionLibrary_PHIRecipe_CreateRecipe4")]
        public static bool CreateRecipe(string recipeName, string pathRpf, List<string> tags, bool isRelative, int saveMode)
        {
            // Any saveMode other than XML, including out-of-range integers, is coerced to
            // File, so only these two modes ever reach either backend.
            if (saveMode != (int)RecipeEditor.RecipeSaveMode.XML)
            {
                saveMode = (int)RecipeEditor.RecipeSaveMode.File;
            }
            if (!Program.IsRemote)
            {
                // The local path needs the enum; the cast is only valid because saveMode was
                // restricted to XML or File above.
                return RecipeUtil.CreateRecipe(recipeName, pathRpf, (RecipeEditor.RecipeSaveMode)saveMode, tags.ToArray(), isRelative);
            }
            // The remote call gets the normalized int directly, with no enum conversion.
            return RecipeClientHelper.CreateRecipe(recipeName, pathRpf, saveMode, tags.ToArray(), isRelative);
        }

        /// <summary>
        /// Returns the backend's bool as is; this layer adds no check that the recipe exists.
        /// </summary>
        [PhiFunctionComments("bool RemoveRecipe(string recipeName)", "PHIFunctionLibrary_PHIRecipe_RemoveRecipe")]
        public static bool RemoveRecipe(string recipeName)
        {
            if (Program.IsRemote)
            {
                return RecipeClientHelper.RemoveRecipe(recipeName);
            }
            return RecipeUtil.RemoveRecipe(recipeName);
        }

        /// <summary>
        /// The list comes straight from the chosen backend, so whether it is empty or null for an
        /// unknown recipe depends on that backend.
        /// </summary>
        [PhiFunctionComments("List<string> GetRecipeTags(string recipeName)", "PHIFunctionLibrary_PHIRecipe_GetRecipeTags")]
        public static List<string> GetRecipeTags(string recipeName)
        {
            if (Program.IsRemote)
            {
                return RecipeClientHelper.GetRecipeTags(recipeName);
            }
            return RecipeUtil.GetRecipeTags(recipeName);
        }

        /// <summary>
        /// Unlike CreateRecipe, the tag overloads pass a string or a List&lt;string&gt; through
        /// without converting it to an array, so each backend must accept both forms.
        /// </summary>
        [PhiFunctionComments("void AppendTagsToRecipe(string recipeName, string tagName)", "PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes")]
        public static void AppendTagsToRecipe(string recipeName, string tagName)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.AppendTagsToRecipe(recipeName, tagName);
                return;
            }
            RecipeUtil.AppendTagsToRecipe(recipeName, tagName);
        }

        [PhiFunctionComments("void AppendTagsToRecipe(string recipeName, List<string> tagNames)", "PHIFunctionLibrary_PHIRecipe_AppendTagsToRecipes1")]
        public static void AppendTagsToRecipe(string recipeName, List<string> tagNames)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.AppendTagsToRecipe(recipeName, tagNames);
                return;
            }
            RecipeUtil.AppendTagsToRecipe(recipeName, tagNames);
        }

        /// <summary>
        /// Removal mirrors AppendTagsToRecipe, with a single-name overload and a list overload,
        /// both returning nothing.
        /// </summary>
        [PhiFunctionComments("void RemoveTagsFromRecipe(string recipeName, string tagName)", "PHIFunctionLibrary_PHIRecipe_RemoveTagsFromRecipe")]
        public static void RemoveTagsFromRecipe(string recipeName, string tagName)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.RemoveTagsFromRecipe(recipeName, tagName);
                return;
            }
            RecipeUtil.RemoveTagsFromRecipe(recipeName, tagName);
        }

        [PhiFunctionComments("void RemoveTagsFromRecipe(string recipeName, List<string> tagNames)", "PHIFunctionLibrary_PHIRecipe_RemoveTagsFromRecipe1")]
        public static void RemoveTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.RemoveTagsFromRecipe(recipeName, tagNames);
                return;
            }
            RecipeUtil.RemoveTagsFromRecipe(recipeName, tagNames);
        }

        /// <summary>
        /// Both backends expose ReplaceTagsFromRecipe under the same name; the wrapper only picks
        /// which one runs.
        /// </summary>
        [PhiFunctionComments("void ReplaceTagsFromRecipe(string recipeName, List<string> tagNames)", "PHIFunctionLibrary_PHIRecipe_ReplaceTagsFromRecipe")]
        public static void ReplaceTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            if (Program.IsRemote)
            {
                RecipeClientHelper.ReplaceTagsFromRecipe(recipeName, tagNames);
                return;
            }
            RecipeUtil.ReplaceTagsFromRecipe(recipeName, tagNames);
        }

        /// <summary>
        /// folderName is passed through untouched to whichever backend produces the list of names.
        /// </summary>
        [PhiFunctionComments("List<string> GetRecipeNames(string folderName)", "PHIFunctionLibrary_PHIRecipe_GetRecipeNames")]
        public static List<string> GetRecipeNames(string folderName)
        {
            if (Program.IsRemote)
            {
                return RecipeClientHelper.GetRecipeNames(folderName);
            }
            return RecipeUtil.GetRecipeNames(folderName);
        }

        /// <summary>
        /// Follows the same pattern as GetRecipeTags: the header list is returned exactly as the
        /// backend gives it.
        /// </summary>
        [PhiFunctionComments("List<string> GetRecipeHeader(string recipeName)", "PHIFunctionLibrary_GetRecipeHeader")]
        public static List<string> GetRecipeHeader(string recipeName)
        {
            if (Program.IsRemote)
            {
                return RecipeClientHelper.GetRecipeHeader(recipeName);
            }
            return RecipeUtil.GetRecipeHeader(recipeName);
        }
    }
}
