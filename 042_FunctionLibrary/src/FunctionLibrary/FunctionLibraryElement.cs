using System;

using Kernel.Messages;
using Kernel.Tag;


namespace FunctionLibrary
{
    /// <summary>
    /// Names one library function by signature and name; the signature alone is what identifies it
    /// to the editor.
    /// </summary>
    public class FunctionLibraryElement : IReferencedObject, IDisposable
    {
        private string signature_Renamed;

        public string Signature
        {
            get
            {
                return signature_Renamed;
            }
            set
            {
                signature_Renamed = value;
            }
        }

        private string functionName_Renamed;

        public string FunctionName
        {
            get
            {
                return functionName_Renamed;
            }
            set
            {
                functionName_Renamed = value;
            }
        }

        /// <summary>
        /// Call for creating and editor for the element
        /// </summary>
        public EditorReference GetEditorReference()
        {
            // Each call builds a new reference from the current signature, so a null signature
            // after disposal carries through.
            return new FunctionLibraryEditorReference(Signature);
        }

        /// <summary>
        /// Show that instances of this class implement the dispose pattern
        /// </summary>
        /// https://docs.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose#example-2
        public void Dispose()
        {
            // Passing true releases the managed fields; suppressing finalization is harmless as no
            // finalizer is declared here.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose pattern, create a pattern to be inherited
        /// </summary>
        /// https://docs.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose#example-2
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    signature_Renamed = null;
                    // Both fields become null, so the properties return null after disposal.
                    functionName_Renamed = null;
                }

                // Indicate that the instance has been disposed.
                this.disposed = true;
            }
        }

        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first; a subclass override should call
        /// the base method.
        /// </summary>
        private bool disposed = false;
    }
}
