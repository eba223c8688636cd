/*
 * Serializable editor reference that holds an info string, returned by GetReferenceInfo, plus an
 * optional column, length, tag name and flag. The constructors chain so that each one adds fields
 * on top of the defaults set by the info constructor.
 */
namespace Kernel.Messages
{

	[global::System.Runtime.Serialization.DataContract(Name = "PIEditorReference", Namespace = "Kernel.Messages")]
	public class PIEditorReference : EditorReference
	{
		/// <summary>
		/// This field has no DataMember attribute, so unlike the other fields it is left out of the
		/// data contract.
		/// </summary>
		private string _info;

		[global::System.Runtime.Serialization.DataMember(Name = "Column")]
		private int _column;

		[global::System.Runtime.Serialization.DataMember(Name = "Length")]
		private int _length;

		[global::System.Runtime.Serialization.DataMember(Name = "TagName")]
		private string _tagName;

		[global::System.Runtime.Serialization.DataMember(Name = "Flag")]
		private bool _flag;

		public PIEditorReference()
		{
			_info = "";
			// A column and length of -1 mean that no position was given, and the flag starts as
			// true.
			_column = -1;
			_length = -1;
			_flag = true;
		}

		public PIEditorReference(string info)
		{
			_info = "";
			_column = -1;
			_length = -1;
			_flag = true;
			// This replaces the empty default, so a null argument leaves _info null.
			_info = info;
		}

		public PIEditorReference(string info, string tagName)
			: this(info)
		{
			_tagName = tagName;
		}

		public PIEditorReference(string info, int column, int length)
			: this(info)
		{
			_column = column;
			_length = length;
		}

		public PIEditorReference(string info, int column, int length, string tagName)
			: this(info, column, length)
		{
			_tagName = tagName;
		}

		public PIEditorReference(string info, int column, int length, string tagName, bool flag)
			: this(info, column, length, tagName)
		{
			_flag = flag;
		}

		public bool Flag
		{
			get
			{
				return _flag;
			}
			set
			{
				_flag = value;
			}
		}

		public int Column
		{
			get
			{
				return _column;
			}
		}

		public int Length
		{
			get
			{
				return _length;
			}
		}

		public string TagName
		{
			get
			{
				return _tagName;
			}
		}

		public override string GetReferenceInfo()
		{
			return _info;
		}
	}

}
