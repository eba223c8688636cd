/*
 * Holds an info text, a column and length span defaulting to -1, a tag name and a flag defaulting
 * to true, and GetReferenceInfo returns the info text. The class carries no DataContract
 * attribute, though its fields are marked as data members. Its static oreferenceCopy field is
 * internal rather than private.
 */
using System.Runtime.Serialization;

namespace Kernel.Messages;

public class OPCUAEditorReference : EditorReference
{
    /// <summary>
    /// Has no DataMember attribute, so it is not among the fields marked for serialization.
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

    internal static OPCUAEditorReference oreferenceCopy;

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

    public OPCUAEditorReference()
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
    }

    public OPCUAEditorReference(string info)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
    }

    public OPCUAEditorReference(string info, string tagName)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_sTagName = tagName;
    }

    public OPCUAEditorReference(string info, int column, int length)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_iColumn = column;
        m_iLength = length;
    }

    public OPCUAEditorReference(string info, int column, int length, string tagName, bool flag)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_bFlag = true;
        m_sInfo = info;
        m_iColumn = column;
        // Length is derived from tagName and the length argument is not used: "Pump" gives 5. A
        // null tagName throws NullReferenceException here.
        m_iLength = tagName.Length + 1;
        m_sTagName = tagName;
        m_bFlag = flag;
    }

    public override string GetReferenceInfo()
    {
        return m_sInfo;
    }
}
