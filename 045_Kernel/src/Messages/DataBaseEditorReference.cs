/*
 * Points into a database editor document, with an optional column, length and tag name;
 * GetReferenceInfo returns the document name.
 */
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "DatabaseEditorReference", Namespace = "Kernel.Messages")]
    public class DataBaseEditorReference : EditorReference
    {
        /// <summary>
        /// Column, Length and TagName are data members but this field is not, so the document name
        /// is not carried through serialization.
        /// </summary>
        string m_sDocumentName = "";
        /// <summary>
        /// -1 marks a column or length that the constructor was not given, as with the name-only
        /// and tag-name constructors.
        /// </summary>
        [DataMember(Name = "Column")]
        int m_Column = -1;
        [DataMember(Name = "Length")]
        int m_Length = -1;
        [DataMember(Name = "TagName")]
        string m_TagName=null;

        public DataBaseEditorReference():base()
        {
        }

        public DataBaseEditorReference(string info) : base() { m_sDocumentName = info; }
        public DataBaseEditorReference(string info, int column, int length): base() { m_sDocumentName = info; m_Column = column; m_Length = length; }

        public DataBaseEditorReference(string info, string tagName):base() { m_sDocumentName = info; m_TagName = tagName; }

        public DataBaseEditorReference(string info, int column, int length, string tagName) : base() { m_sDocumentName = info; m_Column = column; m_Length = length;m_TagName = tagName; }
        public int Column
        {
            get { return m_Column; }
        }

        public int Length
        {
            get { return m_Length; }
        }

        public string TagName
        {
            get { return m_TagName; }
        }

        public override string GetReferenceInfo()
        {
            return m_sDocumentName;
        }
    }
}
