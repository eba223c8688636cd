using Editors;

using Kernel;

using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

using Microsoft.CSharp;

using WPFHelpers;

namespace FunctionLibraryLoading
{
    internal class LoadCancellation
    {
        /// <summary>
        /// Stored as object, so callers must cast back to CancellationTokenSource before
        /// cancelling.
        /// </summary>
        internal object CancellationSource;

        /// <summary>
        /// True when a failed load should trigger cancellation.
        /// </summary>
        internal bool CancelOnFailure;

        /// <summary>
        /// The source the view's running command checks; the same value as CancellationSource.
        /// </summary>
        internal System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get { return CancellationSource as System.Threading.CancellationTokenSource; }
            set { CancellationSource = value; }
        }

        /// <summary>
        /// True while a command of the view holds a cancellation source.
        /// </summary>
        internal bool IsActive
        {
            get { return CancellationSource != null; }
        }

        /// <summary>
        /// Cleared once the document is edited: its compile messages no longer describe the text.
        /// </summary>
        internal bool AddToDiagLog = true;

        /// <summary>
        /// Set once the view's text has been loaded, so a reload keeps the undo history.
        /// </summary>
        internal bool IsInitialized;

        public LoadCancellation(System.Threading.CancellationTokenSource cancellationSource, bool cancelOnFailure)
        {
            CancellationSource = cancellationSource;

            CancelOnFailure = cancelOnFailure;
        }
    }
}
