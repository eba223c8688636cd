using System.Runtime.Serialization;
using Kernel.Messages;
using Kernel.Tag;

namespace LanguageEditor
{
	/// <summary>
	/// Language entry.
	/// </summary>
    [DataContract (Name="LanguageItem", Namespace="LanguageEditor")]
    public class LanguageItem : IReferencedObject
	{// Fields ---------------------------------------------------------------------

		/// <summary> Key of the entry. </summary>
        [DataMember (Name="Key")] private string key = string.Empty;

		/// <summary> Translated value of the entry. </summary>
        [DataMember (Name="Value")] private string value = string.Empty;

		/// <summary> Description of the entry. </summary>
        [DataMember (Name="Description")] private string description = string.Empty;


		/// <summary> Constructor. </summary>
        public LanguageItem(string key) : this (key, "", "")
		{
		}//CON
    
    
		/// <summary> Constructor. </summary>
        public LanguageItem(string key, string value) : this (key, value, "")
		{
		}//CON
    
    
		/// <summary> Constructor. </summary>
        public LanguageItem(string key, string value, string description)
		{
            // Arguments are stored as given, so a null passed in replaces the empty-string
            // defaults.
            this.key = key;
            this.description = description;
            this.value = value;
		}//CON
    
    
		/// <summary> Key of the entry. </summary>
		public string Key
		{
            get { return key; }
			set { key = value; }
		}//EDP
    
    
		/// <summary> Translated value of the entry. </summary>
		public string Value
		{
            get { return value; }
			set { this.value = value; }
		}//EDP


		/// <summary> Description of the entry. </summary>
		public string Description
		{
            get { return description; }
			set { description = value; }
		}//EDP
    
    
		/// <summary> Creates a reference on this object. </summary>
		public EditorReference GetEditorReference()
		{
			// The reference carries only the key, so entries are identified by key alone and
			// renaming the key breaks existing references.
			return new LanguageEditorReference(Key);
		}//EDM

	}//EOC
}//EON
