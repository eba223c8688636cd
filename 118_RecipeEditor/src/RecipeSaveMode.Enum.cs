/*
 * Declares a two-member enum whose values are File and XML.
 */
namespace RecipeEditor {
    public enum RecipeSaveMode {
        /// <summary>
        /// With no explicit values, File is 0 and XML is 1.
        /// </summary>
        File,
        XML,
    }
}
