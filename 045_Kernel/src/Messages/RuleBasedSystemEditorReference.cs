using System.Runtime.Serialization;

namespace Kernel.Messages
{
	/// <summary>
	/// This class is used to navigate between a reference text editor and a graphical editor.
	/// </summary>
	[DataContract(Name = "RuleBasedSystemEditorReference", Namespace = "Kernel.Messages")]
	public class RuleBasedSystemEditorReference : EditorReference
	{
		/// <summary>
		/// Info has no DataMember attribute, so it is not serialized with the line, column, length
		/// and flag values.
		/// </summary>
		string info = "";

		[DataMember(Name = "Column")]
		private int column = -1;
		[DataMember(Name = "Length")]
		private int length = -1;
		[DataMember(Name = "Line")]
		private int line = -1;
		[DataMember(Name = "Flag")]
		private bool flag = false;

		/// <summary>
		/// Holds no instance in the code shown. Nothing in this class assigns it.
		/// </summary>
		static RuleBasedSystemEditorReference empty;

		/// <summary>
		/// This constructor creates an empty <see cref="RuleBasedSystemEditorReference"/> instance.
		/// </summary>
		public RuleBasedSystemEditorReference()
		{
			info = "";
			column = -1;
			length = -1;
			line = -1;
		}

		/// <summary>
		/// Creates a <see cref="RuleBasedSystemEditorReference"/> instance with a specified descriptive information.
		/// </summary>
		/// <param name="info">The descriptive information of the reference.</param>
		public RuleBasedSystemEditorReference(string info)
		{
			// Only info is assigned here. Column, length and line keep their -1 initializers, and
			// flag stays false.
			this.info = info;
		}

		/// <summary>
		/// Creates a fully initialized <see cref="RuleBasedSystemEditorReference"/> instance with descriptive information.
		/// </summary>
		/// <param name="info">The descriptive information of the reference.</param>
		/// <param name="line">The editor reference line number.</param>
		/// <param name="column">The editor reference column number.</param>
		/// <param name="length">The editor reference length.</param>
		/// <param name="flag">Indicates if the reference identifies an interrupt evaluation directive request</param>
		public RuleBasedSystemEditorReference(string info, int line, int column, int length, bool flag)
		{
			this.info = info;
			this.column = column;
			this.length = length;
			this.line = line;
			// The flag marks a reference to an interrupt evaluation directive request. It is
			// serialized with the position values.
			this.flag = flag;
		}

		/// <summary>
		/// Gets or sets a flag indicating if the reference identifies an interrupt evaluation directive request.
		/// </summary>
		public bool Flag
		{
			get { return flag; }
			set { flag = value; }
		}

		/// <summary>
		/// Gets the editor reference column number.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the editor reference length.
		/// </summary>
		public int Length
		{
			get { return length; }
		}

		/// <summary>
		/// Gets or sets the editor reference line number.
		/// </summary>
		public int Line
		{
			get { return line; }
			// Line is writable after construction, but Column and Length are not.
			set { line = value; }
		}

		/// <summary>
		/// This method returns descriptive information of the reference.
		/// </summary>
		/// <returns>A string containing descriptive information of the reference.</returns>
		public override string GetReferenceInfo()
		{
			// The text is returned unchanged. No localized formatting is applied, unlike in
			// ReportEditorReference.
			return info;
		}
	}
}
