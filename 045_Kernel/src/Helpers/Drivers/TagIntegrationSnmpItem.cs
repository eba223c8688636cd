/*
 * Adds an SNMP OID, type and version to the base tag record; FillComm copies them into Comm along
 * with fixed trap settings.
 */
using System;
using System.Collections.Generic;

namespace Kernel.Helpers.Drivers
{
    public class TagIntegrationSnmpItem : TagIntegrationItem
    {
        public string Oid { get; set; }
        public string Type { get; set; }
        public string Version { get; set; }

        public TagIntegrationSnmpItem(string tagName, string oid, string type, string tagType, string version)
        {
            TagName = tagName;
            Oid = oid;
            Type = type;
            TagType = tagType;
            Version = version;
        }

        /// <summary>
        /// Creates Comm when it is null, then adds five keys; Dictionary.Add throws
        /// ArgumentException on an existing key, so a second call on the same instance throws.
        /// </summary>
        public void FillComm()
        {
            if (Comm == null) 
                Comm = new Dictionary<string, string>();

            Comm.Add("Oid", Oid);
            Comm.Add("Type", Type);
            Comm.Add("Version", Version);
            // The trap entries are constant strings and are not taken from any property.
            Comm.Add("Trap", "false");
            Comm.Add("TrapType", "COLDSTART");
        }
    }
}
