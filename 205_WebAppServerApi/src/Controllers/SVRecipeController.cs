/*
 * Exposes the SVRecipe library as POST endpoints under the SVRecipe route. Each action binds a
 * JSON body to SVRecipeModel and forwards selected fields to one SVRecipe call, and the controller
 * keeps no state. Void actions answer with an empty success response, bool actions return the
 * library's result, and list actions return their strings as a JSON array.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace WebAppServerApi.Controllers {

    [Route("[controller]")]
    [ApiController]
    public class SVRecipeController : ControllerBase {

        [HttpPost("Save")]
        public void Save([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.Save(model.RecipeFile);
        }

        /// <summary>
        /// SaveEx and LoadEx differ from Save and Load only in also passing Path.
        /// </summary>
        [HttpPost("SaveEx")]
        public void SaveEx([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.Save(model.RecipeFile, model.Path);
        }

        [HttpPost("Load")]
        public void Load([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.Load(model.RecipeFile);
        }

        [HttpPost("LoadEx")]
        public void LoadEx([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.Load(model.RecipeFile, model.Path);
        }

        [HttpPost("CreateRecipe")]
        public bool CreateRecipe([FromBody] Models.SVRecipeModel model) {
            // CreateRecipe is the only action that forwards five fields, in the order RecipeFile,
            // Path, Tags, IsRelativePath, SaveMode.
            return ZentaDex.Libs.SVRecipe.CreateRecipe(model.RecipeFile, model.Path, model.Tags, model.IsRelativePath, model.SaveMode);
        }

        [HttpPost("RemoveRecipe")]
        public bool RemoveRecipe([FromBody] Models.SVRecipeModel model) {
            return ZentaDex.Libs.SVRecipe.RemoveRecipe(model.RecipeFile);
        }

        [HttpPost("GetRecipeTags")]
        public List<string> GetRecipeTags([FromBody] Models.SVRecipeModel model) {
            return ZentaDex.Libs.SVRecipe.GetRecipeTags(model.RecipeFile);
        }

        [HttpPost("AppendTagsToRecipe")]
        public void AppendTagsToRecipe([FromBody] Models.SVRecipeModel model) {
            // AppendTagsToRecipe, RemoveTagsFromRecipe and ReplaceTagsFromRecipe all pass
            // RecipeFile and Tags and differ only in the SVRecipe call they make.
            ZentaDex.Libs.SVRecipe.AppendTagsToRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("RemoveTagsFromRecipe")]
        public void RemoveTagsFromRecipe([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.RemoveTagsFromRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("ReplaceTagsFromRecipe")]
        public void ReplaceTagsFromRecipe([FromBody] Models.SVRecipeModel model) {
            ZentaDex.Libs.SVRecipe.ReplaceTagsFromRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("GetRecipeNames")]
        public List<string> GetRecipeNames([FromBody] Models.SVRecipeModel model) {
            // GetRecipeNames reads FolderName instead of RecipeFile, the only action here that
            // does so.
            return ZentaDex.Libs.SVRecipe.GetRecipeNames(model.FolderName);
        }

        [HttpPost("GetRecipeHeader")]
        public List<string> GetRecipeHeader([FromBody] Models.SVRecipeModel model) {
            return ZentaDex.Libs.SVRecipe.GetRecipeHeader(model.RecipeFile);
        }
    }
}
