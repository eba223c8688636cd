/*
 * Editor reference to a recipe document, identified by its name, line and info text.
 * GetReferenceInfo builds display text from these, and Equals and GetHashCode compare all three.
 */
namespace Kernel.Messages
{
	[global::System.Runtime.Serialization.DataContract(Name = "RecipeEditorReference", Namespace = "Kernel.Messages")]
	public class RecipeEditorReference : EditorReference
	{
		private string _docName;
		private string _info;
		private int _line;

		public RecipeEditorReference(string docName)
		{
			_line = -1;
			_docName = docName;
		}

		public RecipeEditorReference(string docName, string info)
		{
			_line = -1;
			_docName = docName;
			_info = info;
		}

		public RecipeEditorReference(string docName, int line)
		{
			_line = -1;
			_docName = docName;
			_line = line;
		}

		public int Line
		{
			get
			{
				return _line;
			}
			set
			{
				_line = value;
			}
		}

		public string Info
		{
			get
			{
				return _info;
			}
			set
			{
				_info = value;
			}
		}

		/// <summary>
		/// Info is added only for three fixed values: a docName of "Main" with "TriggerLoad" gives
		/// "Main - TriggerLoad", while any other Info, including null, gives just "Main".
		/// </summary>
		public override string GetReferenceInfo()
		{
			if (Info == "TriggerLoad")
			{
				return _docName + " - " + Info;
			}
			if (Info == "TriggerSave")
			{
				return _docName + " - " + Info;
			}
			if (Info == "SmartItem")
			{
				return _docName + " - " + Info;
			}
			return _docName;
		}

		public override bool Equals(object obj)
		{
			RecipeEditorReference other = obj as RecipeEditorReference;
			if (other == null)
			{
				return false;
			}
			// CompareTo is culture-sensitive and is called on this instance's name, so _docName
			// must not be null here.
			if (_docName.CompareTo(other._docName) != 0)
			{
				return false;
			}
			if (_line != other._line)
			{
				return false;
			}
			if (_info == other._info)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// The name is hashed with the current culture to match the culture-based comparison in
			// Equals, and the three parts are combined by XOR.
			return (_docName == null ? 0 : global::System.StringComparer.CurrentCulture.GetHashCode(_docName)) ^ _line ^ (_info == null ? 0 : _info.GetHashCode());
		}
	}
}
