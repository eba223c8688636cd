/*
 * Holds a named, described language as a list of key/value translation items, serialized as a data
 * contract whose elements are named Name, Description and Item. The two lookups scan that list
 * linearly in opposite directions, key to value and value to key, and return null when nothing
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Kernel.Messages;
using Kernel.Tag;

namespace LanguageEditor
{
    [DataContract(Name = "LanguageItem", Namespace="LanguageEditor")]
    public class Language : IReferencedObject
    {
        [DataMember(Name = "Name")] 
        private string _languageName;
        [DataMember(Name = "Description")] 
        private string _languageDescription;
        [DataMember(Name = "Item")] 
        private List<LanguageItem> _languageItems;

        public Language(string name, string description)
        {
            _languageName = name;
            _languageDescription = description;
            // Starts empty, so both lookups can scan it straight after construction.
            _languageItems = new List<LanguageItem>();
            
        }

        public string Name   
        {
            get { return _languageName;}
            set { _languageName = value;}
        }
        public string Description
        {
            get { return _languageDescription;}
            set { _languageDescription = value;}
        }

        /// <summary>
        /// Hands out the live list, so items that callers add or remove change what the lookups
        /// find.
        /// </summary>
        public List<LanguageItem> Items
        {
            get { return _languageItems;}
        }

        public EditorReference GetEditorReference()
        {
            // The reference is built from the current Name alone, so renaming the language changes
            // the reference produced.
            return new LanguageEditorReference(Name);
        }


        public string FindTranslation(string text)
        {
            // The first match wins: if two items share a key, the later one is never returned. An
            // empty list gives null.
            LanguageItem item = _languageItems.FirstOrDefault(item => item.Key == text);

            if (item == null)
                return null;

            return item.Value;
        }

        public string FindKey(string text)
        {
            // This is the reverse lookup on the translated text. When several keys map to the same
            // value, only the earliest key in list order comes back.
            LanguageItem item = _languageItems.FirstOrDefault(item => item.Value == text);

            if (item == null)
                return null;

            return item.Key;
        }
    }
}
