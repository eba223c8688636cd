/*
 * Serializable reference to a function-library entry, made of a signature, a file, a line and an
 * is-last flag. The one-argument constructor sets defaults (empty file, line -1, flag false), and
 * the full constructor chains to it before overwriting them. Equals requires all four fields to
 * match, while GetHashCode mixes only signature and line.
 */
using Kernel.Messages;
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "FunctionLibraryEditorReference", Namespace = "Kernel.Messages")]
    public class FunctionLibraryEditorReference : EditorReference
    {
        [DataMember(Name = "Signature")]
        public string m_sSignature;
        [DataMember(Name = "RealFile")]
        public string m_sRealFile;
        [DataMember(Name = "Line")]
        public int m_iLine;
        [DataMember(Name = "IsLast")]
        public bool m_bIsLast;

        /// <summary>
        /// The file starts empty and the line at -1, so a reference built from a signature alone
        /// still has a file for Equals to compare.
        /// </summary>
        public FunctionLibraryEditorReference(string signature)
        {
            m_sSignature = "";
            m_sRealFile = "";
            m_iLine = -1;
            m_sSignature = signature;
        }

        public FunctionLibraryEditorReference(string signature, string realFile, int line, bool isLast=false) : this(signature)
        {
            m_iLine = line;
            m_sRealFile = realFile;
            m_bIsLast = isLast;
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is FunctionLibraryEditorReference))
                return false;

            // string.CompareTo compares by the current culture, which matches the CurrentCulture
            // comparer used in GetHashCode.
            if (m_sSignature.CompareTo(((FunctionLibraryEditorReference)obj).m_sSignature) == 0)
            {
                if (m_sRealFile.CompareTo(((FunctionLibraryEditorReference)obj).m_sRealFile) == 0)
                {
                    if (m_iLine.CompareTo(((FunctionLibraryEditorReference)obj).m_iLine) == 0)
                    {
                        if (m_bIsLast.CompareTo(((FunctionLibraryEditorReference)obj).m_bIsLast) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (m_sSignature == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sSignature)) ^ m_iLine;
        }
    }
}
