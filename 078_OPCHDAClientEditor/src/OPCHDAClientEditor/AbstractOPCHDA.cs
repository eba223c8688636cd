/*
 * Holds the serializable settings of one OPC HDA connection as DataContract members: server,
 * remote PC, trigger, action, enable condition and item list. UpdateEnableLogic turns the Enable
 * text into a logical expression. It creates that expression on the first call and only refreshes
 * its source on later calls. The engineering password is guarded by storing its MD5 hex digest in
 * EPHC through UpdateEPHC, and ValidateEPHC checks passwords against that digest. Dispose releases
 * the items and the expression and nulls the string settings, guarded so repeated calls do
 * nothing.
 */
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using OPCHDAClientEditor.OPCHDAKernel;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics;
using System.Security.Cryptography;
using Editors;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// This type is used for saving and restoring all interface information into a serialized xml parameter file
    /// </summary>
    [KnownType(typeof(LogicalExpr))]
    [DataContract(Name = "AbstractOPCHDA", Namespace = "OPCHDAClientEditor")]
    public abstract class AbstractOPCHDA : IOPCHDA, IReferencedObject, IDisposable
    {
        #region Interface data and properties
        //---------------------------------------------------------
        /// <summary>
        /// Engineering password for a configuration
        /// </summary>
        [DataMember(Name = "EngineeringPassword")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _engineeringPassword = null;
        /// <summary>
        /// Serialized as plain text. If EPHC is set and the password changes without a call to
        /// UpdateEPHC, ValidateEPHC with no argument hashes the new value against the old digest
        /// and returns false.
        /// </summary>
        public String EngineeringPassword
        {
            get { return _engineeringPassword; }
            set { _engineeringPassword = value; }
        }

        [DataMember(Name = "Server")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _server = "";
        public String Server
        {
            get { return _server; }
            set { _server = value; }
        }

        [DataMember(Name = "RemotePC")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _remotePC = "";
        public String RemotePC
        {
            get
            {
                return _remotePC;
            }
            set
            {
                _remotePC = value;
            }
        }

        [DataMember(Name = "Trigger")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _trigger = "";
        public String Trigger
        {
            get { return _trigger; }
            set { _trigger = value; }
        }

        [DataMember(Name = "Action")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _action = "Read";
        /// <summary>
        /// Defaults to "Read" when a new instance is created in code.
        /// </summary>
        public String Action
        {
            get { return _action; }
            set { _action = value; }
        }

        [DataMember(Name = "Enable")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _enable = "TRUE";
        /// <summary>
        /// Holds either a boolean literal or expression text. Edits only reach EnableLogic when
        /// UpdateEnableLogic is called.
        /// </summary>
        public String Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        /// <summary>
        /// Serialized with the rest and stays null until UpdateEnableLogic runs or EnableLogic is
        /// assigned.
        /// </summary>
        [DataMember(Name = "EnableLogic")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ILogicalExpr _enableLogic = null;

        /// <summary>
        /// Lowercase hex MD5 digest of the engineering password. While it is null, ValidateEPHC
        /// accepts anything.
        /// </summary>
        [DataMember(Name = "EPHC")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _EPHC = null;
        public String EPHC
        {
            get { return _EPHC; }
            set { _EPHC = value; }
        }

        private bool _isDisposed;

        /// <summary>
        /// Encodes the text as UTF-8, hashes it, and writes each byte as two lowercase hex digits.
        /// For example, byte 10 becomes "0a", so MD5's 16 bytes yield a 32-character string.
        /// </summary>
        private static String CoreComputeHash(HashAlgorithm algorithm, String text)
        {
            byte[] hash = algorithm.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
            var sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
                sb.Append(hash[i].ToString("x2"));

            return sb.ToString();
        }

        /// <summary>
        /// Hashes compare when it is not null, otherwise the stored password, and tests the result
        /// against EPHC.
        /// </summary>
        public bool ValidateEPHC(String compare = null)
        {
            if (EPHC == null)
                return true;

            // Fails when there is nothing to check a non-empty digest against: no stored password
            // and no candidate given.
            if (EngineeringPassword == null && EPHC != "" && string.IsNullOrEmpty(compare))
                return false;

            String expected = CoreComputeHash(MD5.Create(), compare ?? EngineeringPassword);

            // String.Equals is ordinal and case-sensitive, so the digest must be in the same
            // lowercase form CoreComputeHash produces.
            if (EPHC.Equals(expected))
                return true;

            return false;
        }

        /// <summary>
        /// Call after setting EngineeringPassword so that ValidateEPHC with no argument succeeds.
        /// </summary>
        public void UpdateEPHC()
        {
            String hash;
            hash = CoreComputeHash(MD5.Create(), EngineeringPassword);

            EPHC = hash;
        }

        public void UpdateEnableLogic(String docName)
        {
            // Create expression on first use
            if (_enableLogic == null)
            {
                LogicalFactory logicalFactory = new LogicalFactory();
                // Named from the document, so "Doc1" gives "Doc1_Enable". Later calls keep this
                // first name even if docName differs.
                _enableLogic = logicalFactory.CreateExpr(docName + "_Enable", false);
            }

            // bool.TryParse ignores case. "TRUE" is stored as "true", while non-boolean text such
            // as a condition is passed through unchanged.
            if (!(bool.TryParse(Enable, out bool tmp)))
            {
                _enableLogic.SourceCode = Enable;
                return;
            }

            _enableLogic.SourceCode = Enable.ToLower();
        }

        public ILogicalExpr EnableLogic
        {
            get =>
                _enableLogic;

            set =>
                _enableLogic = value;
        }

        /// <summary>
        /// Packet items list
        /// </summary> 
        [DataMember(Name = "ItemsList")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<OPCHDAItemProperties> _itemsList = new ObservableCollection<OPCHDAItemProperties>();

        /// <summary>
        /// Replacing the collection also changes what Dispose releases, since Dispose works on the
        /// current field value.
        /// </summary>
        public ObservableCollection<OPCHDAItemProperties> ItemsList
        {
            get => _itemsList;
            set => _itemsList = value;
        }
        #endregion

        /// <summary>
        /// The base class has no editor reference; derived classes may override this.
        /// </summary>
        public virtual EditorReference GetEditorReference()
        {
            return null;
        }

        #region implementation of interface IDisposable
        //---------------------------------------------------------
        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose()
        {
            // Call the virtual dispose method
            Dispose(true);
            // Request garbage collection to call the destructor of this instance
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implementation of IDisposable interface
        /// </summary>
        /// <param name="disposing">true, if explicit call to Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call a no-op, so items are never disposed twice.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_itemsList != null)
                    {
                        for (int i = 0; i < _itemsList.Count; i++)
                        {
                            // Each item is disposed and its slot nulled before Clear. The field is
                            // then set to null, so ItemsList returns null after disposal.
                            _itemsList[i].Dispose();
                            _itemsList[i] = null;
                        }
                        _itemsList.Clear();
                        _itemsList = null;
                    }

                    if (_enableLogic != null)
                    {
                        _enableLogic.Dispose();
                        _enableLogic = null;
                    }

                    // After disposal these getters return null rather than their defaults.
                    _server = null;
                    _trigger = null;
                    _remotePC = null;
                    _action = null;
                    _enable = null;
                }
                _isDisposed = true;
            }
        }
        #endregion
    }
}
