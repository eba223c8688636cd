/*
 * Carries a document name for an alarm notification and returns it as reference info; it has no
 * data members, so the name is not serialized.
 */
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "AlarmNotificationReference", Namespace = "Kernel.Messages")]
    public class AlarmNotificationReference : EditorReference
    {
        private string m_sDocumentName = "";

        public AlarmNotificationReference(string docName) : base() { m_sDocumentName = docName; }
        public override string GetReferenceInfo()
        {
            return m_sDocumentName;
        }
    }
}
