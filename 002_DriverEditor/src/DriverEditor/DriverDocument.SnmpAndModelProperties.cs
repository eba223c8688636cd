/*
 * Turns pending driver settings held in fields into DriverDocumentProperty entries appended to
 * documentProperties. AddSnmpProperties handles SNMP connection settings and AddModelProperties
 * handles model settings. Each field has an "unset" marker: null for strings, -1 for ints. A field
 * is added only when it differs from its marker, and it is reset to the marker right after being
 * added, so a second call adds nothing new. Both methods read and clear the same ipAddress field.
 */
using Editors;
using Kernel.Helpers;

namespace DriverEditor
{
	public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Each set field becomes one entry with a Name, a Type label ("string" or "int") and a
        /// string Value. The order of the checks fixes the order of the entries in
        /// documentProperties.
        /// </summary>
        private void AddSnmpProperties()
        {
            Objects.Properties.DriverDocumentProperty p;

            // Clearing ipAddress here means that, if AddModelProperties runs after this method, it
            // finds null and adds no second "Ip" entry, and the reverse holds too.
            if (ipAddress != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Ip";
                {
                    p.Type = "string";
                    p.Value = ipAddress;
                }
                documentProperties.Add(p);
                ipAddress = null;
            }
            // Only -1 counts as unset, so 0 or other negative ports are still added. For example,
            // portNumber 161 yields Name "Port", Type "int" and Value "161", and the field goes
            // back to -1.
            if (portNumber != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Port";
                {
                    p.Type = "int";
                    p.Value = portNumber.ToString();
                }
                documentProperties.Add(p);
                portNumber = -1;
            }
            if (privPassword != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "PrivPassword";
                {
                    p.Type = "string";
                    p.Value = privPassword;
                }
                documentProperties.Add(p);
                privPassword = null;
            }
            if (authPassword != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "AuthPassword";
                {
                    p.Type = "string";
                    p.Value = authPassword;
                }
                documentProperties.Add(p);
                authPassword = null;
            }
            // The receiver and sender trap ports are checked separately, so either can be added
            // without the other.
            if (snmpTrapPortReceiver != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "PortTrapReceiver";
                {
                    p.Type = "int";
                    p.Value = snmpTrapPortReceiver.ToString();
                }
                documentProperties.Add(p);
                snmpTrapPortReceiver = -1;
            }
            if (snmpTrapPortSender != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "PortTrapSender";
                {
                    p.Type = "int";
                    p.Value = snmpTrapPortSender.ToString();
                }
                documentProperties.Add(p);
                snmpTrapPortSender = -1;
            }
            // A community string that is empty but not null still passes this check and is added
            // with an empty Value.
            if (snmpReadCommunity != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "ReadCommunity";
                {
                    p.Type = "string";
                    p.Value = snmpReadCommunity;
                }
                documentProperties.Add(p);
                snmpReadCommunity = null;
            }
            if (snmpWriteCommunity != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "WriteCommunity";
                {
                    p.Type = "string";
                    p.Value = snmpWriteCommunity;
                }
                documentProperties.Add(p);
                snmpWriteCommunity = null;
            }
        }

        /// <summary>
        /// Uses the same add-then-reset pattern as AddSnmpProperties, but for the timeout and
        /// model-related fields.
        /// </summary>
        private void AddModelProperties()
        {
            Objects.Properties.DriverDocumentProperty p;

            if (ipAddress != null)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Ip";
                {
                    p.Type = "string";
                    p.Value = ipAddress;
                }
                documentProperties.Add(p);
                ipAddress = null;
            }
            if (timeout != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Timeout";
                {
                    p.Type = "int";
                    p.Value = timeout.ToString();
                }
                documentProperties.Add(p);
                timeout = -1;
            }
            // The property Name is "Type", which is separate from p.Type. p.Type holds the label
            // "int" that describes the stored Value.
            if (_abType != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Type";
                {
                    p.Type = "int";
                    p.Value = _abType.ToString();
                }
                documentProperties.Add(p);
                _abType = -1;
            }
            if (modelIndex != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "Model";
                {
                    p.Type = "int";
                    p.Value = modelIndex.ToString();
                }
                documentProperties.Add(p);
                modelIndex = -1;
            }
            // If this runs after an earlier call already reset _abLegacyDriverIndex to -1, no
            // "LegacyDriver" entry is added until the field is set again.
            if (_abLegacyDriverIndex != -1)
            {
                p = new Objects.Properties.DriverDocumentProperty();
                p.Name = "LegacyDriver";
                {
                    p.Type = "int";
                    p.Value = _abLegacyDriverIndex.ToString();
                }
                documentProperties.Add(p);
                _abLegacyDriverIndex = -1;
            }
        }
    }
}
