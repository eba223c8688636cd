using System;
using Editors;
namespace TunnelingEditor
{
    /// <summary>
    /// TunDocument factory class.
    /// </summary>
    public class TunDocumentFactory : IDocumentFactory
    {

        /// <summary>
        /// Creates a new TunDocument object.
        /// </summary>
        IDocument IDocumentFactory.Create()
        {
            // Each call returns a fresh document with no shared state, so two callers never edit
            // the same instance.
            TunDocument tundoc = new TunDocument();
           
            return tundoc;
        }

        /// <summary>
        /// Get the TunDocument type.
        /// </summary>
        public Type DocumentType
        {
            get { return typeof(TunDocument); }
        }
    }
}
