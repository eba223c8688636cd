/*
 * Refers to a language under the data contract name given here. Its display text is just the
 * language string passed to the constructor, and that string is the only serialized value.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "AlarmEditorReference", IsReference = false,Namespace = "Kernel.Messages")]
    public class LanguageEditorReference : EditorReference
    {
        [DataMember(Name = "Language")]
        String m_sLanguage = "";

        public LanguageEditorReference(String language)
        {
            m_sLanguage = language;
        }

        public override String GetReferenceInfo()
        {
            return this.m_sLanguage;
        }
    }
}
