/*
 * Plain settable properties with no logic, carrying a recipe file name, path, tags, relative-path
 * flag, numeric save mode and folder name.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class SVRecipeModel
    {
        public string RecipeFile { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Starts as null because nothing creates the list.
        /// </summary>
        public List<string> Tags { get; set; }
        public bool IsRelativePath { get; set; }
        public int SaveMode { get; set; }
        public string FolderName { get; set; }
    }
}
