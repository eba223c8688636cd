/*
 * Turns pending connection settings held in the document's fields into named, typed property
 * entries in propsDocument, one method per connection kind. Each setting is added only when it is
 * set (non-null, or a port other than -1). It is then reset to that unset value, so each pending
 * value is consumed once and a repeated call adds nothing for it.
 */
using Editors;
using Kernel.Helpers;
using DriverEditor.Objects.Properties;

namespace DriverEditor;

public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument {
    /// <summary>
    /// The TCP/IP variant always adds a Type entry, even when no address or port is pending.
    /// </summary>
    private void BuildConnectionProperties() {
        var oType = new DriverDocumentProperty() { Name = "Type", Type = "string", Value = "TCP/IP" };
        propsDocument.Add(oType);
        var oIp = new DriverDocumentProperty { Name = "Ip", Type = "string", Value = ipAddress };
        if (ipAddress != null) {
            propsDocument.Add(oIp);
            // Clearing the field marks it consumed, so calling again does not add a second Ip
            // entry.
            ipAddress = null;
        }

        // The port text is built before the check: PortNumber 502 gives "502" and is added, while
        // -1 means unset and is skipped.
        var oPort = new DriverDocumentProperty() { Name = "Port", Type = "int", Value = PortNumber.ToString() };
        if (PortNumber != -1) {
            propsDocument.Add(oPort);
            PortNumber = -1;
        }
    }

    /// <summary>
    /// BACnet follows the same pattern with an extra DeviceId entry, but adds no Type entry.
    /// </summary>
    private void BuildBacnetProperties() {
        var ip = new DriverDocumentProperty() { Name = "Ip", Type = "string", Value = ipAddress };
        var oPort = new DriverDocumentProperty() { Name = "Port", Type = "int", Value = PortNumber.ToString()}; 
        var oId = new DriverDocumentProperty() { Name = "DeviceId", Type = "string", Value = bacnetDeviceId };
        
        if (ipAddress != null) {
            propsDocument.Add(ip);
            ipAddress = null;
        }
        if (PortNumber != -1) {
            propsDocument.Add(oPort);
            PortNumber = -1;
        }

        if (bacnetDeviceId != null) {
            propsDocument.Add(oId);
            bacnetDeviceId = null;
        }
    }

    /// <summary>
    /// MQTT adds up to five entries in the order Ip, Port, ClientId, User, Password, skipping any
    /// that are unset.
    /// </summary>
    private void BuildMqttProperties() {
        var oIp = new DriverDocumentProperty() { Name = "Ip", Type = "string", Value = ipAddress };
        var oPort = new DriverDocumentProperty() { Name = "Port", Type = "int", Value = PortNumber.ToString() };
        var oClientId = new DriverDocumentProperty() { Name = "ClientId", Type = "string", Value = MqttDeviceId };
        var user = new DriverDocumentProperty() { Name = "User", Type = "string", Value = MqttUser };
        var pass = new DriverDocumentProperty() { Name = "Password", Type = "string", Value = MqttPassword };
       
        if (ipAddress != null) {
            propsDocument.Add(oIp);
            ipAddress = null;
        }
        if (PortNumber != -1) {
            propsDocument.Add(oPort);
            PortNumber = -1;
        }
        if (MqttDeviceId != null) {
            propsDocument.Add(oClientId);
            MqttDeviceId = null;
        }
        if (MqttUser != null) {
            propsDocument.Add(user);
            MqttUser = null;
        }
        if (MqttPassword != null) {
            propsDocument.Add(pass);
            MqttPassword = null;
        }
    }
}
