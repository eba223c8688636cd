/*
 * Searches a flow document for strings and prunes the document's image list. Both search methods
 * step forward context by context, look only inside text runs, and stop at the first run that
 * contains the word, returning null if the document ends first. ReplaceControlsWithReferences
 * clears the referenced-name set, walks the blocks, then drops any image not named in it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;
using System.Windows.Threading;
using System.ComponentModel;

using ConfigSuite;

using WPFHelpers;
using WPFHelpers.Collections;

using Memento;

using Kernel.Tag;
using Kernel.Logic;

using Editors;

using ReportEditor.Objects;

namespace ReportEditor
{
	public partial class ReportDocument : AbstractDocument, IReferencedObject
	{
		/// <summary>
		/// Each run's text is searched separately, so a word split across two runs is not found.
		/// </summary>
		public TextRange FindWordFromPosition(TextPointer position, string word)
		{
			int index;
			do
			{
				if (position == null)
					return null;

				if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
				{
					index = position.GetTextInRun(LogicalDirection.Forward).IndexOf(word);
					if (index >= 0)
					{
						TextPointer start = position.GetPositionAtOffset(index);
						TextPointer end = start.GetPositionAtOffset(word.Length);
						return new TextRange(start, end);
					}
				}

				position = position.GetNextContextPosition(LogicalDirection.Forward);
			}
			while (true);
		}

		public TextRange GetTextUntilString(TextPointer position, string word)
		{
			int index;

			do
			{
				if (position == null)
					return null;

				if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
				{
					index = position.GetTextInRun(LogicalDirection.Forward).IndexOf(word);
					if (index >= 0)
					{
						// The range starts at the run position, not at the match, so for the run
						// "abc END" and the word "END" it covers "abc END".
						TextPointer end = position.GetPositionAtOffset(index).GetPositionAtOffset(word.Length);
						return new TextRange(position, end);
					}
				}

				position = position.GetNextContextPosition(LogicalDirection.Forward);
			}
			while (true);
		}

		public void ReplaceControlsWithReferences(FlowDocument document = null)
		{
			try
			{
				if (document == null)
					document = Editor.Document;

				// Cleared first so that names from an earlier pass cannot keep an image.
				referencedImageNames.Clear();

				SearchInBlocks(document.Blocks.FirstBlock);

				for (int i = 0; i < Images.Count; i++)
					if (!referencedImageNames.Contains(Images[i].Name))
						Images.RemoveAt(i--);
			}
			catch (Exception ex)
			{
				// Errors are shown to the user instead of being thrown to the caller.
				MockHelper.Mock.notification.Show(string.Format(ConfigSuite.Internationalization.StringTable.AbstractDocument_Save_Exception_Alert, ex.ToString()));
			}
		}
	}
}
