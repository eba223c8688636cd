using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Kernel.Messages
{
    #region
    /// <summary>
    /// A class to enclose all information needed to navigate to an Editor for a tag.
    /// </summary>
    [DataContract(Name = "TagEditorReference", Namespace = "Kernel.Messages")]
    public class TagEditorReference : EditorReference
    {
        /// <summary>
        /// These three public fields are the serialized state of the tag reference.
        /// </summary>
        [DataMember(Name = "TagManager")]
        public string m_sTagManager; // string
        [DataMember(Name = "Name")]
        public string m_sName; // string
        [DataMember(Name = "IsUDT")]
        public bool m_isUDT; // bool


        /// <summary>
        /// Parameterless constructor leaves all fields null or false.
        /// </summary>
        public TagEditorReference()
        {// Default constructor
        }
        public TagEditorReference(string sTagManager, string sName, bool isUDT)
        {
            m_sTagManager = sTagManager;
            m_sName = sName;
            m_isUDT = isUDT;
        }

        /// <summary>
        /// Overloads the comparison functionality by comparing data contents
        /// of two references
        /// </summary>
        /// <param name="obj">The instance to compare with this one</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only the tag manager and the name are compared; m_isUDT is ignored. A reference
            // built with the default constructor has a null m_sTagManager, which matches only
            // another null.
            TagEditorReference g = obj as TagEditorReference;
            if (g != null)
            {
                if (string.Compare(m_sTagManager, g.m_sTagManager) == 0)
                    if (string.Compare(m_sName, g.m_sName) == 0)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// The short text for the recent-locations list is the tag manager name, not the tag name.
        /// </summary>
        public override string GetReferenceInfo()
        {
            return m_sTagManager;
        }

        /// <summary>
        /// The hash combines the tag manager and the name, as Equals compares them.
        /// </summary>
        public override int GetHashCode()
        {
            return (m_sTagManager == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sTagManager)) ^ (m_sName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sName));
        }
    }
    #endregion
}
