/*
 * Fills in defaults once a unit has been deserialized: null tag lists become empty lists, null
 * source becomes an empty string, and an empty return type becomes "void". Static state holds an
 * all-digits regex and a shared unit, which the internal accessors read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Kernel.Logic {
    public partial class LogicalUnit : ILogicalUnit, IDisposable {
        [OnDeserialized()]
        public void Deserialized(StreamingContext context) {
            if (_eventTags == null) {
                _eventTags = new List<string>();
            }
            if (_screenTags == null) {
                _screenTags = new List<string>();
            }
            if (_screenTagsPropCall == null) {
                _screenTagsPropCall = new List<string>();
            }
            if (SourceCode == null) {
                SourceCode = "";
            }
            if (string.IsNullOrEmpty(_retType)) {
                _retType = "void";
            }
            // This only ever sets the flag; a unit without a tag expression keeps whatever value
            // was deserialized.
            if (HasTagExpression) {
                m_bAddressesITag = true;
            }
        }
        static LogicalUnit() {
            // Matches only non-empty digit runs: "42" matches, "4a" and "" do not.
            _fixedIndexRegEx = new Regex("^[0-9]+$");
            _sharedUnit = null;
        }
        public delegate bool IsScreenTagExprCallHandler(string code);
        public delegate Kernel.Tag.ScreenTagEnumerator[] ScreenTagExprCallHandler(string code);
        /// <summary>
        /// Stays true until something assigns _sharedUnit, since the static constructor starts it
        /// at null.
        /// </summary>
        internal static bool IsInstanceMissing() {
            return _sharedUnit == null;
        }
        internal static LogicalUnit GetInstance() {
            return _sharedUnit;
        }
    }
}
