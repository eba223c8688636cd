/*
 * Names a location in a driver editor: an optional driver name, an info or document text, a tag,
 * and a column and length where -1 means not given. GetReferenceInfo builds display text from the
 * name and the info.
 */
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "DriverEditorReference", Namespace = "Kernel.Messages")]
    public class DriverEditorReference : EditorReference
    {
        /// <summary>
        /// m_Name and m_sDocumentName are not data members; only the tag, column and length are
        /// serialized.
        /// </summary>
        string m_Name = null;
        string m_sDocumentName;
        [DataMember(Name = "Tag")]
        string m_TagName = "";
        [DataMember(Name = "Column")]
        int m_Column = -1;
        [DataMember(Name = "Length")]
        int m_Length = -1;

        public DriverEditorReference(string info) : base() { m_sDocumentName = info; }
        public DriverEditorReference(string Name, string info) : base() { m_Name = Name; m_sDocumentName = info; }
        public DriverEditorReference(string Name, string info, string tag) : base() { m_Name = Name; m_sDocumentName = info; m_TagName = tag; }
        public DriverEditorReference(string info, int column, int length) : base() { m_sDocumentName = info; m_Column = column; m_Length = length; }
        public string Info
        {
            get { return m_sDocumentName; }
            set { m_sDocumentName = value; }
        }
        public string Tag
        {
            get { return m_TagName; }
            set { m_TagName = value; }
        }
        public int Column
        {
            get { return m_Column; }
        }

        public int Length
        {
            get { return m_Length; }
        }

        public override string GetReferenceInfo()
        {
            // The "Tags List" entry is returned bare, without any driver-name prefix.
            if (Info == "Tags List") return m_sDocumentName;
            // Example: name "Drv1" with info "Station" gives "Drv1 - Station"; a null or empty
            // name gives just the info.
            if(!string.IsNullOrEmpty(m_Name))
                return m_Name + " - " + m_sDocumentName;
            return m_sDocumentName;
        }
    }
}
