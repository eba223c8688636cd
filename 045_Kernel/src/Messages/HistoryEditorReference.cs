/*
 * Refers to a history document by a Guid and also carries a document name, info text and line.
 * Only the Guid is a data member, so the name, info and line are not restored on deserialization.
 * Equals and GetHashCode both use the Guid alone.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "HistoryEditorReference", IsReference = false,Namespace = "Kernel.Messages")]
    public class HistoryEditorReference : EditorReference
    {
        /// <summary>
        /// This public field holds the same value that the Id property reads and writes.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "HistoryId")]
        public System.Guid m_sHistoryId;
        private String m_sHistoryDocName = "";
        private String m_sHistoryDocInfo = "";
        /// <summary>
        /// -1 marks that no line was set. Nothing here reads it except the Line property.
        /// </summary>
        private int m_iHistoryLine = -1;

        public HistoryEditorReference(String docName, String info)
        {
            m_sHistoryDocName = docName;
            m_sHistoryDocInfo = info;
        }

        public HistoryEditorReference(String docName)
        {
            m_sHistoryDocName = docName;
        }

        /// <summary>
        /// A reference built from an id alone keeps the empty name, so GetReferenceInfo returns "".
        /// </summary>
        public HistoryEditorReference(System.Guid id)
        {
            this.m_sHistoryId = id;
        }

        public HistoryEditorReference()
        {
        }

        public int Line
        {
            set { m_iHistoryLine = value; }
            get { return m_iHistoryLine; }
        }

        public System.Guid Id
        {
            get { return m_sHistoryId; }
            set { m_sHistoryId = value; }
        }

        public String Info
        {
            set { m_sHistoryDocInfo = value; }
            get { return m_sHistoryDocInfo; }
        }

        public override String GetReferenceInfo()
        {
            // The display text is the name only, and the id and info never appear in it.
            return this.m_sHistoryDocName;
        }

        public override int GetHashCode()
        {
            // The hash comes from the Guid alone, so two references that Equals treats as equal
            // also get the same hash.
            return m_sHistoryId.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            if (obj is HistoryEditorReference)
            {
                // Equality depends only on the id, so references built from a document name alone
                // all share the empty Guid and compare equal. Another type compares unequal.
                if (this.m_sHistoryId.CompareTo(((HistoryEditorReference)obj).m_sHistoryId) == 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }
}
