using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Kernel.Messages
{
    #region
    /// <summary>
    /// A class to enclose all information needed to navigate to an Editor for a tag.
    /// </summary>
    [DataContract(Name = "TagsGroupEditorReference", Namespace = "Kernel.Messages")]
    public class TagsGroupEditorReference: EditorReference
    {
        /// <summary>
        /// These fields carry no DataMember attribute, so they are not part of the DataContract.
        /// </summary>
        string m_groupName;
        string m_tagName;
        int m_iLine;


        public TagsGroupEditorReference(string docName)
        {
            // The empty-string defaults are replaced at once by docName, so a null docName leaves
            // m_groupName null.
            m_groupName = "";
            m_tagName = "";
            m_groupName = docName;
        }
        public TagsGroupEditorReference(string docName, string tagName)
        {
            // A null tagName also ends up stored, despite the empty default.
            m_groupName = "";
            m_tagName = "";
            m_groupName = docName;
            m_tagName = tagName;
        }
        /// <summary>
        /// The line to navigate to
        /// </summary>
        public int Line
        {
            get { return m_iLine; }
            set{ m_iLine=value;}
        }
        /// <summary>
        /// The tag name to navigate to
        /// </summary>
        public string TagName
        {
            get { return m_tagName; }
            set { m_tagName = value; }


        }
        /// <summary>
        /// The tag name is preferred when set; otherwise the group name is shown.
        /// </summary>
        public override string GetReferenceInfo()
        {
            if (!string.IsNullOrEmpty(m_tagName))
            {
                return m_tagName;
            }
            else
            {
                return m_groupName;
            }
        }
        /// <summary>
        /// Overloads the comparison functionality by comparing data contents
        /// of two references
        /// </summary>
        /// <param name="obj">The instance to compare with this one</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            TagsGroupEditorReference g = obj as TagsGroupEditorReference;
            if (g != null)
            {
                // Line, tag name and group name must all match. A null name matches only another
                // null; the comparison is culture-sensitive, not ordinal.
                if (m_iLine == g.Line)
                {
                    if (string.Compare(m_tagName, g.m_tagName) == 0)
                    {
                        if (string.Compare(m_groupName, g.m_groupName) == 0)
                        {
                            return true;
                        }
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// The hash combines line, tag name and group name, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = m_iLine;
                hash = hash * 31 + (m_tagName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_tagName));
                hash = hash * 31 + (m_groupName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_groupName));
                return hash;
            }
        }

    }
    #endregion
}
