using Editors;
using Kernel.Messages;
using ConfigSuite.Internationalization;

namespace SymbolLibraryEditor
{
    /// <summary>
    /// A document used by the SymbolLibraryEditor.
    /// </summary>
    public class SymbolLibraryDocument : AbstractDocument
    {

        #region - Protected methods -

        /// <summary>
        /// The Dispose pattern.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated calls, from Dispose or the finalizer, skip base.Dispose
            // after the first run.
            if (disposed)
                return;

            base.Dispose(disposing);

            disposed = true;
        }

        #endregion

        #region - Private declarations -

        private bool disposed = false;

        #endregion
        public override void Save()
        {
        }

        public override void SaveAs()
        {
        }

        /// <summary>
        /// Always false, so the document never reports unsaved changes.
        /// </summary>
        public override bool IsDirty => false;

        #region - Destructor -

        /// <summary>
        /// Destructor to check if the instance of this class does Dispose correctly,
        /// i.e. the Dispose method when used correctly destroys the instance of this class so that the Destructor will not be needed.
        /// </summary>
        ~SymbolLibraryDocument()
        {
            // The finalizer passes false, so base cleanup runs in its non-disposing mode.
            Dispose(false);
        }

        #endregion

    }
}
