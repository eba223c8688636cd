/*
 * Turns "#region" / "#endregion" marker pairs in an AvalonEdit document into folds that start
 * collapsed, matching nested pairs through a stack of pending start offsets.
 */
using System;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace ZentaDex
{
    public class RENRIVANBraceFoldingStrategy : AbstractFoldingStrategy
    {
		private string openingBrace;
		private string closingBrace;
		public string OpeningBrace
		{
			get { return openingBrace; }
			set { openingBrace = value; }
		}
		public string ClosingBrace
		{
			get { return closingBrace; }
			set { closingBrace = value; }
		}
        public RENRIVANBraceFoldingStrategy()
        {
            ClosingBrace = "#endregion";
            OpeningBrace = "#region";
        }
		public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document,out int firstErrorOffset)
		{
			// -1 reports that no error position was found.
			firstErrorOffset = -1;
			return CreateNewFoldings(document);
		}
		public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
		{
			List<NewFolding> newFoldings = new List<NewFolding>();
			Stack<int> startOffsets = new Stack<int>();
			string openBrace = OpeningBrace;
			string closeBrace = ClosingBrace;
			int foundPos = -1;
			for (int i = 0; i < document.TextLength; i++)
			{
				foundPos = document.Text.IndexOf(openBrace, i);
				char c = document.GetCharAt(i);
				int closePos = document.Text.IndexOf(closeBrace, i);
				// An opening marker is taken when it comes before the next closing marker, or when
				// no closing marker follows.
				if (foundPos >= 0 && (closePos < 0 || foundPos < closePos))
				{
					// The loop's increment then starts the next search one character past this
					// marker, so the same marker is not found again.
					i = foundPos;
					startOffsets.Push(i);
					continue;
				}
				foundPos = closePos;
				// A closing marker pairs with the innermost pending start; one with no pending
				// start makes no fold.
				if (foundPos > 0 && startOffsets.Count > 0)
				{
					i = foundPos;
					NewFolding nf = new NewFolding(startOffsets.Pop(), i + ClosingBrace.Length);
					nf.DefaultClosed = true;
					nf.Name = StringTable.PhiFunction_FolderingsName;
					newFoldings.Add(nf);
				}
			}
			// Inner pairs close first and so are added before outer ones; sorting puts the folds
			// back in start-offset order.
			newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
			return newFoldings;
		}
	}
}
