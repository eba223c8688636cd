/*
 * Undo and redo record for a driver document's SNMP settings: the authentication and privacy
 * passwords, the trap receiver and sender ports, and the read and write communities. Restore reads
 * the DriverDocument at the stored index of the context list. It snapshots that document's current
 * values into a new memento of the same kind, then writes the held values back. The returned
 * memento reverses this restore, so undo and redo alternate through this one class.
 */
using Memento;
using Mementos.Core;
using System.Collections;
using System.Windows.Controls;
using DriverEditor.Objects.Properties;
using DriverEditor;

namespace DriverSettingsUndo
{
    class DriverSettingsMemento : DocumentMemento
    {
        object previousAuthPassword;
        object previousPrivPassword;
        int previousSnmpTrapPortReceiver;
        int previousSnmpTrapPortSender;
        object previousSnmpReadComunity;
        object previousSnmpWriteComunity;
        /// <summary>
        /// Position of the DriverDocument within the ArrayList passed to Restore.
        /// </summary>
        int index;

        public DriverSettingsMemento(int idx, string _authPassword, string _privPassword, int snmpPortReceiver, int snmpPortSender, string readComunity, string writeComunity) =>
            (index, previousAuthPassword, previousPrivPassword, previousSnmpTrapPortReceiver, previousSnmpTrapPortSender, previousSnmpReadComunity, previousSnmpWriteComunity) = (idx, _authPassword, _privPassword, snmpPortReceiver, snmpPortSender, readComunity, writeComunity);

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DriverDocument doc = ctx[index] as DriverDocument;

            // The snapshot is taken before the assignments below; otherwise the returned memento
            // would hold the restored values and the next step would change nothing.
            IMemento<ArrayList> memento = new DriverSettingsMemento(index, doc.AuthPassword, doc.PrivPassword, doc.SnmpTrapPortReceiver, doc.SnmpTrapPortSender, doc.SnmpReadComunity, doc.SnmpWriteComunity);

            doc.AuthPassword = (string)previousAuthPassword;
            doc.PrivPassword = (string)previousPrivPassword;
            doc.SnmpTrapPortReceiver = previousSnmpTrapPortReceiver;
            doc.SnmpTrapPortSender = previousSnmpTrapPortSender;
            doc.SnmpReadComunity = (string)previousSnmpReadComunity;
            doc.SnmpWriteComunity = (string)previousSnmpWriteComunity;
            return memento;
        }
    }
}
