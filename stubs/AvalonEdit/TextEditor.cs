// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit.Editing")]
[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit.Rendering")]
[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit.Highlighting")]
[assembly: XmlnsPrefix("http://icsharpcode.net/sharpdevelop/avalonedit", "avalonedit")]

namespace ICSharpCode.AvalonEdit
{
	/// <summary>
	/// A position in the text view: 1-based line and column.
	/// </summary>
	public struct TextViewPosition
	{
		public TextViewPosition(int line, int column)
		{
			this = new TextViewPosition();
			Line = line;
			Column = column;
		}

		public int Line { get; set; }
		public int Column { get; set; }
	}

	/// <summary>
	/// The text editor control: a <see cref="TextArea"/> on a <see cref="TextDocument"/>. Drawing is plain.
	/// </summary>
	public class TextEditor : Control
	{
		private TextDocument document;

		public TextEditor()
		{
			TextArea = new TextArea();
			Document = new TextDocument();
		}

		/// <summary>Raised when the text of the current document changes.</summary>
		public event EventHandler TextChanged;

		public TextArea TextArea { get; private set; }

		public TextDocument Document
		{
			get { return document; }
			set
			{
				if (document == value)
					return;
				if (document != null)
					document.TextChanged -= OnDocumentTextChanged;
				document = value;
				if (document != null)
					document.TextChanged += OnDocumentTextChanged;
				TextArea.Document = value;
			}
		}

		/// <summary>The whole text; setting it replaces the text and puts the caret at the start.</summary>
		public string Text
		{
			get { return document != null ? document.Text : string.Empty; }
			set
			{
				if (document == null)
					Document = new TextDocument();
				document.Text = value;
				CaretOffset = 0;
				document.UndoStack.ClearAll();
			}
		}

		public IHighlightingDefinition SyntaxHighlighting { get; set; }

		public bool ShowLineNumbers { get; set; }

		public bool WordWrap { get; set; }

		/// <summary>A read-only editor takes no typed text.</summary>
		public bool IsReadOnly
		{
			get { return TextArea.IsReadOnly; }
			set { TextArea.IsReadOnly = value; }
		}

		public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

		public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

		public int CaretOffset
		{
			get { return TextArea.Caret.Offset; }
			set { TextArea.Caret.Offset = value; }
		}

		/// <summary>Start of the selection (the caret offset when nothing is selected).</summary>
		public int SelectionStart
		{
			get { return TextArea.Selection.IsEmpty ? CaretOffset : TextArea.Selection.StartOffset; }
			set { Select(value, SelectionLength); }
		}

		public int SelectionLength
		{
			get { return TextArea.Selection.Length; }
			set { Select(SelectionStart, value); }
		}

		/// <summary>The selected text; setting it replaces the selection (or inserts at the caret).</summary>
		public string SelectedText
		{
			get { return TextArea.Selection.GetText(); }
			set
			{
				int start = SelectionStart;
				string newText = value ?? string.Empty;
				document.Replace(start, SelectionLength, newText);
				Select(start, newText.Length);
			}
		}

		public bool CanUndo
		{
			get { return document != null && document.UndoStack.CanUndo; }
		}

		public bool CanRedo
		{
			get { return document != null && document.UndoStack.CanRedo; }
		}

		public bool Undo()
		{
			return document != null && document.UndoStack.Undo();
		}

		public bool Redo()
		{
			return document != null && document.UndoStack.Redo();
		}

		public void Copy()
		{
			if (!TextArea.Selection.IsEmpty)
				Clipboard.SetText(SelectedText);
		}

		public void Cut()
		{
			if (IsReadOnly || TextArea.Selection.IsEmpty)
				return;
			Copy();
			SelectedText = string.Empty;
		}

		public void Paste()
		{
			if (!IsReadOnly && Clipboard.ContainsText())
			{
				string text = Clipboard.GetText();
				SelectedText = text;
				Select(CaretOffset, 0);
			}
		}

		/// <summary>Selects the given range and puts the caret at its end.</summary>
		public void Select(int start, int length)
		{
			int documentLength = document != null ? document.TextLength : 0;
			if (start < 0 || start > documentLength)
				throw new ArgumentOutOfRangeException("start", start, "Value must be between 0 and " + documentLength);
			if (length < 0 || start + length > documentLength)
				throw new ArgumentOutOfRangeException("length", length, "Value must be between 0 and " + (documentLength - start));
			TextArea.Selection.Set(start, start + length);
			CaretOffset = start + length;
		}

		/// <summary>Scrolling is not drawn by this stand-in.</summary>
		public void ScrollToLine(int line)
		{
		}

		/// <summary>No text is laid out by this stand-in, so no point maps to a position.</summary>
		public TextViewPosition? GetPositionFromPoint(Point point)
		{
			return null;
		}

		private void OnDocumentTextChanged(object sender, EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(this, e);
		}
	}
}
