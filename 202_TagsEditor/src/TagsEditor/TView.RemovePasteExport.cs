/*
 * Removes, pastes and exports tag rows in a grid backed by a virtualizing collection, pushing undo
 * mementos for each edit. Removal and paste both collect the affected rows from highest index to
 * lowest, push an InsertManyTagMemento holding them, then remove them from the collection. Paste
 * then parses tab-separated lines into new tags, pushes a RemoveManyTagMemento for their indexes
 * and inserts them at the start row. Both edits mark the document dirty. Export first offers to
 * save a dirty document, and otherwise runs the export synchronously on the UI dispatcher.
 */
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using WPFHelpers.DataVirtualization;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.DockableWindow;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;

namespace TagsEditor
{
	/// <summary>
	/// Logica di interazione per TView.xaml
	/// </summary>
	public partial class TView : Grid, IView
	{
		#region Remove methods
		private void RemoveTag()
		{
			if (TagList.HasItemSelected())
			{
				// The result only chooses between the singular and plural confirmation text.
				bool tags = TagList.CompareSelectedItemsWithOne(true, false, false);

				MessageBoxResult result = WPFHelpers.Dialogs.CustomMessageBox.Show(Window.GetWindow(this), tags ? StringTable.RemoveTag_Confirm_Text : StringTable.RemoveTags_Confirm_Text, StringTable.RemoveTag_Confirm_Caption, MessageBoxButton.YesNo);
				// Any answer other than No goes ahead with the removal.
				if (result != MessageBoxResult.No)
				{
					// The popup is opened only for grids of 1000 or more rows, but Close below
					// runs either way.
					if (TagList.Items.Count >= 1000)
					{
						ProgressBarPopup.Start(StringTable.ProgressBar_RemovingTags, 0, 0, true);
					}

					List<int> oldIndexes = TagList.GetIndexesSelected();
					// Sorting highest first means that, if rows are removed in sequence, the lower
					// indexes still point at their original rows; e.g. a selection {2,5} becomes
					// [5,2].
					oldIndexes = oldIndexes.OrderByDescending(x => x).ToList();

					// Paired with EndCompoundDo below, which is reached even when the collection
					// is null.
					undoHistory.BeginCompoundDo();

					VirtualizingCollection<TagWrapper> collection = TagList.GetVirtualizingCollection();
					if (collection != null)
					{
						List<TagWrapper> oldTags = new List<TagWrapper>();
						foreach (int i in oldIndexes)
						{
							DataWrapper<TagWrapper> inMemTag = collection[i];
							oldTags.Add(inMemTag.Data);
						}

						// The memento is pushed before RemoveMany while it still holds the tags,
						// so undo can reinsert each tag at its paired index.
						InsertManyTagMementos.InsertManyTagMemento memento = new InsertManyTagMementos.InsertManyTagMemento(oldIndexes, oldTags);
						PushTagMemento(memento);

						collection.RemoveMany(oldIndexes, oldTags);

						TagList.FillDataGrid(collection);

						// The enclosing TDock is found through the parent Grid; if the chain
						// differs, the notification is skipped.
						Grid parentGrid = Parent as Grid;
						if (parentGrid != null)
						{
							TDock dock = parentGrid.Parent as TDock;
							if (dock != null)
							{
								dock.OnSelected();
							}
						}
					}

					undoHistory.EndCompoundDo();

					document.IsDirty = true;

					ProgressBarPopup.Close();
				}
			}
			else
			{
				CustomMessageBox.Show(Window.GetWindow(this), StringTable.Tags_SelectOne, StringTable.Notification, MessageBoxButton.OK);
			}
		}
		#endregion

		#region Paste methods
		/// <summary>
		/// Each string is one tab-separated row and is rewritten in place. Rows from startIndex
		/// onward are overwritten, surplus lines become extra rows, and startCol is the column
		/// where the pasted fields begin.
		/// </summary>
		private void PasteTags(List<String> tagValues, int startIndex, int startCol)
		{
			if (tagValues != null && tagValues.Count > 0)
			{
				// The threshold here is strictly above 1000 lines, while removal uses 1000 or more
				// rows.
				if (tagValues.Count > 1000)
				{
					ProgressBarPopup.Start(StringTable.ProgressBar_PastingTags, 0, 0, true);
				}

				if (startIndex < Items.Count)
				{
					VirtualizingCollection<TagWrapper> collection = TagList.GetVirtualizingCollection();
					if (collection != null)
					{
						List<TagWrapper> oldTags = new List<TagWrapper>();
						List<int> oldIndexes = new List<int>();

						int tagVCount = tagValues.Count;
						int endIndex = Math.Min(Items.Count, startIndex + tagVCount) - 1;
						int j = endIndex - startIndex;

						for (int i = endIndex; i >= startIndex; i--)
						{
							oldIndexes.Add(i);

							DataWrapper<TagWrapper> inMemTag = collection[i];

							String newValue = tagValues[j];
							// The existing tag fills the columns around the pasted fields, so the
							// rebuilt line usually has all seven fields and is parsed from column
							// 0 below. An empty result leaves that row removed with no
							// replacement.
							newValue = FormatTagLine(startCol, newValue, inMemTag.Data);
							tagValues[j] = newValue;
							j--;

							oldTags.Add(inMemTag.Data);
						}

						InsertManyTagMementos.InsertManyTagMemento memento = new InsertManyTagMementos.InsertManyTagMemento(oldIndexes, oldTags);
						PushTagMemento(memento);

						// The overwritten rows are removed here and come back as new tags built
						// from their rebuilt lines.
						collection.RemoveMany(oldIndexes, oldTags);
					}
				}

				List<Object> newTags = new List<object>();
				int num = 0;
				foreach (string tagData in tagValues)
				{
					if (!String.IsNullOrEmpty(tagData))
					{
						String[] datas = tagData.Split('\t');

						// A seven-field line is taken as a full row. Any other line maps its first
						// field to column startCol.
						int indexOffset = datas.Length == 7 ? 0 : startCol;

						if (datas.Length > 0)
						{
							String tagName = null;
							// These defaults stand whenever a column is missing or fails to parse.
							String tagType = "Integer";
							int dimension = 0;
							int size1 = 0;
							int size2 = 0;
							int size3 = 0;
							bool isDynamic = false;
							// indexOffset advances with index, so field k lands in column
							// startCol+k. Fields past column 6 match no case and are ignored.
							for (int index = 0; index < datas.Length; ++indexOffset, index++)
							{
								switch (indexOffset)
								{
									case 0:
										tagName = datas[index];
										break;

									case 1:
										tagType = datas[index];
										break;

									case 2:
										int parsedDimension;
										if (!int.TryParse(datas[index], out parsedDimension))
											break;
										dimension = parsedDimension;
										break;

									case 3:
										int parsedSize1;
										if (!int.TryParse(datas[index], out parsedSize1))
											break;
										size1 = parsedSize1;
										break;

									case 4:
										int parsedSize2;
										// The second and third sizes count only if the dimension
										// column was already read as high enough. With startCol 4,
										// for example, dimension stays 0 and both sizes are
										// dropped.
										if (dimension <= 1 || !int.TryParse(datas[index], out parsedSize2))
											break;
										size2 = parsedSize2;
										break;

									case 5:
										int parsedSize3;
										if (dimension <= 2 || !int.TryParse(datas[index], out parsedSize3))
											break;
										size3 = parsedSize3;
										break;

									case 6:
										bool parsedDynamic;
										if (!bool.TryParse(datas[index], out parsedDynamic))
											break;
										isDynamic = parsedDynamic;
										break;
								}
							}

							Object tag;
							// Dimension 1 with the dynamic flag reallocates the allocated array.
							// Any dimension above 3 falls back to a scalar tag.
							switch (dimension)
							{
								case 0: tag = TagWrapper.Allocator.alloc(tagType); break;
								case 1: tag = isDynamic ? TagWrapper.Allocator.realloc(TagWrapper.Allocator.alloc(tagType, size1), tagType, true) : TagWrapper.Allocator.alloc(tagType, size1); break;
								case 2: tag = TagWrapper.Allocator.alloc(tagType, size1, size2); break;
								case 3: tag = TagWrapper.Allocator.alloc(tagType, size1, size2, size3); break;
								default: tag = TagWrapper.Allocator.alloc(tagType); break;
							}

							// A null from the allocator drops the line.
							if (tag != null)
							{
								if (tagName == null)
								{
									// Only the first unnamed tag searches for a free number. Later
									// ones just increment, so with NewTag1 and NewTag2 taken, the
									// tags become NewTag3 and NewTag4, and the second name is not
									// checked.
									if (num == 0)
									{
										string name = "";

										// Non-DTE documents also check the global TagsMap by
										// upper-cased name, while DTE documents check only the
										// local name sets.
										if (!document.IsDTE)
										{
											do
											{
												num++;

												name = StringTable.InsertTag_NewTag + num;

											} while (TagManager.TagsMap.ContainsKey(name.ToUpper()) || TagNameSet.Contains(name) || ChangedTagNameSet.Contains(name));
										}
										else
										{
											do
											{
												num++;

												name = StringTable.InsertTag_NewTag + num;

											} while (TagNameSet.Contains(name) || ChangedTagNameSet.Contains(name));
										}
									}
									else
									{
										num++;
									}

									tagName = StringTable.InsertTag_NewTag + num;
								}

								(tag as ITypeString).SetName(document.Manager, tagName);
								newTags.Add(tag);
							}
						}
					}
				}

				if (newTags.Count > 0)
				{
					List<int> newIndexes = new List<int>();
					for (int i = startIndex; i < startIndex + newTags.Count; i++)
					{
						newIndexes.Add(i);
					}
					// The new tags occupy a contiguous block from startIndex, so undo removes
					// exactly those indexes. The memento is pushed before InsertTags runs.
					RemoveManyTagMementos.RemoveManyTagMemento memento = new RemoveManyTagMementos.RemoveManyTagMemento(newIndexes);
					PushTagMemento(memento);

					InsertTags(newTags, startIndex);
					document.IsDirty = true;
				}

				ProgressBarPopup.Close();
			}
		}

		/// <summary>
		/// Rebuilds a seven-column line: columns before cic come from the tag, then the pasted
		/// fields, then the remaining columns from the tag. With cic 2 and text "3\t10", the result
		/// is Name, Type, 3, 10, Size2, Size3, Dynamic, joined by tabs.
		/// </summary>
		private String FormatTagLine(int cic, String clipboardText, TagWrapper tag)
		{
			const int Name = 0;
			const int Type = 1;
			const int Dimension = 2;
			const int Size1 = 3;
			const int Size2 = 4;
			const int Size3 = 5;
			const int Dynamic = 6;

			StringBuilder stringBuilder = new StringBuilder();

			if (tag == null || String.IsNullOrEmpty(clipboardText))
			{
				return stringBuilder.ToString();
			}

			String[] dataValues = clipboardText.Split('\t');

			for (int curIndex = 0; curIndex < cic; curIndex++)
			{
				switch (curIndex)
				{
					case Name: stringBuilder.Append(tag.Name); break;
					case Type: stringBuilder.Append(tag.Type); break;
					case Dimension: stringBuilder.Append(tag.Dimension); break;
					case Size1: stringBuilder.Append(tag.Size1); break;
					case Size2: stringBuilder.Append(tag.Size2); break;
					case Size3: stringBuilder.Append(tag.Size3); break;
					case Dynamic: stringBuilder.Append(tag.Dynamic); break;
				}

				stringBuilder.Append('\t');
			}

			for (int curIndex = cic; curIndex < cic + dataValues.Length; curIndex++)
			{
				stringBuilder.Append(dataValues[curIndex - cic]);
				// A tab follows each pasted field except the last one when it reaches or passes
				// the Dynamic column, which avoids a trailing separator.
				if (curIndex < Dynamic || curIndex < cic + dataValues.Length - 1)
				{
					stringBuilder.Append('\t');
				}
			}

			#region Fill remaining part
			for (int cE = cic + dataValues.Length; cE < 7; cE++)
			{
				switch (cE)
				{
					case Name: stringBuilder.Append(tag.Name); break;
					case Type: stringBuilder.Append(tag.Type); break;
					case Dimension: stringBuilder.Append(tag.Dimension); break;
					case Size1: stringBuilder.Append(tag.Size1); break;
					case Size2: stringBuilder.Append(tag.Size2); break;
					case Size3: stringBuilder.Append(tag.Size3); break;
					case Dynamic: stringBuilder.Append(tag.Dynamic); break;
				}

				if (cE < Dynamic)
				{
					stringBuilder.Append('\t');
				}
			}
			#endregion

			return stringBuilder.ToString();
		}
		#endregion

		#region Export methods

		private void Export()
		{
			if (document != null)
			{
				// A dirty document is exported only after the user accepts saving. The registered
				// handler is attached to the save, and choosing No exports nothing.
				if (document.IsDirty)
				{
					if (CustomMessageBox.Show(Window.GetWindow(this), StringTable.TView_ImportExport_Confirm_Text, StringTable.TView_Export_Confirm_Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.No)
					{
						document.RegisterSaved(new EventHandler(DetachSavedHandler));
						MenuCommand("Save");
					}
				}
				else
				{
					RunExportOnDispatcher();
				}
			}
		}

		private void RunExportOnDispatcher()
		{
			try
			{
				// Invoke runs ExportTags synchronously on the UI thread. Any exception is logged
				// with the export message instead of propagating.
				Dispatcher.Invoke(new Action(ExportTags));
			}
			catch (Exception e)
			{
				Logger.Log(LogLevel.MessageSeverity.Error, StringTable.Export_Message + " " + e.Message);
			}
		}
		#endregion
	}
}
