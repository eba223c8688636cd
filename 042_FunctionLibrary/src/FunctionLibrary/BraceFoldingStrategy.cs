/*
 * Computes AvalonEdit fold ranges by pairing text markers, which default to #region and
 * #endregion. One forward pass numbers each opening in order and matches each closing to an
 * opening. Folds are returned only if every opening got a closing; otherwise the list is empty.
 */
using System;
using System.Collections.Generic;
using Kernel;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit;
using System.Linq;
namespace FunctionLibrary;

public class BraceFoldingStrategy : AbstractFoldingStrategy
{
private string openingBrace;
private string closingBrace;

public string OpeningBrace
{
	get
	{
		return openingBrace;
	}
	set
	{
		openingBrace = value;
	}
}

public string ClosingBrace
{
	get
	{
		return closingBrace;
	}
	set
	{
		closingBrace = value;
	}
}

public BraceFoldingStrategy()
{
	OpeningBrace = "#region";
	ClosingBrace = "#endregion";
}

/// <summary>
/// The error offset is fixed at -1, so no error position is ever reported.
/// </summary>
public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
{
	firstErrorOffset = -1;
	return CreateNewFoldings(document);
}

public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
{
	List<NewFolding> foldings = new List<NewFolding>();
	string opening = OpeningBrace;
	string closing = ClosingBrace;
	// Both maps are keyed by the opening's sequence number (1, 2, ...) and hold marker start
	// offsets.
	Dictionary<int, int> openings = new Dictionary<int, int>();
	Dictionary<int, int> closings = new Dictionary<int, int>();
	int openCount = 0;
	int currentKey = 0;
	int position = 0;
	string text = document.Text;
	if (text.Contains(opening) && text.Contains(closing))
	{
		int firstOpening = text.IndexOf(opening, position);
		openCount++;
		openings.Add(openCount, firstOpening);
		position = firstOpening + opening.Length;
		bool lastWasOpening = true;
		while (position < document.TextLength)
		{
			int nextOpening = text.IndexOf(opening, position);
			int nextClosing = text.IndexOf(closing, position);
			if (nextOpening > -1 && (nextClosing == -1 || nextOpening < nextClosing))
			{
				position = nextOpening + opening.Length;
				openCount++;
				openings.Add(openCount, nextOpening);
				lastWasOpening = true;
			}
			else if (nextClosing > -1)
			{
				position = nextClosing + closing.Length;
				// A closing right after an opening takes that latest opening. After another
				// closing, it takes the highest-numbered opening still unclosed. E.g. for open,
				// open, close, close, the first closing takes key 2, and the second skips 2 and
				// takes 1.
				if (lastWasOpening)
				{
					currentKey = openCount;
				}
				else
				{
					for (int key = openings.Count; key > 0; key--)
					{
						if (!closings.ContainsKey(key))
						{
							currentKey = key;
							break;
						}
					}
				}
				// With no unclosed opening left, currentKey still holds a closed key, so scanning
				// stops and the extra closing is dropped.
				if (closings.ContainsKey(currentKey))
				{
					break;
				}
				closings.Add(currentKey, nextClosing);
				lastWasOpening = false;
			}
			if (nextOpening == -1 && nextClosing == -1)
			{
				position = text.Length;
			}
		}
	}
	// Unequal counts mean some opening never closed.
	if (openings.Count == closings.Count)
	{
		foreach (KeyValuePair<int, int> item in openings)
		{
			if (closings.ContainsKey(item.Key))
			{
				foldings.Add(new NewFolding(item.Value, closings[item.Key]));
			}
		}
	}
	return foldings;
}
}
