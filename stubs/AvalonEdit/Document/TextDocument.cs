// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
	/// <summary>A segment of text: offset and length.</summary>
	public interface ISegment
	{
		int Offset { get; }
		int Length { get; }
		int EndOffset { get; }
	}

	/// <summary>Read access to a text.</summary>
	public interface ITextSource
	{
		string Text { get; }
		int TextLength { get; }
		string GetText(int offset, int length);
		string GetText(ISegment segment);
		char GetCharAt(int offset);
	}

	/// <summary>A plain segment.</summary>
	public class TextSegment : ISegment
	{
		public int StartOffset { get; set; }
		public int EndOffset { get; set; }
		public int Length { get { return EndOffset - StartOffset; } set { EndOffset = StartOffset + value; } }
		int ISegment.Offset { get { return StartOffset; } }
	}

	/// <summary>One line of a <see cref="TextDocument"/>.</summary>
	public sealed class DocumentLine : ISegment
	{
		internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
		{
			LineNumber = lineNumber;
			Offset = offset;
			Length = length;
			DelimiterLength = delimiterLength;
		}

		/// <summary>1-based number of the line.</summary>
		public int LineNumber { get; private set; }
		public int Offset { get; private set; }
		/// <summary>Length without the line delimiter.</summary>
		public int Length { get; private set; }
		public int EndOffset { get { return Offset + Length; } }
		public int DelimiterLength { get; private set; }
		public int TotalLength { get { return Length + DelimiterLength; } }
	}

	/// <summary>Describes one change of a document.</summary>
	public class DocumentChangeEventArgs : EventArgs
	{
		public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
		{
			Offset = offset;
			RemovedText = removedText ?? string.Empty;
			InsertedText = insertedText ?? string.Empty;
		}

		public int Offset { get; private set; }
		public string RemovedText { get; private set; }
		public string InsertedText { get; private set; }
		public int RemovalLength { get { return RemovedText.Length; } }
		public int InsertionLength { get { return InsertedText.Length; } }
	}

	/// <summary>
	/// The text of an editor: holds the text, finds lines and offsets, and records changes for undo.
	/// </summary>
	public sealed class TextDocument : ITextSource
	{
		private readonly StringBuilder text = new StringBuilder();
		private ReadOnlyCollection<DocumentLine> lines;

		public TextDocument()
		{
			UndoStack = new UndoStack(this);
		}

		public TextDocument(string initialText) : this()
		{
			text.Append(initialText ?? string.Empty);
		}

		/// <summary>Raised after every change, with what was removed and inserted.</summary>
		public event EventHandler<DocumentChangeEventArgs> Changed;

		/// <summary>Raised after every change of the text.</summary>
		public event EventHandler TextChanged;

		public string Text
		{
			get { return text.ToString(); }
			set { Replace(0, text.Length, value ?? string.Empty); }
		}

		public int TextLength
		{
			get { return text.Length; }
		}

		public UndoStack UndoStack { get; private set; }

		/// <summary>The lines of the document; there is always at least one.</summary>
		public IList<DocumentLine> Lines
		{
			get
			{
				if (lines == null)
					lines = SplitLines();
				return lines;
			}
		}

		public int LineCount
		{
			get { return Lines.Count; }
		}

		public char GetCharAt(int offset)
		{
			return text[offset];
		}

		public string GetText(int offset, int length)
		{
			CheckRange(offset, length);
			return text.ToString(offset, length);
		}

		public string GetText(ISegment segment)
		{
			if (segment == null)
				throw new ArgumentNullException("segment");
			return GetText(segment.Offset, segment.Length);
		}

		/// <summary>Gets a line by its 1-based number.</summary>
		public DocumentLine GetLineByNumber(int number)
		{
			if (number < 1 || number > Lines.Count)
				throw new ArgumentOutOfRangeException("number", number, "Value must be between 1 and " + Lines.Count);
			return Lines[number - 1];
		}

		/// <summary>Gets the line that holds the offset (an offset on a delimiter belongs to the line it ends).</summary>
		public DocumentLine GetLineByOffset(int offset)
		{
			if (offset < 0 || offset > text.Length)
				throw new ArgumentOutOfRangeException("offset", offset, "Value must be between 0 and " + text.Length);
			IList<DocumentLine> all = Lines;
			int low = 0, high = all.Count - 1;
			while (low < high)
			{
				int mid = (low + high + 1) / 2;
				if (all[mid].Offset <= offset)
					low = mid;
				else
					high = mid - 1;
			}
			return all[low];
		}

		/// <summary>Gets the offset of a 1-based line and column.</summary>
		public int GetOffset(int line, int column)
		{
			DocumentLine docLine = GetLineByNumber(line);
			if (column <= 0)
				return docLine.Offset;
			if (column > docLine.Length)
				return docLine.EndOffset;
			return docLine.Offset + column - 1;
		}

		public void Insert(int offset, string text)
		{
			Replace(offset, 0, text);
		}

		public void Remove(int offset, int length)
		{
			Replace(offset, length, string.Empty);
		}

		public void Replace(int offset, int length, string newText)
		{
			CheckRange(offset, length);
			newText = newText ?? string.Empty;
			string removed = text.ToString(offset, length);
			if (removed.Length == 0 && newText.Length == 0)
				return;
			text.Remove(offset, length);
			text.Insert(offset, newText);
			lines = null;
			DocumentChangeEventArgs change = new DocumentChangeEventArgs(offset, removed, newText);
			UndoStack.Push(change);
			if (Changed != null)
				Changed(this, change);
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
		}

		private void CheckRange(int offset, int length)
		{
			if (offset < 0 || offset > text.Length)
				throw new ArgumentOutOfRangeException("offset", offset, "Value must be between 0 and " + text.Length);
			if (length < 0 || offset + length > text.Length)
				throw new ArgumentOutOfRangeException("length", length, "Value must be between 0 and " + (text.Length - offset));
		}

		private ReadOnlyCollection<DocumentLine> SplitLines()
		{
			List<DocumentLine> result = new List<DocumentLine>();
			int start = 0;
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				if (c == '\r' || c == '\n')
				{
					int delimiter = (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
					result.Add(new DocumentLine(result.Count + 1, start, i - start, delimiter));
					i += delimiter;
					start = i;
				}
				else
				{
					i++;
				}
			}
			result.Add(new DocumentLine(result.Count + 1, start, text.Length - start, 0));
			return result.AsReadOnly();
		}
	}

	/// <summary>Undo/redo of the changes of one <see cref="TextDocument"/>.</summary>
	public sealed class UndoStack
	{
		private readonly TextDocument document;
		private readonly List<DocumentChangeEventArgs> undo = new List<DocumentChangeEventArgs>();
		private readonly List<DocumentChangeEventArgs> redo = new List<DocumentChangeEventArgs>();
		private bool replaying;

		internal UndoStack(TextDocument document)
		{
			this.document = document;
		}

		public bool CanUndo { get { return undo.Count > 0; } }
		public bool CanRedo { get { return redo.Count > 0; } }

		public bool Undo()
		{
			if (!CanUndo)
				return false;
			DocumentChangeEventArgs change = undo[undo.Count - 1];
			undo.RemoveAt(undo.Count - 1);
			Replay(change.Offset, change.InsertionLength, change.RemovedText);
			redo.Add(change);
			return true;
		}

		public bool Redo()
		{
			if (!CanRedo)
				return false;
			DocumentChangeEventArgs change = redo[redo.Count - 1];
			redo.RemoveAt(redo.Count - 1);
			Replay(change.Offset, change.RemovalLength, change.InsertedText);
			undo.Add(change);
			return true;
		}

		/// <summary>Forgets all recorded changes.</summary>
		public void ClearAll()
		{
			undo.Clear();
			redo.Clear();
		}

		internal void Push(DocumentChangeEventArgs change)
		{
			if (replaying)
				return;
			undo.Add(change);
			redo.Clear();
		}

		private void Replay(int offset, int length, string newText)
		{
			replaying = true;
			try
			{
				document.Replace(offset, length, newText);
			}
			finally
			{
				replaying = false;
			}
		}
	}
}
