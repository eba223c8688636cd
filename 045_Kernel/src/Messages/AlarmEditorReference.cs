/*
 * Identifies an alarm for the editor by its Guid, optionally with a document name used as display
 * text. Equality and hashing use only the Guid, so two references to the same alarm match whatever
 * their names.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "AlarmEditorReference", Namespace = "Kernel.Messages")]
    public class AlarmEditorReference : EditorReference
    {
        [DataMember(Name = "AlarmId")]
        public Guid m_sAlarmId;
        /// <summary>
        /// Not a data member, so only the alarm id is serialized. References built from a name
        /// alone keep Guid.Empty and therefore equal each other.
        /// </summary>
        string m_sDocumentName = "";

        public AlarmEditorReference(Guid id) : base() { m_sAlarmId = id; }
        public AlarmEditorReference(string docName) : base() { m_sDocumentName = docName; }
        public AlarmEditorReference(string docName, Guid id) : base() { m_sDocumentName = docName; m_sAlarmId = id; }
        public override bool Equals(object obj)
        {
            if (obj is AlarmEditorReference && m_sAlarmId.CompareTo(((AlarmEditorReference)obj).m_sAlarmId) == 0) return true;
            return false;
        }
        public override int GetHashCode()
        {
            return m_sAlarmId.GetHashCode();
        }
        public override string GetReferenceInfo()
        {
            return m_sDocumentName;
        }
    }
}
