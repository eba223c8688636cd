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

        public LoadCancellation(System.Threading.CancellationTokenSource cancellationSource, bool cancelOnFailure)
        {
            CancellationSource = cancellationSource;

            CancelOnFailure = cancelOnFailure;
        }
    }
}
