/*
 * Exposes SVRecipe operations as POST endpoints under the SVRecipe route; each takes one
 * SVRecipeModel body and forwards selected fields to the matching SVRecipe method. The Ex variants
 * add the model's Path to the call, and the AndWait variants return SVRecipe's boolean result.
 * Void actions send back no content, so callers of those actions get no outcome from this
 * controller. Tag actions pair RecipeFile with Tags, while GetRecipeNames reads only FolderName,
 * and no state is held between requests.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class SVRecipeController : ControllerBase
    {
        [HttpPost("Save")]
        public void Save([FromBody] SVRecipeModel model)
        {
            // Only RecipeFile is forwarded; a Path in the body is ignored here, unlike in SaveEx.
            SVRecipe.Save(model.RecipeFile);
        }

        [HttpPost("SaveEx")]
        public void SaveEx([FromBody] SVRecipeModel model)
        {
            SVRecipe.Save(model.RecipeFile, model.Path);
        }

        [HttpPost("Load")]
        public void Load([FromBody] SVRecipeModel model)
        {
            SVRecipe.Load(model.RecipeFile);
        }

        [HttpPost("LoadEx")]
        public void LoadEx([FromBody] SVRecipeModel model)
        {
            SVRecipe.Load(model.RecipeFile, model.Path);
        }

        [HttpPost("SaveAndWait")]
        public bool SaveAndWait([FromBody] SVRecipeModel model)
        {
            // SVRecipe.SaveAndWait's boolean becomes the response body, whereas Save returns
            // nothing.
            return SVRecipe.SaveAndWait(model.RecipeFile);
        }

        [HttpPost("SaveAndWaitEx")]
        public bool SaveAndWaitEx([FromBody] SVRecipeModel model)
        {
            return SVRecipe.SaveAndWait(model.RecipeFile, model.Path);
        }

        [HttpPost("LoadAndWait")]
        public bool LoadAndWait([FromBody] SVRecipeModel model)
        {
            return SVRecipe.LoadAndWait(model.RecipeFile);
        }

        [HttpPost("LoadAndWaitEx")]
        public bool LoadAndWaitEx([FromBody] SVRecipeModel model)
        {
            return SVRecipe.LoadAndWait(model.RecipeFile, model.Path);
        }

        [HttpPost("CreateRecipe")]
        public bool CreateRecipe([FromBody] SVRecipeModel model)
        {
            // The only action that forwards five fields, passing RecipeFile, Path, Tags,
            // IsRelativePath and SaveMode in that order.
            return SVRecipe.CreateRecipe(model.RecipeFile, model.Path, model.Tags, model.IsRelativePath, model.SaveMode);
        }

        [HttpPost("RemoveRecipe")]
        public bool RemoveRecipe([FromBody] SVRecipeModel model)
        {
            return SVRecipe.RemoveRecipe(model.RecipeFile);
        }

        [HttpPost("GetRecipeTags")]
        public List<string> GetRecipeTags([FromBody] SVRecipeModel model)
        {
            return SVRecipe.GetRecipeTags(model.RecipeFile);
        }

        [HttpPost("AppendTagsToRecipe")]
        public void AppendTagsToRecipe([FromBody] SVRecipeModel model)
        {
            SVRecipe.AppendTagsToRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("RemoveTagsFromRecipe")]
        public void RemoveTagsFromRecipe([FromBody] SVRecipeModel model)
        {
            SVRecipe.RemoveTagsFromRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("ReplaceTagsFromRecipe")]
        public void ReplaceTagsFromRecipe([FromBody] SVRecipeModel model)
        {
            SVRecipe.ReplaceTagsFromRecipe(model.RecipeFile, model.Tags);
        }

        [HttpPost("GetRecipeNames")]
        public List<string> GetRecipeNames([FromBody] SVRecipeModel model)
        {
            // Reads FolderName instead of RecipeFile, making this the one action whose body does
            // not name a recipe file.
            return SVRecipe.GetRecipeNames(model.FolderName);
        }

        [HttpPost("GetRecipeHeader")]
        public List<string> GetRecipeHeader([FromBody] SVRecipeModel model)
        {
            return SVRecipe.GetRecipeHeader(model.RecipeFile);
        }
    }
}
