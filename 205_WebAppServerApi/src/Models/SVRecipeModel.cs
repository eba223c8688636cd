using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Represents a model for Spreadsheet Recipe functions.
    /// </summary>
    public class SVRecipeModel
    {
        /// <summary>
        /// Gets or sets the recipe file.
        /// </summary>
        public string RecipeFile { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        public List<string> Tags { get; set; }

        /// <summary>
        /// Gets or sets the is relative path.
        /// </summary>
        public bool IsRelativePath { get; set; }

        /// <summary>
        /// Gets or sets the save mode.
        /// </summary>
        public int SaveMode { get; set; }

        /// <summary>
        /// Gets or sets the folder name.
        /// </summary>
        public string FolderName { get; set; }
    }
}
