/*
 * Holds a reference record built from an info text and, optionally, a column and length span, a
 * tag name and a flag. Each constructor resets the same defaults before filling in its arguments.
 * Column, Length and TagName are fixed after construction, while Flag can still be changed.
 * GetReferenceInfo overrides the base EditorReference member and returns the info text.
 */
using System.Runtime.Serialization;

namespace Kernel.Messages;

[DataContract(Name = "OPCDAEditorReference", Namespace = "Kernel.Messages")]
public class OPCDAEditorReference : EditorReference
{
    /// <summary>
    /// Has no DataMember attribute, so the info text is not part of the serialized data contract.
    /// </summary>
    private string m_sInfo;

    [DataMember(Name = "Column")]
    private int m_iColumn;

    [DataMember(Name = "Length")]
    private int m_iLength;

    [DataMember(Name = "TagName")]
    private string m_sTagName;

    [DataMember(Name = "Flag")]
    private bool m_bFlag;

    public bool Flag
    {
        get
        {
            return m_bFlag;
        }
        set
        {
            m_bFlag = value;
        }
    }

    public int Column => m_iColumn;

    public int Length => m_iLength;

    public string TagName => m_sTagName;

    private static OPCDAEditorReference oreferenceCopy;

    public OPCDAEditorReference()
    {
        m_sInfo = "";
        // A value of -1 marks column and length as not set, and overloads that take no span keep
        // it.
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
    }

    public OPCDAEditorReference(string info)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
    }

    public OPCDAEditorReference(string info, string tagName)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_sTagName = tagName;
    }

    public OPCDAEditorReference(string info, int column, int length)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_iColumn = column;
        m_iLength = length;
    }

    public OPCDAEditorReference(string info, int column, int length, string tagName, bool flag)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_iColumn = column;
        // Length comes from the tag name, not from the length argument: "Tank1" gives 6. A null
        // tagName throws NullReferenceException here.
        m_iLength = tagName.Length + 1;
        m_sTagName = tagName;
        m_bFlag = flag;
    }

    public override string GetReferenceInfo()
    {
        return m_sInfo;
    }
}
