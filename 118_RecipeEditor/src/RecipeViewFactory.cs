using RecipeEditor.DockableWindows;
using System;

namespace RecipeEditor
{
    public class RecipeViewFactory : Editors.IViewFactory
    {
        /// <summary>
        /// Returns a new RecipeDock wrapping a RecipeView of the document; doc is passed by ref but
        /// never reassigned here.
        /// </summary>
        public Editors.IView Create(ref Editors.IDocument doc)
        {
            RecipeDock result = new RecipeDock();
            // When doc is not a RecipeDocument, the as cast yields null, which is then passed to
            // RecipeView.
            result.SetContent(new RecipeView(doc as RecipeDocument));

            return result;
        }

        public Type ViewType
        {
            get { return typeof(Editors.IView); }
        }


        #region Singleton
        private static RecipeViewFactory instance;
        #endregion
    }
}
