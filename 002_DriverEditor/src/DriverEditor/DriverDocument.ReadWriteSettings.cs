/*
 * Exposes the driver's settings as properties of the document: read and write polling, triggers,
 * status, driver type, SNMP, BACnet, model and Siemens connection. Every setter follows one
 * pattern. It compares the new value with the backing field and returns if they are equal.
 * Otherwise it calls SetChanging with the property name, assigns the field, then calls SetChanged
 * with the same name. The name strings match the property names, so renaming a property means
 * editing its strings too. ModelIndex is the one setter that also announces changes to two other
 * properties.
 */
using Kernel;
using System;
using Editors;
using Kernel.Helpers;
using Kernel.Logic;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {

        public bool IsRefreshTimeRead
        {
            get { return refreshTimeReadFlag; }
            set
            {
                // The early return means assigning an unchanged value raises no
                // SetChanging/SetChanged pair at all.
                if (refreshTimeReadFlag == value)
                    return;
                // SetChanging runs before the field is assigned and SetChanged after it, so a
                // handler on the first still sees the old value and a handler on the second sees
                // the new one.
                SetChanging("IsRefreshTimeRead");
                refreshTimeReadFlag = value;
                SetChanged("IsRefreshTimeRead");
            }
        }

        public string TriggerRead
        {
            // A null field reads as "", so callers never get null here. The setter, however,
            // compares against the raw field. If the field is null, assigning "" is not equal to
            // it, so both notifications fire and the field becomes "", even though the getter's
            // result stays "".
            get { return (triggerRead == null) ? "" : triggerRead; }
            set
            {
                if (triggerRead == value)
                    return;
                SetChanging("TriggerRead");
                triggerRead = value;
                SetChanged("TriggerRead");
            }
        }

        public int RefreshTime
        {
            get { return refreshTime; }
            set
            {
                if (refreshTime == value)
                    return;
                SetChanging("RefreshTime");
                refreshTime = value;
                SetChanged("RefreshTime");
            }
        }

        public string StatusRead
        {
            // Unlike TriggerRead, TriggerWrite and Status, this getter returns the field
            // unchanged, so it can return null.
            get { return statusRead; }
            set
            {
                if (statusRead == value)
                    return;
                SetChanging("StatusRead");
                statusRead = value;
                SetChanged("StatusRead");
            }
        }

        public bool IsTriggerWrite
        {
            get { return triggerWriteFlag; }
            set
            {
                if (triggerWriteFlag == value)
                    return;
                SetChanging("IsTriggerWrite");
                triggerWriteFlag = value;
                SetChanged("IsTriggerWrite");
            }
        }

        public bool IsTagChanged
        {
            get { return tagChangedFlag; }
            set
            {
                if (tagChangedFlag == value)
                    return;
                SetChanging("IsTagChanged");
                tagChangedFlag = value;
                SetChanged("IsTagChanged");
            }
        }

        public string TriggerWrite
        {
            // Reads null as "" just like TriggerRead, so assigning "" to a null field still raises
            // both notifications.
            get { return ( triggerWrite == null) ? "" : triggerWrite; }
            set
            {
                if (triggerWrite == value)
                    return;
                SetChanging("TriggerWrite");
                triggerWrite = value;
                SetChanged("TriggerWrite");
            }
        }

        public string StatusWrite
        {
            get { return statusWrite; }
            set
            {
                if (statusWrite == value)
                    return;
                SetChanging("StatusWrite");
                statusWrite = value;
                SetChanged("StatusWrite");
            }
        }

        public string Status
        {
            // Same null-to-empty reading as the trigger properties.
            get { return (status == null) ? "" : status; }
            set
            {
                if (status == value)
                    return;
                SetChanging("Status");
                status = value;
                SetChanged("Status");
            }
        }

        /// <summary>
        /// DriverTypes values are compared directly, so assigning the current kind raises nothing.
        /// </summary>
        public DriverTypes Type
        {
            get { return driverKind; }
            set
            {
                if (driverKind == value)
                    return;
                SetChanging("Type");
                driverKind = value;
                SetChanged("Type");
            }
        }

        /// <summary>
        /// The given string is stored and returned as is. String == compares content, so assigning
        /// an equal password raises no notification.
        /// </summary>
        public string AuthPassword
        {
            get { return authPassword; }
            set
            {
                if (authPassword == value)
                    return;
                SetChanging("AuthPassword");
                authPassword = value;
                SetChanged("AuthPassword");
            }
        }

        public string PrivPassword
        {
            get { return privPassword; }
            set
            {
                if (privPassword == value)
                    return;
                SetChanging("PrivPassword");
                privPassword = value;
                SetChanged("PrivPassword");
            }
        }

        /// <summary>
        /// No range check is made here; any int, including zero or a negative value, is stored and
        /// announced.
        /// </summary>
        public int SnmpTrapPortReceiver
        {
            get { return snmpTrapPortReceiver; }
            set
            {
                if (snmpTrapPortReceiver == value)
                    return;
                SetChanging("SnmpTrapPortReceiver");
                snmpTrapPortReceiver = value;
                SetChanged("SnmpTrapPortReceiver");
            }
        }

        public int SnmpTrapPortSender
        {
            get { return snmpTrapPortSender; }
            set
            {
                if (snmpTrapPortSender == value)
                    return;
                SetChanging("SnmpTrapPortSender");
                snmpTrapPortSender = value;
                SetChanged("SnmpTrapPortSender");
            }
        }

        public string SnmpReadComunity
        {
            get { return snmpReadCommunity; }
            set
            {
                if (snmpReadCommunity == value)
                    return;
                // The notification name follows the property's spelling, SnmpReadComunity, not the
                // field's spelling, snmpReadCommunity. Listeners match on this exact string.
                SetChanging("SnmpReadComunity");
                snmpReadCommunity = value;
                SetChanged("SnmpReadComunity");
            }
        }

        public string SnmpWriteComunity
        {
            get { return snmpWriteCommunity; }
            set
            {
                if (snmpWriteCommunity == value)
                    return;
                SetChanging("SnmpWriteComunity");
                snmpWriteCommunity = value;
                SetChanged("SnmpWriteComunity");
            }
        }

        public string BacnetDeviceId
        {
            get { return bacnetDeviceId; }
            set
            {
                if (bacnetDeviceId == value)
                    return;
                SetChanging("BacnetDeviceId");
                bacnetDeviceId = value;
                SetChanged("BacnetDeviceId");
            }
        }

        public int ModelIndex
        {
            get { return modelIndex; }
            set
            {
                if (modelIndex == value)
                    return;
                SetChanging("ModelIndex");
                modelIndex = value;
                SetChanged("ModelIndex");
                // IsABLegacy and ShowABModel get only SetChanged, with no SetChanging, raised
                // after ModelIndex's own pair. This tells their listeners to read them again
                // whenever the index changes.
                SetChanged("IsABLegacy");
                SetChanged("ShowABModel");
            }
        }

        /// <summary>
        /// The connection kind is kept as a free string, and this setter checks it against no fixed
        /// set of values.
        /// </summary>
        public string SiemensTypeConnection
        {
            get { return siemensTypeConnection; }
            set
            {
                if (siemensTypeConnection == value)
                    return;
                SetChanging("SiemensTypeConnection");
                siemensTypeConnection = value;
                SetChanged("SiemensTypeConnection");
            }
        }
    }
}
