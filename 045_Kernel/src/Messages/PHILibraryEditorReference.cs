/*
 * Pairs a signature string with a code string and gives the pair value equality. Two references
 * are equal when they have the same exact type and both strings compare equal. The hash mixes both
 * strings, so equal pairs hash alike.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages;

[DataContract(Name = "PHILibraryEditorReference", Namespace = "Kernel.Messages")]
public class PHILibraryEditorReference : EditorReference
{
    [DataMember(Name = "Signature")]
    public string m_sSignature;

    [DataMember(Name = "Code")]
    public string m_sCode;

    private static PHILibraryEditorReference oreferenceCopy;

    public PHILibraryEditorReference(string signature, string code)
    {
        m_sSignature = signature;
        m_sCode = code;
    }

    public override bool Equals(object obj)
    {
        // string.CompareTo compares culture-sensitively. A null signature or code on this instance
        // throws here, while a null on obj only makes the result false.
        if (obj == null || GetType() != obj.GetType() || m_sSignature.CompareTo(((PHILibraryEditorReference)obj).m_sSignature) != 0 || m_sCode.CompareTo(((PHILibraryEditorReference)obj).m_sCode) != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The hash combines signature and code with the same culture-sensitive comparison used by Equals.
    /// </summary>
    public override int GetHashCode()
    {
        int signatureHash = m_sSignature == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sSignature);
        int codeHash = m_sCode == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sCode);
        // Example: hashes 5 and 7 give 5*31+7 = 162, and unchecked lets large products wrap
        // instead of throwing.
        return unchecked(signatureHash * 31 + codeHash);
    }
}
