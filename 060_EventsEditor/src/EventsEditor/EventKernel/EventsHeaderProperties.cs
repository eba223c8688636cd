using System;
using System.Linq;

using Kernel.Logic;
using Kernel.Messages;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace EventsEditor.EventKernel
{
    /// <summary>
    /// The serialized names here must stay stable for saved headers to load.
    /// </summary>
    [DataContract(Name = "EventsHeaderProperties", Namespace = "EventsEditor.EventKernel")]
    public class EventsHeaderProperties : IDisposable
    {
        #region Fields

        /// <summary>
        /// Defaults to "TRUE", so a new header is enabled until edited.
        /// </summary>
        [DataMember(Name = "Enable")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _enable = "TRUE";
        bool _disposed;
        /// <summary>
        /// Serialized, so a header loaded without calling UpdateEnableLogic keeps whatever compiled
        /// expression was saved.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        ILogicalExpr _enableLogic;
        #endregion Fields

        #region Properties

        public string Enable
        {
            get { return this._enable; }
            set { this._enable = value; }
        }

        /// <summary>
        /// Rebuilds the logic function named after the document, for example "Doc1_Enable", then
        /// copies the Enable text into it as source.
        /// </summary>
        public void UpdateEnableLogic(string docName)
        {
            LogicalFactory factory = new LogicalFactory();
            string expLogicFunctionName = docName + "_" + "Enable";
            // A new expression is created only when none exists or the document name changed;
            // otherwise the existing one is reused.
            if (_enableLogic == null || _enableLogic.FunctionName != expLogicFunctionName)
            {
                _enableLogic = factory.CreateExpr(expLogicFunctionName, false);
            }

            // Boolean literals such as "TRUE" are lowercased to "true" before they become source;
            // any other text is passed through unchanged.
            if (bool.TryParse(_enable, out bool isbool))
            {
                _enableLogic.SourceCode = _enable.ToLower();
                return;
            }

            // Throws if Enable is null, since TryParse fails and the null becomes the source code.
            _enableLogic.SourceCode = _enable;
        }

        public ILogicalExpr EnableLogic
        {
            get
            {
                return this._enableLogic;
            }
        }
        #endregion Properties

        #region Derived class support.
        /// <summary>
        /// Headers have no editor reference; callers always get null.
        /// </summary>
        public EditorReference GetEditorReference()
        {
            return null;
        }
        #endregion // Derived class support

        #region IDisposable Members

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the destructor and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    this._enable = null;
                    // The expression is disposed before the reference is cleared so the compiled
                    // function releases its resources.
                    if (this._enableLogic != null)
                    {
                        this._enableLogic.Dispose();
                    }
                    this._enableLogic = null;
                }

                // Note disposing has been done.
                _disposed = true;
            }
        }
        #endregion

    }

}
