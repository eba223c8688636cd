/*
 * Drives the database document's polling cycle, and finds or renames tag references in its Enable
 * text and its favorite-tags grid. Process marks item qualities when no connection opens. On the
 * first Write or Configure cycle it flags every item as changed. Then it reads expression queries
 * while holding a lock on the document. GetTagReferences feeds Enable and grid tags through
 * SearchTags, which matches each tag line by line by equality, prefix, suffix or substring; a
 * replacement in Enable triggers Save on the dispatcher. getLogicalObjects gathers tags whose
 * server and group point at this document.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Logic;
using ConfigSuite;
using Kernel.Messages;

namespace DatabaseEditor
{
	public partial class DBDocument : Editors.AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
	{
		public void Process()
		{
			// When the connection cannot be opened, every item's tag quality is set to 8 and the
			// status tag updated, and the cycle ends without reading.
			if (!OpenConnection())
			{
				foreach (DBQuery dBQuery in Queries.Values)
					foreach (DBItem item in dBQuery.Items)
						item.Tag.Quality.Value = 8;
				UpdateStatusTag(1, 1);
				return;
			}

			// firstUpdate is cleared at the end of this method, so items are flagged HasChanged
			// only on the first cycle that gets past the connection check.
			if (firstUpdate && (Action == Actions.Write || Action == Actions.Configure))
			{
				foreach (DBQuery item in Queries.Values)
					foreach (DBItem dbitem in item.Items)
						dbitem.HasChanged = true;
			}

			foreach (DBQuery query in queries.Values)
			{
				// TryEnter returns at once; when another thread holds the document lock, that
				// query is skipped this cycle and its FirstUpdate is left unchanged.
				if (!Monitor.TryEnter(this))
					continue;

				try
				{
					// Only expression queries are read, and only in Inspect, Live or Configure
					// mode; other modes, Write included, read nothing here.
					if (query.ExpressionQuery)
					{
						switch (Action)
						{
							case Actions.Inspect:
								query.Read();
								break;

							case Actions.Live:
								query.Read();
								break;

							case Actions.Configure:
								query.Read();
								break;
						}
					}

					// Cleared for every query handled under the lock, whether it was read or not.
					query.FirstUpdate = false;
				}
				finally
				{
					Monitor.Exit(this);
				}
			}

			firstUpdate = false;
		}

		public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
		{
			List<MessageData> list = new List<MessageData>();
			bool wasChange = false;
			int i = 0;
			// i keeps the list size before the Enable search, so the replace step can tell whether
			// Enable itself added matches.
			if (Enable.Contains('@'))
			{
				i = list.Count;
				SearchTags(searchEntry, Enable, list, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);

				// Only the last match found in Enable is replaced. The leading '@' stays and,
				// outside whole-word mode, only the matched text inside the tag is replaced.
				if (replace && list.Count > i)
				{
					wasChange = true;
					DataBaseEditorReference reference = (DataBaseEditorReference)list[list.Count - 1].m_Reference;
					// The reference column is relative to its line; adding that line's start
					// offset gives an index into all of Enable. For Enable "a\n@T1" matching on
					// the second line, offset 2 plus column 0 gives 2.
					int lineStart = GetLastMatchLineStart(Enable, searchEntry, isCaseSensitive, isMatchWholeWord);
					Enable = ReplaceTagMatch(Enable, lineStart + reference.Column, reference.Length, searchEntry, isCaseSensitive, isMatchWholeWord, newName);
				}
			}

			SearchGridTags(list, searchEntry, isCaseSensitive, isMatchWholeWord);

			if (wasChange)
			{
				// Only a change to Enable saves; grid matches never do.
				Dispatcher.CurrentDispatcher.Invoke(new Action(Save));
			}
			return list;
		}

		public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed, bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
		{
			if (String.IsNullOrEmpty(property))
				return;

			// Each line is enumerated for tags separately. Unless the search is case-sensitive,
			// both sides are uppercased, and a leading '@' is dropped from both before comparing.
			IEnumerable<string> strings = property.Split('\n').ToList();

			foreach (String str in strings)
			{
				TagEnumerator te = new TagEnumerator(str);
				while (te.MoveNext())
				{
					string tagFullFormatToUpper = "";
					string searchEntryToUpper = "";

					if (isCaseSensitive)
					{
						tagFullFormatToUpper = te.Current.TagFull;
						searchEntryToUpper = searchEntry;
					}
					else
					{
						tagFullFormatToUpper = te.Current.TagFull.ToUpper();
						searchEntryToUpper = searchEntry.ToUpper();
					}

					if (tagFullFormatToUpper.StartsWith('@'.ToString()))
						tagFullFormatToUpper = tagFullFormatToUpper.Substring(1);

					if (searchEntryToUpper.StartsWith('@'.ToString()))
						searchEntryToUpper = searchEntryToUpper.Substring(1);

					if (isMatchWholeWord)
					{
						// "*" matches every tag; the reference spans the whole tag text.
						if (tagFullFormatToUpper.Equals(searchEntryToUpper) || searchEntry == "*")
							list.Add(CreateTagReference(te.Current.TagFull, new DataBaseEditorReference(((DataBaseEditorReference)ed).GetReferenceInfo(), te.Current.Position, te.Current.TagFull.Length, tagFullFormatToUpper)));
					}
					else
					{
						// One '@' was already removed above, so this branch is taken only when the
						// entry began with two.
						if (searchEntryToUpper.StartsWith('@'.ToString()) == true)
						{
							searchEntryToUpper = searchEntryToUpper.Substring(1);
							if (tagFullFormatToUpper.StartsWith(searchEntryToUpper) || searchEntry == "@*")
								list.Add(CreateTagReference(te.Current.TagFull, new DataBaseEditorReference(((DataBaseEditorReference)ed).GetReferenceInfo(), te.Current.Position, searchEntry.Length + 1, tagFullFormatToUpper)));//+1 for @
						}
						else if (searchEntryToUpper.StartsWith("*") && searchEntryToUpper.EndsWith("*"))
						{
							// "*X*" drops all asterisks and matches tags containing X.
							searchEntryToUpper = searchEntryToUpper.Replace("*", "");
							if (tagFullFormatToUpper.Contains(searchEntryToUpper))
								list.Add(CreateTagReference(te.Current.TagFull, new DataBaseEditorReference(((DataBaseEditorReference)ed).GetReferenceInfo(), te.Current.Position, searchEntry.Length + 1, tagFullFormatToUpper)));
						}
						else if (searchEntryToUpper.StartsWith("*"))
						{
							// "*X" drops the leading asterisk and matches tags ending in X.
							searchEntryToUpper = searchEntryToUpper.Substring(1);
							if (tagFullFormatToUpper.EndsWith(searchEntryToUpper))
								list.Add(CreateTagReference(te.Current.TagFull, new DataBaseEditorReference(((DataBaseEditorReference)ed).GetReferenceInfo(), te.Current.Position, searchEntry.Length + 1, tagFullFormatToUpper)));
						}
						else if (searchEntryToUpper.EndsWith("*"))
						{
							searchEntryToUpper = searchEntryToUpper.Replace("*", "");
							if (tagFullFormatToUpper.StartsWith(searchEntryToUpper))
								list.Add(CreateTagReference(te.Current.TagFull, ed));
						}
						else
						{
							// A lone "*" also matches everything here.
							if (tagFullFormatToUpper.Contains(searchEntryToUpper) || searchEntry == "*")
								list.Add(CreateTagReference(te.Current.TagFull, new DataBaseEditorReference(((DataBaseEditorReference)ed).GetReferenceInfo(), te.Current.Position, searchEntry.Length + 1, tagFullFormatToUpper)));//+1 for @
						}
					}
				}
				te.Dispose();
				te = null;
			}
		}

		/// <summary>
		/// Re-runs SearchTags on each line; the offset grows by the line length plus one for the
		/// '\n' removed by Split. Returns 0 when no line matches.
		/// </summary>
		private int GetLastMatchLineStart(string text, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord)
		{
			int offset = 0;
			int lineStart = 0;
			foreach (string ln in text.Split('\n'))
			{
				List<MessageData> found = new List<MessageData>();
				SearchTags(searchEntry, ln, found, GetEditorReference("Enable"), isCaseSensitive, isMatchWholeWord);
				if (found.Count > 0)
					lineStart = offset;
				offset += ln.Length + 1;
			}
			return lineStart;
		}

		void SearchGridTags(List<MessageData> list, string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, int indexInLine = -1)
		{
			string original = Kernel.Helpers.Paths.GetDocumentFullNameFromPath(Path, Editor.Path, Editor.Extention);
			ServerType st = ServerType.Database;

			// Grid tags are looked up by the Database server type and this document's full name;
			// names lacking '@' get one so they take the same form as tags in Enable.
			List<string> allFavoriteTags = Editors.Controls.TagsGrid.SearchTagsGrid(st.ToString(), original);
			foreach (String tagName in allFavoriteTags)
			{
				var tag = tagName.StartsWith('@'.ToString()) ? tagName : "@" + tagName;

				SearchTags(searchEntry, tag, list, GetEditorReference("Tags List"), isCaseSensitive, isMatchWholeWord);
			}
		}

		public override EditorReference GetEditorReference()
		{
			return new DataBaseEditorReference();
		}
		public EditorReference GetEditorReference(string info)
		{
			return new DataBaseEditorReference(info);
		}

		/// <summary>
		/// -------------------------- IReferencedObject --------------------------
		/// </summary>
		public override IList<Object> getLogicalObjects()
		{
			List<Object> objectList = new List<Object>();
			Dictionary<String, TagManager> managers = TagManager.Managers;
			ITag logItem;
			// Any exception ends the walk silently, returning the tags collected so far.
			try
			{
				foreach (TagManager manager in managers.Values)
				{
					IList<Object> list = manager.Tags;
					for (int i = 0; i < list.Count; i++)
					{
						logItem = list[i] as ITag;
						if (logItem != null)
						{
							// A tag belongs to this document when its server equals the editor's
							// and its group ends with the document's full name.
							if ((((ITag)(logItem)).CommUri.Server == Editor.Server) &&
								(((ITag)(logItem)).CommUri.Group.EndsWith(FullNameDocument)))
									objectList.Add(((ITag)(logItem)));
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return objectList;
		}
		public override String getLogicalObjectDescription(Object logicalObject)
		{
			if (logicalObject is ITag)
				return ((ITag)(logicalObject)).Name.ValueString;
			// Objects that are not tags fall back to ToString.
			return logicalObject.ToString();
		}

		public override Uri getLogicalObjectIconUri(Object logicalObject)
		{
			// The same icon is returned for every object.
			return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/DatabaseEditor.ico", "DatabaseEditor");
		}
	}
}
