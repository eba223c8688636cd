using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Kernel.Messages
{
    #region
    /// <summary>
    /// A class to enclose all information needed to navigate to an Editor for a tag.
    /// </summary>
    [DataContract(Name = "TunnelingEditorReference", Namespace = "Kernel.Messages")]
    public class TunnelingEditorReference : EditorReference
    {
        /// <summary>
        /// m_Paramerter has no DataMember attribute, so it is not serialized, although it is the
        /// text GetReferenceInfo returns.
        /// </summary>
        string m_Paramerter;
        /// <summary>
        /// Target column in the file to display
        /// </summary>
        [DataMember(Name="Column")]
        private int m_iColumn;
        /// <summary>
        /// Length of the selection: from m_iColumn to字符串末尾. In UTF8.
        /// </summary>
        [DataMember(Name="Length")]
        private int m_iLength;
        /// <summary>
        /// The line to navigate to.
        /// -1:undefine
        /// </summary>
        [DataMember(Name="Line")]
        private int m_iLine;
        /// <summary>
        /// The shown code does not act on this flag; it is only stored and returned through Flag.
        /// </summary>
        [DataMember(Name="Flag")]
        private bool m_Flag;

        public TunnelingEditorReference()
        {
            m_Paramerter = "";
            // -1 marks column, length and line as undefined.
            m_iColumn = m_iLength = m_iLine = -1;
        }
        public TunnelingEditorReference(string info)
        {
            m_Paramerter = "";
            // Only the parameter text is set; every position stays -1.
            m_iColumn = m_iLength = m_iLine = -1;
            m_Paramerter = info;
        }
        public TunnelingEditorReference(string info, int column, int length, bool flag)
        {
            m_Paramerter = "";
            // Column, length and flag are set; the line stays -1.
            m_iColumn = m_iLength = m_iLine = -1;
            m_Paramerter = info;
            m_iColumn = column;
            m_iLength = length;
            m_Flag = flag;
        }
        public TunnelingEditorReference(string info, int line)
        {
            m_Paramerter = "";
            // Only the line is set; column and length stay -1 and Flag is false.
            m_iColumn = m_iLength = m_iLine = -1;
            m_Paramerter = info;
            m_iLine = line;
        }
        /// <summary>
        /// 实现Tag在脚本图元中的跳转的编辑状态
        /// </summary>
        /// <param name="info"></param>
        /// <param name="column"></param>
        /// <param name="length"></param>
        /// <param name="line"></param>
        /// <param name="flag"></param>
        public TunnelingEditorReference(string info, int column, int length, int line, bool flag)
        {
            m_Paramerter = "";
            // All fields are reset to -1 and then every value is taken from the arguments.
            m_iColumn = m_iLength = m_iLine = -1;
            m_Paramerter = info;
            m_iColumn = column;
            m_iLength = length;
            m_iLine = line;
            m_Flag = flag;
        }
        public bool Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }
        public int Column
        {
            get { return m_iColumn; }
        }
        public int Length
        {
            get { return m_iLength; }
        }
        public int Line
        {
            get { return m_iLine; }
            set { m_iLine = value; }
        }

        /// <summary>
        /// The recent-locations text is the raw parameter and is empty for the parameterless
        /// constructor.
        /// </summary>
        public override string GetReferenceInfo()
        {
            return m_Paramerter;
        }
    }
    #endregion
}
