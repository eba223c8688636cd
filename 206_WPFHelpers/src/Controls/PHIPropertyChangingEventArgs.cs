/*
 * Wraps a property-change notification with a sub-property name, the child object involved and a
 * change-kind string, all set only by the constructor and exposed through read-only getters.
 */
using Filtering;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace WPFHelpers.Controls
{
    public class PHIPropertyChangingEventArgs : PropertyChangingEventArgs
    {
        /// <summary>
        /// These constants are the intended ChangingType values, but the constructor accepts any
        /// string without checking it.
        /// </summary>
        public const string PROP_CHANGING_ADD = "Add";
        public const string PROP_CHANGING_REMOVE = "Remove";
        public const string PROP_CHANGING_CHANGING = "Changed";

        /// <summary>
        /// ChangingType falls back to PROP_CHANGING_CHANGING when omitted.
        /// </summary>
        public PHIPropertyChangingEventArgs(string propertyName, string subPropertyName, object childObject, string changingType = PROP_CHANGING_CHANGING)
            : base(propertyName)
        {
            this._SubPropertyName = subPropertyName;
            this._ChangingType = changingType;
            this._ChildObject = childObject;
        }

        string _SubPropertyName = "";
        public string SubPropertyName
        {
            get
            {
                return _SubPropertyName;
            }
        }


        object _ChildObject = null;
        public object ChildObject
        {
            get
            {
                return _ChildObject;
            }
        }

        private string _ChangingType = "";
        public string ChangingType
        {
            get
            {
                return _ChangingType;
            }
        }
    }
}
