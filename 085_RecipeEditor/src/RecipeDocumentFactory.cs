using System;
using Editors;

namespace RecipeEditor
{
    /// <summary>
    /// Creates the recipe documents of the RecipeEditor; the editor gives each its path and owner.
    /// </summary>
    public class RecipeDocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            return new RecipeDocument();
        }

        public Type DocumentType
        {
            get { return typeof(RecipeDocument); }
        }
    }
}
