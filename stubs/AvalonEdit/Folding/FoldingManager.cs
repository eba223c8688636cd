// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
	/// <summary>A folding to be created: a range of the document.</summary>
	public class NewFolding
	{
		public NewFolding()
		{
		}

		public NewFolding(int start, int end)
		{
			if (start > end)
				throw new ArgumentException("'start' must be less than 'end'");
			StartOffset = start;
			EndOffset = end;
		}

		public int StartOffset { get; set; }
		public int EndOffset { get; set; }
		public string Name { get; set; }
		public bool DefaultClosed { get; set; }
	}

	/// <summary>
	/// Holds the foldings of a text area (not drawn by this stand-in).
	/// </summary>
	public class FoldingManager
	{
		private List<NewFolding> foldings = new List<NewFolding>();

		public FoldingManager(TextDocument document)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			Document = document;
		}

		public TextDocument Document { get; private set; }

		public IEnumerable<NewFolding> AllFoldings
		{
			get { return foldings; }
		}

		/// <summary>Replaces the foldings with the given ones, sorted by start offset.</summary>
		public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
		{
			foldings = (newFoldings ?? Enumerable.Empty<NewFolding>()).OrderBy(f => f.StartOffset).ToList();
		}

		public static FoldingManager Install(TextArea textArea)
		{
			if (textArea == null)
				throw new ArgumentNullException("textArea");
			return new FoldingManager(textArea.Document);
		}

		public static void Uninstall(FoldingManager manager)
		{
			if (manager == null)
				throw new ArgumentNullException("manager");
			manager.foldings.Clear();
		}
	}

	/// <summary>Computes the foldings of a document.</summary>
	public abstract class AbstractFoldingStrategy
	{
		public void UpdateFoldings(FoldingManager manager, TextDocument document)
		{
			int firstErrorOffset;
			IEnumerable<NewFolding> foldings = CreateNewFoldings(document, out firstErrorOffset);
			manager.UpdateFoldings(foldings, firstErrorOffset);
		}

		public abstract IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset);
	}
}
