/*
 * Describes a script graphic object as a navigation target: the object, an optional line and tag
 * name go to GraphicEditorReference, while this class adds a function name and a column/length
 * selection. Column and length are data contract members named Column and Length. They are
 * read-only after construction.
 */
using System.Linq;
using System.Runtime.Serialization;


namespace Kernel.Messages
{
    [DataContract(Name = "ScriptGraphicEditorReference", Namespace = "Kernel.Messages")]
    public class ScriptGraphicEditorReference : GraphicEditorReference
    {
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
        /// This overload calls the base constructor without a line. Column and length both start at
        /// -1.
        /// </summary>
        public ScriptGraphicEditorReference(string sGraphicObject, string sFunction, 
            string tagName=null)
            : base(sGraphicObject, tagName)
        {
            m_iColumn = m_iLength = -1;
            m_sFunctionName = sFunction;
        }

        /// <summary>
        /// Same as the two-argument overload, except the line is also passed to the base
        /// constructor.
        /// </summary>
        public ScriptGraphicEditorReference(string sGraphicObject, int iLine, string sFunction, string tagName=null)
            :
            base(sGraphicObject, iLine, tagName)
        {
            m_iColumn = m_iLength = -1;
            m_sFunctionName = sFunction;
        }
        /// <summary>
        /// 编辑器跳转到脚本图元编辑状态(文本)
        /// </summary>
        /// <param name="graphicObjectName"></param>
        /// <param name="line"></param>
        /// <param name="function"></param>
        /// <param name="column"></param>
        /// <param name="length"></param>
        public ScriptGraphicEditorReference(string graphicObjectName,int line, string function,int column, int length, string tagName=null)
            :base(graphicObjectName,line,tagName)
        {
            m_iColumn = m_iLength = -1;
            m_iColumn = column;
            m_iLength = length;
            m_sFunctionName = function;
        }
        /// <summary>
        /// Returns -1 unless the column-and-length constructor was used.
        /// </summary>
        public int Column
        {
            get { return m_iColumn; }
        }
        public int Length
        {
            get { return m_iLength; }
        }
    }
}
