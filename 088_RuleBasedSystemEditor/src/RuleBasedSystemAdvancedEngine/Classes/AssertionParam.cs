/*
 * Holds one named proposition with its string value, a boolean result and a Guid identifier, and
 * can produce a separate copy of itself through Clone.
 */
using System;

namespace RuleBasedSystemAdvancedEngine.Classes
{
    /// <summary>
    /// Rappresnta una proposizione rilevante ai fini
    /// della costruzione dell'espresisone logica.
    /// </summary>
    public class AssertionParam
    {
        private string _name;
        private string _value;
        private bool _result;
        private Guid _guid;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Result and Guid keep their default values here; only the four-argument constructor sets
        /// them.
        /// </summary>
        public AssertionParam(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Name and Value are set first by the chained two-argument constructor, then Result and
        /// Guid are assigned.
        /// </summary>
        public AssertionParam(Guid guid, string name, string value, bool result)
            : this(name, value)
        {
            Result = result;
            Guid = guid;
        }

        public AssertionParam Clone()
        {
            // All four values go through the full constructor, so setting a property on the copy
            // leaves the original unchanged.
            return new AssertionParam(Guid, Name, Value, Result);
        }

    }
}
