/*
 * Holds a reference record keyed by a Guid id, with an info text, a column and length span, a line
 * number, a tag string and a flag. Constructors reset column and length to -1 and the tag to empty
 * before applying their arguments. The flag stays false unless the five-argument constructor sets
 * it. Equals and GetHashCode both rest on the id alone, so references with different text or
 * positions but the same id count as equal in sets and dictionaries.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages;

[DataContract(Name = "OPCHDAEditorReference", Namespace = "Kernel.Messages")]
public class OPCHDAEditorReference : EditorReference
{
    /// <summary>
    /// Public and without DataMember, so it can be written from outside and is not carried in the
    /// serialized contract.
    /// </summary>
    public string m_sInfo;

    [DataMember(Name = "OPCHDAId")]
    private Guid m_OPCHDAId;

    [DataMember(Name = "Column")]
    private int m_iColumn;

    [DataMember(Name = "Length")]
    private int m_iLength;

    [DataMember(Name = "Line")]
    private int m_iLine;

    [DataMember(Name = "Flag")]
    private bool m_bFlag;

    [DataMember(Name = "Tag")]
    private string m_sTag;

    public Guid OPCHDAId => m_OPCHDAId;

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

    public string Tag
    {
        get
        {
            return m_sTag;
        }
        set
        {
            m_sTag = value;
        }
    }

    public int Line
    {
        get
        {
            return m_iLine;
        }
        set
        {
            m_iLine = value;
        }
    }

    private static OPCHDAEditorReference oreferenceCopy;

    public OPCHDAEditorReference()
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_sTag = "";
    }

    public OPCHDAEditorReference(string info)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_sTag = "";
        m_sInfo = info;
    }

    public OPCHDAEditorReference(string info, Guid oOPCHDAId)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_sTag = "";
        m_sInfo = info;
        m_OPCHDAId = oOPCHDAId;
    }

    /// <summary>
    /// Unlike the other overloads, this one takes the id first and stores the length as given.
    /// </summary>
    public OPCHDAEditorReference(Guid oOPCHDAId, int column, int length, string info, bool flag)
    {
        m_sInfo = "";
        m_iColumn = -1;
        m_iLength = -1;
        m_sTag = "";
        m_OPCHDAId = oOPCHDAId;
        m_iColumn = column;
        m_iLength = length;
        m_sInfo = info;
        m_bFlag = flag;
    }

    public override string GetReferenceInfo()
    {
        return m_sInfo;
    }

    public override bool Equals(object obj)
    {
        // The exact-type test means a derived-class instance never equals a base instance, even
        // when the ids match.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        // Guid.CompareTo returns 0 only for identical ids.
        if (m_OPCHDAId.CompareTo(((OPCHDAEditorReference)obj).m_OPCHDAId) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The hash is derived from OPCHDAId, so entries that are equal by id get the same hash in
    /// dictionaries or sets.
    /// </summary>
    public override int GetHashCode()
    {
        return m_OPCHDAId.GetHashCode();
    }
}
