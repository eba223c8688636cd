/*
 * Describes an editor reference by an info string, with an optional column, length and tag name,
 * and returns the info through GetReferenceInfo. Column, Length and TagName are data contract
 * members, but the info string is not.
 */
namespace Kernel.Messages
{
    [System.Runtime.Serialization.DataContract(Name = "VXLEditorReference", Namespace = "Kernel.Messages")]
    public class VXLEditorReference
        : EditorReference
    {
        /// <summary>
        /// 작성된 정보
        /// </summary>
        private string m_strInfo = "";
        /// <summary>
        /// Column and Length stay at -1 in every constructor that takes no position, so -1 means no
        /// position was given.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Column")]
        private int m_Column = -1;
        [System.Runtime.Serialization.DataMember(Name = "Length")]
        private int m_Length = -1;
        [System.Runtime.Serialization.DataMember(Name = "TagName")]
        private string m_TagName = null;
        public VXLEditorReference()
        {
            m_strInfo = "";
            m_Column = -1;
            m_Length = -1;
        }
        public VXLEditorReference(string info)
        {
            m_strInfo = info;
        }

        /// <summary>
        /// Column and Length keep their -1 defaults here, so only the tag name locates the
        /// reference.
        /// </summary>
        public VXLEditorReference(string info, string tagName)
        {
            m_TagName = tagName;
            m_strInfo = info;
        }

        public VXLEditorReference(string info, int column, int length)
        {
            m_Column = column;
            m_Length = length;
            m_strInfo = info;
        }

        public VXLEditorReference(string info, int column, int length, string tagName)
        {
            m_Column = column;
            m_Length = length;
            m_TagName = tagName;
            m_strInfo = info;
        }


        public  int Column
        {
            get { return m_Column; }
        }

        public  int Length
        {
            get { return m_Length; }
        }

        public string TagName
        {
            get { return m_TagName; }
        }

        /// <summary>
        /// Returns the info string exactly as a constructor stored it.
        /// </summary>
        public override string GetReferenceInfo()
        {
            return m_strInfo;
        }
    }
}
