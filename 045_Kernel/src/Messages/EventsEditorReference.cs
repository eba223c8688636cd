/*
 * Serializable reference that identifies an event by Guid and carries its type, an optional action
 * type, a text position (line, column, length) and an item index. Every constructor chains to the
 * parameterless one, so each position field and the item index start at -1, meaning "not set".
 * Equality and hashing rely on the event id alone. GetReferenceInfo builds a display label whose
 * shape depends on whether a line was given and whether an action type is set.
 */
using Kernel.Messages;
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "EventsEditorReference", Namespace = "Kernel.Messages")]
    public class EventsEditorReference : EditorReference
    {
        [DataMember(Name = "EventId")]
        public Guid m_oEventId;
        [DataMember(Name = "Type")]
        public string m_sType;
        [DataMember(Name = "ActionType")]
        public string m_sActionType;

        [DataMember(Name = "Line")]
        private int m_iLine;
        [DataMember(Name = "Column")]
        private int m_iColumn;
        [DataMember(Name = "Length")]
        private int m_iLength;
        [DataMember(Name = "ItemIndex")]
        private int m_iItemIndex;

        [DataMember(Name = "LogicalUnitId")]
        private string m_sLogicalUnitId;

        /// <summary>
        /// -1 is the "not set" marker that GetReferenceInfo tests on m_iLine. Only the
        /// five-argument constructor replaces it for line, column and length, and only the
        /// ItemIndex setter replaces it for the item index.
        /// </summary>
        public EventsEditorReference()
        {
            m_iLine = -1;
            m_iColumn = -1;
            m_iLength = -1;
            m_iItemIndex = -1;
        }

        public EventsEditorReference(string type) : this()
        {
            m_sType = type;
        }

        public EventsEditorReference(Guid oEventId, string type) : this()
        {
            m_oEventId = oEventId;
            m_sType = type;
        }

        public EventsEditorReference(string type, string logicalUnitId) : this()
        {
            m_sType = type;
            m_sLogicalUnitId = logicalUnitId;
        }

        public EventsEditorReference(Guid oEventId, string type, int line, int column, int length) : this()
        {
            m_oEventId = oEventId;
            m_sType = type;
            m_iLine = line;
            m_iColumn = column;
            m_iLength = length;
        }

        public Guid Id
        {
            set { m_oEventId = value; }
            get { return m_oEventId; }
        }

        public string Type
        {
            get { return m_sType; }
        }

        public string ActionType
        {
            set { m_sActionType = value; }
            get { return m_sActionType; }
        }

        public int Line
        {
            get { return m_iLine; }
        }

        public int Column
        {
            get { return m_iColumn; }
        }

        public int Length
        {
            get { return m_iLength; }
        }

        public int ItemIndex
        {
            set { m_iItemIndex = value; }
            get { return m_iItemIndex; }
        }

        public string LogicalUnitId
        {
            get { return m_sLogicalUnitId; }
        }

        /// <summary>
        /// Only the event id is compared, so references with different type, action, line or item
        /// index are equal when their Guids match. GetHashCode hashes the same id to keep equal
        /// objects in the same hash bucket.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!(obj is EventsEditorReference))
                return false;

            if (this.m_oEventId.CompareTo(((EventsEditorReference)obj).m_oEventId) == 0)
                return true;
            else
                return false;
        }

        public override string GetReferenceInfo()
        {
            if (m_iLine > -1)
            {
                if (!String.IsNullOrEmpty(m_sActionType))
                {
                    return String.Format("Item {0} - Action: {1} - {2}", m_iItemIndex, m_sActionType, m_sType);
                }
                else
                {
                    return String.Format("Item {0} - {1}", m_iItemIndex, m_sType);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(m_sActionType))
                {
                    return String.Format("{0} - {1}", m_sActionType, m_sType);
                }
                else
                {
                    return m_sType;
                }
            }
        }

        public override int GetHashCode()
        {
            return m_oEventId.GetHashCode();
        }
    }
}
