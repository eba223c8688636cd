/*
 * Creates empty TagsGroupDocument instances and reports that type through DocumentType, so callers
 * can match this factory to its documents.
 */
using System;
using Editors;
using TagsGroupEditor;

namespace TagsGroupFactories
{
    internal class TagsGroupDocumentFactory : IDocumentFactory
    {
        #region IDocumentFactory Members

        IDocument IDocumentFactory.Create()
        {
            return new TagsGroupDocument();
        }

        public Type DocumentType
        {
            get
            {
                return typeof(TagsGroupDocument);
            }
        }

        #endregion
    }
}
