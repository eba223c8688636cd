/*
 * Turns pending connection settings held in fields into DriverDocumentProperty entries appended to
 * propsDocument. Each field has an "absent" marker: null for strings and -1 for ints. A property
 * is added only when the field differs from its marker, and the field is then reset to that
 * marker, so each value is consumed once and a repeated call adds nothing new. Every value is
 * stored as text, with Type recording "string" or "int". Both methods read ipAddress, so whichever
 * runs first consumes it.
 */
#pragma warning disable CS1591

using Editors;
using DriverEditor.Objects.Properties;
using Kernel.Helpers;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Emits up to eight properties in a fixed order: Ip, Port, PrivPassword, AuthPassword,
        /// PortTrapReceiver, PortTrapSender, ReadCommunity, WriteCommunity. Skipped settings leave
        /// no gap or placeholder in propsDocument.
        /// </summary>
        private void LoadSnmpProperties()
        {
            // IP
            if (ipAddress != null)
            {
                DriverDocumentProperty ipProp = new DriverDocumentProperty();
                ipProp.Name = "Ip";
                ipProp.Type = "string";
                ipProp.Value = ipAddress;
                propsDocument.Add(ipProp);
                // Resetting here means a later LoadDeviceProperties call finds ipAddress null and
                // does not add a second Ip entry.
                ipAddress = null;
            }

            // PORT
            if (PortNumber != -1)
            {
                DriverDocumentProperty portProp = new DriverDocumentProperty();
                portProp.Name = "Port";
                portProp.Type = "int";
                // Integers are written in decimal text, for example PortNumber 5000 becomes Value
                // "5000" with Type "int".
                portProp.Value = PortNumber.ToString();
                propsDocument.Add(portProp);
                // -1 marks "not set", so a port of -1 can never be emitted, while 0 passes the
                // check and is added.
                PortNumber = -1;
            }

            // PRIVATE PASSWORD
            if (privPassword != null)
            {
                DriverDocumentProperty privPasswordProp = new DriverDocumentProperty();
                privPasswordProp.Name = "PrivPassword";
                privPasswordProp.Type = "string";
                privPasswordProp.Value = privPassword;
                propsDocument.Add(privPasswordProp);
                // The text is placed in Value exactly as held in the field, the same as the other
                // string settings.
                privPassword = null;
            }

            // AUTH PASSWORD
            if (authPassword != null)
            {
                DriverDocumentProperty authPasswordProp = new DriverDocumentProperty();
                authPasswordProp.Name = "AuthPassword";
                authPasswordProp.Type = "string";
                authPasswordProp.Value = authPassword;
                propsDocument.Add(authPasswordProp);
                authPassword = null;
            }

            // PORT TRAP RECEIVER
            if (snmpTrapPortReceiver != -1)
            {
                DriverDocumentProperty portTrapReceiverProp = new DriverDocumentProperty();
                portTrapReceiverProp.Name = "PortTrapReceiver";
                portTrapReceiverProp.Type = "int";
                portTrapReceiverProp.Value = snmpTrapPortReceiver.ToString();
                propsDocument.Add(portTrapReceiverProp);
                // Resetting to -1 means this setting is emitted at most once per value assigned to
                // the field.
                snmpTrapPortReceiver = -1;
            }

            // PORT TRAP SENDER
            if (snmpTrapPortSender != -1)
            {
                DriverDocumentProperty portTrapSenderProp = new DriverDocumentProperty();
                portTrapSenderProp.Name = "PortTrapSender";
                portTrapSenderProp.Type = "int";
                portTrapSenderProp.Value = snmpTrapPortSender.ToString();
                propsDocument.Add(portTrapSenderProp);
                // The sender port follows the same marker rule as the receiver port, and the two
                // are checked independently.
                snmpTrapPortSender = -1;
            }

            // READ COMMUNITY
            if (snmpReadCommunity != null)
            {
                DriverDocumentProperty readCommunityProp = new DriverDocumentProperty();
                readCommunityProp.Name = "ReadCommunity";
                readCommunityProp.Type = "string";
                readCommunityProp.Value = snmpReadCommunity;
                propsDocument.Add(readCommunityProp);
                // A non-null empty string still passes the null check and produces a property with
                // an empty Value.
                snmpReadCommunity = null;
            }

            // WRITE COMMUNITY
            if (snmpWriteCommunity != null)
            {
                DriverDocumentProperty writeCommunityProp = new DriverDocumentProperty();
                writeCommunityProp.Name = "WriteCommunity";
                writeCommunityProp.Type = "string";
                writeCommunityProp.Value = snmpWriteCommunity;
                propsDocument.Add(writeCommunityProp);
                snmpWriteCommunity = null;
            }
        }

        /// <summary>
        /// Emits up to five properties in a fixed order: Ip, Timeout, Type, Model, LegacyDriver,
        /// following the same marker-and-reset rule.
        /// </summary>
        private void LoadDeviceProperties()
        {
            // IP
            if (ipAddress != null)
            {
                DriverDocumentProperty ipProp = new DriverDocumentProperty();
                ipProp.Name = "Ip";
                ipProp.Type = "string";
                ipProp.Value = ipAddress;
                propsDocument.Add(ipProp);
                ipAddress = null;
            }

            // TIMEOUT
            if (timeout != -1)
            {
                DriverDocumentProperty timeoutProp = new DriverDocumentProperty();
                timeoutProp.Name = "Timeout";
                timeoutProp.Type = "int";
                // For example, timeout 3000 becomes Value "3000".
                timeoutProp.Value = timeout.ToString();
                propsDocument.Add(timeoutProp);
                timeout = -1;
            }

            // TYPE
            if (abType != -1)
            {
                DriverDocumentProperty typeProp = new DriverDocumentProperty();
                // "Type" here is the property's Name. It is separate from the metadata Type field,
                // which is set to "int" on the next line.
                typeProp.Name = "Type";
                typeProp.Type = "int";
                typeProp.Value = abType.ToString();
                propsDocument.Add(typeProp);
                abType = -1;
            }

            // MODEL
            if (modelIndex != -1)
            {
                DriverDocumentProperty modelProperty = new DriverDocumentProperty();
                modelProperty.Name = "Model";
                modelProperty.Type = "int";
                // The model is stored as its index number, not as a name.
                modelProperty.Value = modelIndex.ToString();
                propsDocument.Add(modelProperty);
                modelIndex = -1;
            }

            // LEGACY DRIVER
            if (abLegacyDriverIndex != -1)
            {
                DriverDocumentProperty ABLegacyDriver = new DriverDocumentProperty();
                ABLegacyDriver.Name = "LegacyDriver";
                ABLegacyDriver.Type = "int";
                ABLegacyDriver.Value = abLegacyDriverIndex.ToString();
                propsDocument.Add(ABLegacyDriver);
                // After this reset, all five device fields hold their markers again.
                abLegacyDriverIndex = -1;
            }
        }
    }
}
#pragma warning restore CS1591
