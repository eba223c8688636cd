/*
 * Wraps the generated gRPC Recipes client in static methods that save, load, create and remove
 * recipes and read or edit their tags and names. The shared static client is built lazily from
 * GrpcCertificateHelper.CreateGrpcChannel(false) on first use of Client. Most calls send one
 * request with a 60-second deadline and then set the cached client to null, so the next call
 * builds a fresh client. Every failure is caught, logged and answered with a fallback (nothing,
 * false, an empty list, or null for the header), and the cached client is dropped. Callers never
 * see an exception from these methods.
 */
using ConfigSuite;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Kernel.AppClient
{

    /// <summary>
    /// Recipe Client object for the frontend
    /// </summary>
    public abstract class RecipeClientHelper
    {
        #region FIELDS

        /// <summary>
        /// Cached client shared by every method; null means the next read of Client creates a new
        /// one. It is set back to null after most successful calls and in every catch block.
        /// </summary>
        private static Recipes.RecipesClient _client;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The Grpc RecipeClient
        /// </summary>
        public static Recipes.RecipesClient Client
        {
            get
            {
                // Lazy creation: a new channel and client are built only when the cache is empty,
                // which after a reset means on the very next request.
                if (_client == null)
                    _client = new Recipes.RecipesClient(GrpcCertificateHelper.CreateGrpcChannel(false));

                return _client;
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.Save"/>
        /// </summary>
        public static void Save(string recipe)
        {
            try
            {
                // Blocks the calling thread for 150 ms before the request is sent, so every Save
                // takes at least that long even when the server answers at once.
                Thread.Sleep(150);
                // The deadline is 60000 ms after the current UTC time. If the server has not
                // replied by then, gRPC fails the call with DeadlineExceeded, which lands in the
                // catch below.
                Client.Save(new SaveRequest { Recipe = recipe }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                // Dropping the client after a successful save means the following call goes
                // through Client again and gets a newly created channel.
                _client = null;
            }
            catch (Exception ex)
            {
                // On failure the client is discarded so the next call starts on a new channel. The
                // error is logged and not rethrown, so the caller cannot tell the save failed.
                _client = null;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Save");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.SaveEx(string)"/>
        /// In this case, we save to a unique specific path.
        /// </summary>
        public static void SaveEx(string recipe, string path)
        {
            try
            {
                Thread.Sleep(150);
                // Same flow as Save, including the 150 ms pause, but the request also carries the
                // target path.
                Client.SaveEx(new SaveExRequest { Recipe = recipe, Path = path }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;
            }
            catch (Exception ex)
            {
                _client = null;
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.SaveEx");
            }

        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.Load(string)"/>
        /// </summary>
        /// <param name="recipe"></param>
        public static void Load(string recipe)
        {
            try
            {
                // Unlike Save, Load sends at once without a pause.
                Client.Load(new LoadRequest { Recipe = recipe }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Load");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.LoadEx(string)"/>
        /// In this case, we load the recipe configuration from a unique path
        /// </summary>
        /// <param name="recipe"></param>
        public static void LoadEx(string recipe, string path)
        {
            try
            {
                // Same as Load with an explicit path in the request; failures are logged and
                // swallowed in the same way.
                Client.LoadEx(new LoadExRequest { Recipe = recipe, Path = path }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.LoadEx");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.SaveSync(string)" />
        /// </summary>
        public static bool SaveSync(string recipe)
        {
            try
            {
                // The same 150 ms pause as Save, taken before the synchronous save request.
                Thread.Sleep(150);
                SaveSyncReply reply = Client.SaveSync(new SaveSyncRequest { Recipe = recipe }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                // The null-forgiving operator only silences the compiler; the result is whatever
                // HasSaved flag the server put in its reply.
                return reply!.HasSaved;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Save");

                // False is returned both when the server reports it did not save and when the call
                // itself failed, so callers cannot separate the two cases.
                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.SaveExSync(string)(string)"/>
        /// </summary>
        public static bool SaveExSync(string recipe, string path)
        {
            try
            {
                Thread.Sleep(150);
                SaveExSyncReply reply = Client.SaveExSync(new SaveExSyncRequest { Recipe = recipe, Path = path }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                // Returns the server's HasSaved flag for the save to the given path.
                return reply.HasSaved;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Save");

                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.LoadSync(string)"/>
        /// </summary>
        /// <param name="recipe"></param>
        public static bool LoadSync(string recipe)
        {
            try
            {
                LoadSyncReply reply = Client.LoadSync(new LoadSyncRequest { Recipe = recipe }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                // The 10 ms pause comes after the reply has arrived and before the result is
                // returned, so it delays the caller but not the server.
                Thread.Sleep(10);

                return reply.HasLoaded;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Save");

                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.LoadExSync(string)"/>
        /// </summary>
        public static bool LoadExSync(string recipe, string path)
        {
            try
            {
                // The same pattern as LoadSync, with the path added to the request and the same 10
                // ms pause after the reply.
                LoadExSyncReply reply = Client.LoadExSync(new LoadExSyncRequest { Recipe = recipe, Path = path }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                Thread.Sleep(10);

                return reply.HasLoaded;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.Save");

                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.CreateRecipe"/>
        /// </summary>        
        public static bool CreateRecipe(string recipeName, string rpfPath, int saveMode, string[] tags, bool isRelativePath)
        {
            try
            {
                // The collection initializer adds tags to the repeated protobuf field. A null
                // array or a null element throws before the request is sent, which ends in the
                // catch and returns false. The meaning of saveMode is passed through unchanged.
                CreateRecipeReply reply = Client.CreateRecipe(new CreateRecipeRequest
                {
                    RecipeName = recipeName,
                    RpfPath = rpfPath,
                    SaveMode = saveMode,
                    Tags = { tags },
                    IsRelativePath = isRelativePath
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                return reply.HasCreated;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.CreateRecipe");

                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.RemoveRecipe"/>
        /// </summary>
        /// <param name="recipeName"></param>
        /// <returns></returns>
        public static bool RemoveRecipe(string recipeName)
        {
            try
            {
                // Sends only the recipe name; the result is the server's HasRemoved flag, or false
                // on any failure.
                RemoveRecipeReply reply = Client.RemoveRecipe(new RemoveRecipeRequest
                {
                    RecipeName = recipeName
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                return reply.HasRemoved;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.RemoveRecipe");

                return false;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.GetRecipeTags"/>
        /// </summary>
        public static List<string> GetRecipeTags(string recipeName)
        {
            try
            {
                GetRecipeTagsReply tagNames = Client.GetRecipeTags(new GetRecipeTagsRequest { RecipeName = recipeName }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                // Copies the repeated field into a new List, so the caller gets an ordinary
                // mutable list that is independent of the reply.
                return new List<string>(tagNames.Tags);
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.GetRecipeTags");
                // An empty list on failure looks the same to callers as a recipe that has no tags.
                return new List<string>();
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.AppendTagsToRecipe"/>
        /// </summary>
        public static void AppendTagsToRecipe(string recipeName, string tagName)
        {
            // Wraps the single tag in a list; a null tag is filtered out by the list overload,
            // which then sends no request.
            AppendTagsToRecipe(recipeName, new List<string>() { tagName });
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.AppendTagsToRecipe"/>
        /// </summary>
        /// <param name="recipeName"></param>
        /// <param name="tagNames"></param>
        public static void AppendTagsToRecipe(string recipeName, List<string> tagNames)
        {
            try
            {
                // Null entries are removed and a null list yields null. Example: ["a", null, "b"]
                // sends ["a", "b"], while [null] leaves an empty list and no request is made.
                List<string> recipeTags = tagNames?.Where(x => x != null)?.ToList();

                if (recipeTags != null && recipeTags.Count > 0)
                {
                    Client.AppendTagsToRecipe(new AppendTagsToRecipeRequest
                    {
                        RecipeName = recipeName,
                        Tags = { recipeTags }
                    }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                }
                // The client is cleared here even when nothing was sent because the filtered list
                // was empty.
                _client = null;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.AppendTagsToRecipe");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.RemoveTagsFromRecipe"/>
        /// </summary>
        /// <param name="recipeName"></param>
        /// <param name="tagName"></param>
        public static void RemoveTagsFromRecipe(string recipeName, string tagName)
        {
            // Single-tag form; like AppendTagsToRecipe, a null tag results in no request.
            RemoveTagsFromRecipe(recipeName, new List<string>() { tagName });
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.RemoveTagsFromRecipe"/>
        /// </summary>
        /// <param name="recipeName"></param>
        /// <param name="tagNames"></param>
        public static void RemoveTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            try
            {
                // Same null filtering as AppendTagsToRecipe, so only non-null tag names reach the
                // server.
                List<string> recipeTags = tagNames?.Where(x => x != null)?.ToList();

                if (recipeTags != null && recipeTags.Count > 0)
                {
                    Client.RemoveTagsFromRecipe(new RemoveTagsFromRecipeRequest
                    {
                        RecipeName = recipeName,
                        Tags = { recipeTags }
                    }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                    // Here the reset happens only inside the branch, so when no tags remain after
                    // filtering, the cached client is kept for the next call.
                    _client = null;
                }
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.RemoveTagsFromRecipe");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.ReplaceTagsFromRecipe"/>
        /// </summary>
        /// <param name="recipeName"></param>
        /// <param name="tagNames"></param>
        public static void ReplaceTagsFromRecipe(string recipeName, List<string> tagNames)
        {
            try
            {
                // No null filtering here: a null list or a null tag throws in the initializer and
                // is logged, while an empty list is sent unchanged.
                Client.ReplaceTagsFromRecipe(new ReplaceTagsFromRecipeRequest
                {
                    RecipeName = recipeName,
                    Tags = { tagNames }
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.ReplaceTagsFromRecipe");
            }
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.GetRecipeNames"/>
        /// </summary>
        /// <param name="folderName"></param>
        public static List<string> GetRecipeNames(string folderName)
        {
            try
            {
                // The folder name is passed as given; the reply's names are copied into a new
                // list, and an empty list is returned on failure.
                GetRecipeNamesReply names = Client.GetRecipeNames(new GetRecipeNamesRequest
                {
                    FolderName = folderName
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                _client = null;

                return new List<string>(names.Names);
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.GetRecipeNames");
                return new List<string>();
            }
        }

        /// <summary>
        /// Force the close of the current client.
        /// </summary>
        public static void Close()
        {
            // Only drops the cached reference; nothing here shuts the channel down. The next call
            // through Client builds a new client.
            _client = null;
        }

        /// <summary>
        /// <inheritdoc cref="IAldebexTerminal.GetRecipeHeader"/>
        /// </summary>
        /// <param name="recipeName"></param>
        public static List<string> GetRecipeHeader(string recipeName)
        {
            try
            {
                // This call sets no deadline and does not reset the client on success, so the
                // cached client stays in place afterwards. ToList copies the header lines into a
                // new list.
                return Client.GetRecipeHeader(new GetRecipeHeaderRequest { RecipeName = recipeName }).HeaderRecipe.ToList();
            }
            catch (Exception ex)
            {
                _client = null;

                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "RecipeClientHelper.GetRecipeHeader");

                // Unlike the other list methods, failure returns null rather than an empty list,
                // so callers must check for null.
                return null;
            }
        }

        #endregion
    }
}
