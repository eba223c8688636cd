// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
	/// <summary>
	/// The editing area: document, caret, selection and text input.
	/// </summary>
	public class TextArea : Control
	{
		private TextDocument document;

		public TextArea()
		{
			Caret = new Caret(this);
			Selection = new Selection(this);
			TextView = new TextView();
			Focusable = true;
		}

		/// <summary>Raised before typed text is inserted; a handler may set Handled to stop it.</summary>
		public event TextCompositionEventHandler TextEntering;

		/// <summary>Raised after typed text is inserted.</summary>
		public event TextCompositionEventHandler TextEntered;

		public Caret Caret { get; private set; }

		public Selection Selection { get; private set; }

		public TextView TextView { get; private set; }

		internal bool IsReadOnly { get; set; }

		public TextDocument Document
		{
			get { return document; }
			set
			{
				if (document == value)
					return;
				if (document != null)
					document.Changed -= OnDocumentChanged;
				document = value;
				if (document != null)
					document.Changed += OnDocumentChanged;
				Selection.Set(0, 0);
				Caret.Offset = 0;
			}
		}

		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			base.OnTextInput(e);
			if (e.Handled || IsReadOnly || document == null || string.IsNullOrEmpty(e.Text))
				return;
			if (TextEntering != null)
				TextEntering(this, e);
			if (e.Handled)
				return;
			if (!Selection.IsEmpty)
				document.Replace(Selection.StartOffset, Selection.Length, e.Text);
			else
				document.Insert(Caret.Offset, e.Text);
			Selection.Set(Caret.Offset, Caret.Offset);
			e.Handled = true;
			if (TextEntered != null)
				TextEntered(this, e);
		}

		private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
		{
			Caret.OnDocumentChanged(e);
			Selection.Set(0, 0);
		}
	}

	/// <summary>
	/// The caret of a <see cref="TextArea"/>: an offset in the document, also read as line and column.
	/// </summary>
	public sealed class Caret
	{
		private readonly TextArea textArea;
		private int offset;

		internal Caret(TextArea textArea)
		{
			this.textArea = textArea;
		}

		/// <summary>Raised when the caret moves.</summary>
		public event EventHandler PositionChanged;

		public int Offset
		{
			get { return offset; }
			set
			{
				TextDocument document = textArea.Document;
				int length = document != null ? document.TextLength : 0;
				int newOffset = Math.Max(0, Math.Min(value, length));
				if (newOffset == offset)
					return;
				offset = newOffset;
				if (PositionChanged != null)
					PositionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>1-based line of the caret.</summary>
		public int Line
		{
			get { return textArea.Document != null ? textArea.Document.GetLineByOffset(offset).LineNumber : 1; }
		}

		/// <summary>1-based column of the caret.</summary>
		public int Column
		{
			get { return textArea.Document != null ? offset - textArea.Document.GetLineByOffset(offset).Offset + 1 : 1; }
		}

		public TextViewPosition Position
		{
			get { return new TextViewPosition(Line, Column); }
			set
			{
				if (textArea.Document != null)
					Offset = textArea.Document.GetOffset(value.Line, value.Column);
			}
		}

		/// <summary>Scrolling is not drawn by this stand-in.</summary>
		public void BringCaretToView()
		{
		}

		internal void OnDocumentChanged(DocumentChangeEventArgs e)
		{
			// Text inserted at or before the caret pushes it forward; a caret inside removed text
			// moves to the end of what replaced it.
			int newOffset = offset;
			if (offset >= e.Offset + e.RemovalLength)
				newOffset = offset + e.InsertionLength - e.RemovalLength;
			else if (offset > e.Offset)
				newOffset = e.Offset + e.InsertionLength;
			Offset = newOffset;
		}
	}

	/// <summary>
	/// The selected range of a <see cref="TextArea"/>.
	/// </summary>
	public sealed class Selection
	{
		private readonly TextArea textArea;

		internal Selection(TextArea textArea)
		{
			this.textArea = textArea;
		}

		public int StartOffset { get; private set; }
		public int EndOffset { get; private set; }
		public int Length { get { return EndOffset - StartOffset; } }
		public bool IsEmpty { get { return Length == 0; } }

		public string GetText()
		{
			return IsEmpty || textArea.Document == null ? string.Empty : textArea.Document.GetText(StartOffset, Length);
		}

		internal void Set(int start, int end)
		{
			StartOffset = Math.Min(start, end);
			EndOffset = Math.Max(start, end);
		}
	}
}
