/*
 * Finds where a tag path typed in the report's rich text box ends, so the view knows which
 * character offset to point at. FindPathSeparator scans the path text for brackets, dots and
 * TagPattern matches, and calls TryResolveTag on each top-level dot-separated segment to walk
 * nested tag managers. GetTagStartPosition and GetNextTagPosition turn that offset into a
 * TextPointer inside the paragraph, picking the method by the character just after the caret.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Editors;

using Kernel.Tag;



namespace ReportEditor
{
	public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
	{
		bool TryResolveTag(string s_text, int i_start, int i_end, ref TagManager manager)
		{
			string s_value;
			object o_tag;
			ITypeString tag;

			s_value = s_text.Substring(i_start, i_end - i_start);

			if (s_value.StartsWith("@"))
			{
				s_value = s_value.Substring(1);
			}

			//обрезка индекса
			if (s_value.Contains('['))
			{
				s_value = s_value.Substring(0, s_value.IndexOf('['));
			}

			tag = null;

			//если одиночный тег
			if (manager == null)
			{
				if (!TagManager.TagsMap.ContainsKey(s_value.ToUpper()))
					return false;

				tag = (TagManager.TagsMap[s_value.ToUpper()] as ITypeString);

				if (tag is TagManager)
				{
					manager = tag as TagManager;
					return true;
				}

				// и вектор, то короткий доступ к менеджеру...
				if (tag is AbstractVector)
				{
					if (!((tag as AbstractVector).Current is TagManager))
						return false;

					manager = (tag as AbstractVector).Current as TagManager;
					return true;
				}

				return false;
			}

			o_tag = manager.Get(s_value);

			if (o_tag is TagManager)
			{
				manager = o_tag as TagManager;
				return true;
			}

			//если однотранзитка - вектор 
			if (o_tag is Kernel.Tag.AbstractVector)
			{
				//то зацепляем его текущий менеджер
				if ((o_tag as AbstractVector).Current is TagManager)
				{
					manager = (o_tag as AbstractVector).Current as TagManager;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// ищет позицию разделителя в пути тега
		/// </summary>
		/// <param name="s_value">текст для пойска</param>
		int FindPathSeparator(string s_value)
		{
			int i_s_start = -1;
			int i_tag_nested;
			bool b_closed;
			int i_offset;
			TagManager manager;
			bool b_unknown;
			string s_prefix;

			// Regex alternation returns the earliest match, so this tells whether the path opens
			// with an index bracket or ends at an earlier bracket or tag pattern.
			var first = (new Regex(@"[\[\]]|" + TagPattern)).Match(s_value);

			if (!first.Success)
			{
				return s_value.Length - 1;
			}

			if (first.Groups[0].Value != '['.ToString())
			{
				if (first.Groups[0].Value == ']'.ToString())
				{
					// A leading ']' ends the path, so the offset is the character before it: a ']'
					// at index 5 yields 4.
					return first.Groups[0].Index - 1;
				}

				if (s_value.Length <= 1)
				{
					return i_s_start;
				}

				return first.Index - 1;
			}

			// The bracketed case needs a full scan that keeps the bracket depth and the resolved
			// manager of each segment.
			i_tag_nested = 0;
			b_closed = false;
			i_offset = 0;
			manager = null;

			//находим все вхождения
			var matches = (new Regex(@"[\[\]\.]|" + TagPattern)).Matches(s_value);
			b_unknown = false;

			//перебираем все вхождения
			foreach (Group g in matches)
			{
				if (g.Value == '['.ToString())
				{
					// A bracket after a finished top-level index starts a new part, so the scan
					// stops there.
					if (b_closed)
					{
						i_s_start = g.Index;
						break;
					}

					i_tag_nested++;
					continue;
				}

				//закрываем
				if (g.Value == ']'.ToString())
				{
					if (b_closed)
					{
						i_s_start = g.Index - 1;
						break;
					}

					i_tag_nested--;
					if (i_tag_nested == 0)
					{
						// Depth back at zero marks the end of the outermost index, so a second
						// bracket after it ends the path.
						b_closed = true;
					}
					continue;
				}

				if (g.Value == '.'.ToString())
				{
					// Dots inside an index belong to the index expression, not to the path.
					if (i_tag_nested != 0)
						continue;

					// On success i_offset moves past the dot, so the next segment is read from
					// there against the new manager.
					if (TryResolveTag(s_value, i_offset, g.Index, ref manager))
					{
						b_closed = false;
						i_offset = g.Index + 1;
						continue;
					}

					s_prefix = NormalizeIndexers(s_value.Substring(0, g.Index));

					// A segment that is no manager can still be a valid tag once its indexers are
					// normalized, and then the scan goes on.
					if (TagManager.GetITag(s_prefix) != null)
						continue;

					b_unknown = true;
					break;
				}

				if (g.Value != "\r" && i_tag_nested != 0)
					continue;

				if (s_value.Length > 2)
				{
					i_s_start = g.Index - 1;
					break;
				}

				b_unknown = true;
				break;
			}

			if (b_unknown)
			{
				return -1;
			}

			// Nothing ended the path early, so its last character is the end.
			if (i_s_start == -1)
			{
				i_s_start = s_value.Length - 1;
			}

			return i_s_start;
		}

		TextPointer GetNextTagPosition(TextPointer ptr)
		{
			string text;
			string tag;

			if (ptr == null)
				return null;

			text = new TextRange(ptr, ptr.Paragraph.ContentEnd).Text;

			//текст без тегов
			tag = TextBeforeMarker(text);

			// Drops the text before the marker, so the offset is counted from where the tag itself
			// begins.
			text = text.Substring(tag.Length);

			//считаем до указанного элемента, чтобы определить точку показа контекст меню...
			int elements = FindPathSeparator(text);

			return GetPointerAtOffset(elements, ptr).GetNextInsertionPosition(LogicalDirection.Forward);
		}

		TextPointer GetTagStartPosition(TextPointer ptr, string text)
		{
			TextPointer ptr2;
			string next;
			int elements;

			if (ptr == null)
				return null;

			//последний элемент - пробел/невидимый знак
			while (text.EndsWith("\t") || text.EndsWith("\r") || text.EndsWith("\n"))
			{
				text = text.Remove(text.Length - 1);
			}

			ptr2 = null;
			elements = 0;

			// At the end of the document, or before a delimiter or bracket, the offset is taken
			// from GetNextTagPosition.
			if (rtbReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward) == null)
			{
				return GetNextTagPosition(ptr);
			}

			next = new TextRange(rtbReport.CaretPosition, rtbReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward)).Text;

			if (next.IndexOfAny(DelimiterChars) == 0)
			{
				return GetNextTagPosition(ptr);
			}

			//следующий элемент - тег
			if (next.IndexOf('[') == 0)
			{
				return GetNextTagPosition(ptr);
			}

			//следующий элемент - тег
			if (next.IndexOf(']') == 0)
			{
				return GetNextTagPosition(ptr);
			}

			//все остальное - текст
			elements = FindPathSeparator(text);
			// The separator offset is moved one place forward, so an unknown path (-1) becomes 0
			// and the method returns null.
			elements++;

			if (elements > 0)
			{
				ptr2 = GetPointerAtOffset(elements, ptr);
			}

			return ptr2;
		}
	}
}
