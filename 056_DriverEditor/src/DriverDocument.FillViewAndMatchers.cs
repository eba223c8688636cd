/*
 * Gives DriverDocument name-matching predicates over driver document properties: PropertyHolder
 * checks exact equality with its held property's name, while PropertyKeyMatcher compares
 * case-insensitively against a stored target string.
 */
using ConfigSuite;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using System;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        public delegate void FillView(DriverDocument doc);

        private sealed partial class PropertyHolder
        {
            public global::DriverEditor.Objects.Properties.DriverDocumentProperty Property;

            internal bool MatchesName(global::DriverEditor.Objects.Properties.DriverDocumentProperty p)
            {
                return p.Name == Property.Name;
            }
        }

        private sealed class PropertyKeyMatcher
        {
            public string TargetName;

            internal bool MatchesTargetName(global::DriverEditor.Objects.Properties.DriverDocumentProperty prop)
            {
                // A null Name stays null and so never equals the upper-cased target; otherwise
                // "baud" and "BAUD" both become "BAUD" and match.
                string name = prop.Name?.ToUpper();
                return name == TargetName.ToUpper();
            }
        }
    }
}
