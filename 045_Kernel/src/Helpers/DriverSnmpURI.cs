/*
 * Exposes SNMP driver settings stored as numbered fields of one '¨'-separated Item string:
 * version, trap flag, type, trap type and OID. Each setter rewrites its field through StringLine
 * and calls SetChanged with the property name only when the new value differs from what the getter
 * returned just before. The three enum-backed getters turn the stored name into its position in
 * the enum's name list.
 */
using System;
using System.Linq;

namespace Kernel.Helpers
{
    public class DriverSnmpURI : CommURI, IDriverSnmpURI
    {
        public DriverSnmpURI(string uri) : base(uri) { }

        #region Configuration Parameters

        public string Version
        {
            get
            {
                string Text = StringLine.GetElement(Item, 1, '¨');
                // The match is exact and case-sensitive; an unrecognised or empty stored name has
                // position -1 and is reported as "0", so the getter always returns a non-negative
                // index as text, e.g. the third enum name gives "2".
                int index = Enum.GetNames(typeof(eDriverSnmpVersion)).ToList().IndexOf(Text);
                return (index < 0 ? 0 : index).ToString();
            }
            set
            {
                // The old value must be read before the write, because comparing afterwards would
                // never detect a change.
                bool changed = Version != value;
                Item = StringLine.SetElement(Item, 1, value, '¨');
                if (changed)
                {
                    SetChanged("Version");
                }
            }
        }

        public bool Trap
        {
            get
            {
                return StringLine.GetElementBool(Item, 2, '¨');
            }
            set
            {
                bool changed = Trap != value;
                Item = StringLine.SetElementBool(Item, 2, value, '¨');
                if (changed)
                {
                    SetChanged("Trap");
                }
            }
        }

        public string Type
        {
            get
            {
                string Text = StringLine.GetElement(Item, 3, '¨');
                int index = Enum.GetNames(typeof(eDriverSnmpType)).ToList().IndexOf(Text);
                return (index < 0 ? 0 : index).ToString();
            }
            set
            {
                bool changed = Type != value;
                Item = StringLine.SetElement(Item, 3, value, '¨');
                if (changed)
                {
                    SetChanged("Type");
                }
            }
        }

        public string TypeTrap
        {
            get
            {
                string Text = StringLine.GetElement(Item, 4, '¨');
                int index = Enum.GetNames(typeof(eDriverSnmpTrapType)).ToList().IndexOf(Text);
                return (index < 0 ? 0 : index).ToString();
            }
            set
            {
                bool changed = TypeTrap != value;
                Item = StringLine.SetElement(Item, 4, value, '¨');
                if (changed)
                {
                    SetChanged("TypeTrap");
                }
            }
        }
        public string Oid
        {
            get
            {
                // The OID field is returned exactly as stored, with no enum lookup.
                return StringLine.GetElement(Item, 5, '¨');
            }
            set
            {
                bool changed = Oid != value;
                Item = StringLine.SetElement(Item, 5, value, '¨');
                if (changed)
                {
                    SetChanged("Oid");
                }
            }
        }

        #endregion


    }
}
