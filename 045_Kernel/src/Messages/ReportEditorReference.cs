using System.Runtime.Serialization;

namespace Kernel.Messages
{
	/// <summary>
	/// This class is used to navigate between a reference text editor and a graphical editor.
	/// </summary>
	[DataContract(Name = "ReportEditorReference", Namespace = "Kernel.Messages")]
	public class ReportEditorReference : EditorReference
	{
		/// <summary>
		/// Every numeric member uses -1 to mean "not set". GetReferenceInfo tests against -1, so an
		/// unset value must stay -1 and never become 0.
		/// </summary>
		[DataMember(Name = "Line")]
		private int line = -1;
		[DataMember(Name = "Column")]
		private int column = -1;
		/// <summary>
		/// Info has no DataMember attribute, so it is not serialized and is not carried across a
		/// DataContract round trip.
		/// </summary>
		private string info = "";

		[DataMember(Name = "Length")]
		private int length = -1;
		[DataMember(Name = "Name")]
		private string name = "";
		[DataMember(Name = "Position")]
		private int position = -1;
		[DataMember(Name = "RowGroup")]
		private int rowGroup = -1;
		[DataMember(Name = "Row")]
		private int row = -1;
		[DataMember(Name = "Cell")]
		private int cell = -1;
		[DataMember(Name = "Inline")]
		private int inline = -1;
		[DataMember(Name = "CellInline")]
		private int cellInline = -1;

		static ReportEditorReference empty;

		/// <summary>
		/// This constructor creates an empty <see cref="ReportEditorReference"/> instance.
		/// </summary>
		public ReportEditorReference()
		{
			// Each constructor assigns every field, so the defaults are visible in one place. Any
			// field not given as an argument stays at -1 or "".
			info = "";
			line = -1;
			column = -1;
			length = -1;
			name = "";
			position = -1;
			this.rowGroup = rowGroup;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates a <see cref="ReportEditorReference"/> instance with a specified <see cref="Line"/> number.
		/// </summary>
		/// <param name="line">The <see cref="Line"/> number.</param>
		public ReportEditorReference(int line)
		{
			info = "";
			this.line = line;
			column = -1;
			length = -1;
			name = "";
			position = -1;
			this.rowGroup = -1;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates a <see cref="ReportEditorReference"/> instance with a specified Row and Cell number.
		/// </summary>
		/// <param name="row">The Row number.</param>
		/// <param name="cell">The Cell number.</param>
		public ReportEditorReference(int row, int cell)
		{
			// Only the row and cell are set here. GetReferenceInfo still returns the table
			// description only when info is "Table", and this constructor leaves info as "".
			info = "";
			line = -1;
			column = -1;
			length = -1;
			name = "";
			position = -1;
			this.rowGroup = -1;
			this.row = row;
			this.cell = cell;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates an initialized <see cref="ReportEditorReference"/> instance with specified table information.
		/// </summary>
		/// <param name="line">The <see cref="Line"/> number.</param>
		/// <param name="column">The <see cref="Column"/> number.</param>
		/// <param name="length">The <see cref="Length"/> of the reference.</param>
		/// <param name="name">The <see cref="Name"/> of the reference.</param>
		/// <param name="position">The <see cref="Position"/> of the reference.</param>
		public ReportEditorReference(int line, int column, int length, string name, int position)
		{
			// Info stays empty here, so GetReferenceInfo returns "" unless Info is set elsewhere.
			info = "";
			this.line = line;
			this.column = column;
			this.length = length;
			this.name = name;
			this.position = position;
			this.rowGroup = -1;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates an initialized <see cref="ReportEditorReference"/> instance with specified table information and reference information.
		/// </summary>
		/// <param name="line">The <see cref="Line"/> number.</param>
		/// <param name="column">The <see cref="Column"/> number.</param>
		/// <param name="length">The <see cref="Length"/> of the reference.</param>
		/// <param name="name">The <see cref="Name"/> of the reference.</param>
		/// <param name="info">The <see cref="Info"/> for the reference.</param>
		public ReportEditorReference(int line, int column, int length, string name, string info)
		{
			// Position is left at -1 because this overload locates the reference by line, column
			// and length instead.
			this.line = line;
			this.column = column;
			this.length = length;
			this.name = name;
			this.info = info;
			this.position = -1;
			this.rowGroup = -1;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates an initialized <see cref="ReportEditorReference"/> instance with specified table information and reference information.
		/// </summary>
		/// <param name="line">The <see cref="Line"/> number.</param>
		/// <param name="column">The <see cref="Column"/> number.</param>
		/// <param name="length">The <see cref="Length"/> of the reference.</param>
		/// <param name="name">The <see cref="Name"/> of the reference.</param>
		/// <param name="position">The <see cref="Position"/> of the reference.</param>
		/// <param name="info">The <see cref="Info"/> for the reference.</param>
		public ReportEditorReference(int line, int column, int length, string name, int position, string info)
		{
			this.line = line;
			this.column = column;
			this.length = length;
			this.name = name;
			this.position = position;
			this.info = info;
			this.rowGroup = -1;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// Creates a <see cref="ReportEditorReference"/> instance with a specified document <see cref="Info"/>.
		/// </summary>
		/// <param name="info">The <see cref="EditorReference.Info"/> of the document.</param>
		public ReportEditorReference(string info)
		{
			// With only info set, GetReferenceInfo returns info unchanged, because line, row and
			// cell are all -1.
			this.name = "";
			this.info = info;
			line = -1;
			column = -1;
			length = -1;
			position = -1;
			this.rowGroup = -1;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		public ReportEditorReference(string info, int line, int column, int length, string name)
		{
			this.line = line;
			this.column = column;
			this.length = length;
			this.name = name;
			this.info = info;
			position = -1;
			this.rowGroup = rowGroup;
			this.row = -1;
			this.cell = -1;
			this.inline = -1;
			this.cellInline = -1;
		}

		/// <summary>
		/// This is the only constructor that sets the table fields (row group, row, cell, inline,
		/// cell inline) together with the text location. Position is always -1 here. Note that the
		/// argument order differs from the field order: rowGroup comes before length.
		/// </summary>
		public ReportEditorReference(int line, int column, int rowGroup, int length,int row, int cell, int inline,int cellInline , string name, string info)
		{
			this.line = line;
			this.column = column;
			this.rowGroup = rowGroup;
			this.length = length;
			this.row = row;
			this.cell = cell;
			this.inline = inline;
			this.cellInline = cellInline;
			this.name = name;
			this.info = info;
			position = -1;
		}
		/// <summary>
		/// Gets the line number of the editor reference.
		/// </summary>
		public int Line
		{
			get { return line; }
		}

		public int Inline
		{
			get { return inline; }
		}
		public int CellInline
		{
			get { return cellInline; }
		}
		/// <summary>
		/// Gets the column number of the editor reference.
		/// </summary>
		public int Column
		{
			get { return column; }
		}

		/// <summary>
		/// Gets the length number of the editor reference.
		/// </summary>
		public int Length
		{
			get { return length; }
		}

        public int RowGroup
        {
            get { return rowGroup; }
        }
        /// <summary>
        /// Gets the row number of the editor reference.
        /// </summary>
        public int Row
		{
			get { return row; }
		}
		/// <summary>
		/// Gets the cell number of the editor reference.
		/// </summary>
		public int Cell
		{
			get { return cell; }
		}
		/// <summary>
		/// Gets the name of the editor reference.
		/// </summary>
		public string Name
		{
			get { return name; }
			// Name and Position have setters, so they can change after construction. The other
			// values are fixed once the constructor has run.
			set { name = value; }
		}

		/// <summary>
		/// Gets the Position of the editor reference in the editor.
		/// </summary>
		public int Position
		{
			get { return position; }
			set { position = value; }
		}

		/// <summary>
		/// This method returns information of the reference.
		/// </summary>
		/// <returns>A string containing the information of the reference.</returns>
		public override string GetReferenceInfo()
        {
            // The checks run in order and the first match wins. The info values are compared
            // exactly and case-sensitively against "FDocument" and "Table". For example, line 12
            // with info "FDocument" is formatted with "12" as the argument of the localized format
            // string.
            if (line != -1 && info == "FDocument")
                return string.Format(ConfigSuite.Internationalization.StringTable.ReportEditorReference_Info, this.line.ToString());

            // Both row and cell must be set. For example, row 3 and cell 5 with info "Table"
            // produce the table format string with "3" and "5". If either is -1, the method falls
            // through to the raw info.
            if (row != -1 && cell != -1 && info == "Table")
                return string.Format(ConfigSuite.Internationalization.StringTable.TableReportEditorReference_Info, this.row.ToString(), this.cell.ToString());

            // Any other case returns the raw info text, which can be "" or null.
            return info;
		}
	}
}
