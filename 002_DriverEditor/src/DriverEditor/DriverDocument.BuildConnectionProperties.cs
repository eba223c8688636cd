/*
 * Converts pending connection settings held in the document's fields into DriverDocumentProperty
 * entries appended to documentProperties. Each block checks one field against its unset marker
 * (null, or -1 for the port), adds a named, typed property holding the value as text, then resets
 * the field so a later call cannot add it twice. The three methods share the IP and port fields,
 * so whichever runs first consumes them and later calls skip those entries.
 */
using System;
using DriverEditor.Objects.Properties;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Newtonsoft.Json;


namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Adds a fixed Type entry of TCP/IP before the optional Ip and Port, without checking for
        /// one already present, so each call appends another Type entry.
        /// </summary>
        private void BuildConnectionProperties()
        {
            DriverDocumentProperty type = new DriverDocumentProperty();
            type.Name = "Type";
            type.Type = "string";
            type.Value = "TCP/IP";
            documentProperties.Add(type);

            // Null means no IP is pending; clearing the field after adding makes the value a
            // one-time transfer.
            if (ipAddress != null)
            {
                DriverDocumentProperty iP = new DriverDocumentProperty();
                iP.Name = "Ip";
                iP.Type = "string";
                iP.Value = ipAddress;
                documentProperties.Add(iP);
                ipAddress = null;
            }

            // -1 marks an unset port; for example, portNumber 502 becomes Value "502" with Type
            // "int", and the field returns to -1.
            if (portNumber != -1)
            {
                DriverDocumentProperty port = new DriverDocumentProperty();
                port.Name = "Port";
                port.Type = "int";
                port.Value = portNumber.ToString();
                documentProperties.Add(port);
                portNumber = -1;
            }
        }

        /// <summary>
        /// Appends, in this order and only when pending, Ip, Port, ClientId, User and Password,
        /// taking the last three from the mqtt fields.
        /// </summary>
        private void BuildProperties()
        {
            if (ipAddress != null)
            {
                DriverDocumentProperty iP = new DriverDocumentProperty();
                iP.Name = "Ip";
                iP.Type = "string";
                iP.Value = ipAddress;
                documentProperties.Add(iP);
                ipAddress = null;
            }

            if (portNumber != -1)
            {
                DriverDocumentProperty port = new DriverDocumentProperty();
                port.Name = "Port";
                port.Type = "int";
                port.Value = portNumber.ToString();
                documentProperties.Add(port);
                portNumber = -1;
            }

            if (mqttDeviceId != null)
            {
                DriverDocumentProperty clientId = new DriverDocumentProperty();
                clientId.Name = "ClientId";
                clientId.Type = "string";
                clientId.Value = mqttDeviceId;
                documentProperties.Add(clientId);
                mqttDeviceId = null;
            }

            // User and Password are independent checks, so either may be added without the other.
            if (mqttUser != null)
            {
                DriverDocumentProperty user = new DriverDocumentProperty();
                user.Name = "User";
                user.Type = "string";
                user.Value = mqttUser;
                documentProperties.Add(user);
                mqttUser = null;
            }

            if (mqttPassword != null)
            {
                DriverDocumentProperty password = new DriverDocumentProperty();
                password.Name = "Password";
                password.Type = "string";
                password.Value = mqttPassword;
                documentProperties.Add(password);
                mqttPassword = null;
            }
        }

        /// <summary>
        /// Same IP and port handling as above, followed by a DeviceId taken from bacnetDeviceId.
        /// </summary>
        private void BuildDeviceProperties2()
        {
            if (ipAddress != null)
            {
                DriverDocumentProperty iP = new DriverDocumentProperty();
                iP.Name = "Ip";
                iP.Type = "string";
                iP.Value = ipAddress;
                documentProperties.Add(iP);
                ipAddress = null;
            }

            if (portNumber != -1)
            {
                DriverDocumentProperty port = new DriverDocumentProperty();
                port.Name = "Port";
                port.Type = "int";
                port.Value = portNumber.ToString();
                documentProperties.Add(port);
                portNumber = -1;
            }

            // DeviceId keeps the field's text with Type "string" rather than being typed as an int
            // like Port.
            if (bacnetDeviceId != null)
            {
                DriverDocumentProperty deviceId = new DriverDocumentProperty();
                deviceId.Name = "DeviceId";
                deviceId.Type = "string";
                deviceId.Value = bacnetDeviceId;
                documentProperties.Add(deviceId);
                bacnetDeviceId = null;
            }
        }
    }
}
