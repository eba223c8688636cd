/*
 * Moves the tunneling view's focus to a referenced location, keeps the From/To group lists
 * notified when a group is renamed, and imports tunnel items from a CSV file. Highlight selects a
 * grid row and, depending on the reference info, selects text inside that row's expression box.
 * ImportCsv walks the file through three stages (a version header, an enable block, then item
 * rows) and merges new items into Settings.Items inside one compound undo step.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Editors.Controls;

using Kernel.Helpers;
using Kernel.Messages;

using Microsoft.Win32;

namespace TunnelingEditor
{
	/// <summary>
	/// Interaction logic for TunView.xaml
	/// </summary>
	public partial class TunView : ScrollViewer, INotifyPropertyChanged
	{
		public void Highlight(EditorReference reference)
		{
			TunnelingEditorReference tunReference = reference as TunnelingEditorReference;
			if (tunReference != null)
			{
				if (tunReference.Flag)
				{
					if (tunReference.Line > -1)
					{
						dgTunItem.SelectedIndex = tunReference.Line;
						// "Left Item" maps to grid column 1 and "Right Item" to column 3; Column
						// and Length give the selection start and length inside that cell's
						// expression box. If the cell or box lookup returns null, only the row
						// selection happens.
						if (reference.GetReferenceInfo().Equals("Left Item"))
						{
							DataGridCell c = WPFHelpers.MockHelper.Mock.GetCell(dgTunItem, tunReference.Line, 1);
							if (c != null)
							{
								ExpressionBox es = WPFHelpers.MockHelper.Mock.FindVisualChild<ExpressionBox>(c);
								if (es != null)
								{
									es.SelectText(tunReference.Column, tunReference.Length);
								}
							}
						}
						else if (reference.GetReferenceInfo().Equals("Right Item"))
						{
							DataGridCell c = WPFHelpers.MockHelper.Mock.GetCell(dgTunItem, tunReference.Line, 3);
							if (c != null)
							{
								ExpressionBox es = WPFHelpers.MockHelper.Mock.FindVisualChild<ExpressionBox>(c);
								if (es != null)
								{
									es.SelectText(tunReference.Column, tunReference.Length);
								}
							}
						}
					}
				}
				else if (reference.GetReferenceInfo().Equals("Enable"))
				{
					BControl.FocusTagExpression();
				}
			}
		}

		public void updateFromTo(string oldName, string newName)
		{
			// A matching From or To group is renamed to newName. When oldName does not match
			// GroupTo, both list notifications are raised.
			if (oldName == GroupFrom)
			{
				RaisePropertyChanged("FromGroups");
				GroupFrom = newName;
			}
			if (oldName == GroupTo)
			{
				RaisePropertyChanged("ToGroups");
				GroupTo = newName;
			}
			else
			{
				RaisePropertyChanged("FromGroups");
				RaisePropertyChanged("ToGroups");
			}
		}

		private void ImportCsv()
		{
			StreamReader sr = null;
			bool success = false;
			try
			{
				OpenFileDialog ofd = new OpenFileDialog();
				ofd.InitialDirectory = Paths.TunnelingPath;
				ofd.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
				var result = ofd.ShowDialog();
				if (result == true)
				{
					sr = new StreamReader(new FileStream(ofd.FileName, FileMode.Open, FileAccess.Read));

					String line = sr.ReadLine();

					// Every insert below joins one undo step; the catch block also ends it, so a
					// parse error still closes the step.
					undoHistory.BeginCompoundDo();

					int lineIndex = 0;
					string failReason = "";
					while (line != null)
					{
						// lineIndex selects the stage: 0 is the header, 1 is the enable block, and
						// 2 or more are item rows.
						if (lineIndex == 0)
						{
							StringLine sLine = new StringLine(line, ProjectSettingsHandler.ExportSeparator[0]);
							// Element 1 of the header is the file's version. Setting line to null
							// ends the loop and records why.
							if (new ConfigSuite.Configuration.Version().CanImportFile(sLine.GetElement(1)))
							{
								line = sr.ReadLine();
								lineIndex = lineIndex + 1;
							}
							else
							{
								line = null;
								failReason = ". " + StringTable.ImportFailed_Version;
							}
						}
						else if (lineIndex == 1)
						{
							line = sr.ReadLine();
							line = sr.ReadLine();
							document.Enable = new StringLine(line, ProjectSettingsHandler.ExportSeparator[0]).GetElement(0).ToString();

							int count = 0;
							while (count < 3)
							{
								line = sr.ReadLine();
								count = count + 1;
							}
							lineIndex = lineIndex + 1;
						}
						else
						{
							TunItem newItem = new TunItem();
							StringLine sLine = new StringLine(line, ProjectSettingsHandler.ExportSeparator[0]);

							// Parsing is case-insensitive; an unknown direction throws and ends
							// the import through the catch. A lone space in a tag column means an
							// empty tag.
							newItem.Direction = (TunDirection)Enum.Parse(typeof(TunDirection), sLine.GetElement(1), true);
							newItem.TagLeft = 
								sLine.GetElement(0).Equals(" ") ? 
									"" : 
									sLine.GetElement(0);
							newItem.TagRight = 
								sLine.GetElement(2).Equals(" ") ? 
									"" : 
									sLine.GetElement(2);

							if (!newItem.IsBlankItem)
							{
								bool exists = false;
								foreach (TunItem item in Settings.Items)
								{
									// An item counts as a duplicate when both its left and right
									// tags match an existing item.
									if (item.TagLeft.Equals(newItem.TagLeft) && item.TagRight.Equals(newItem.TagRight))
									{
										exists = true;
										break;
									}
								}

								if (!exists)
								{
									// The new item goes ahead of a trailing blank row, so the
									// blank row stays last.
									if (Settings.Items[Settings.Items.Count - 1].IsBlankItem)
									{
										Settings.Items.Insert(Settings.InternalItems.Count - 1, newItem);
									}
									else
									{
										Settings.Items.Add(newItem);
									}
									success = true;
								}
							}

							line = sr.ReadLine();
						}
					}

					undoHistory.EndCompoundDo();

					// The failure is logged only when no item was added, using the file name after
					// the last backslash plus any version reason.
					if (!success)
					{
						string importedFile = ofd.FileName.Split('\\').Last();
						MessageData messageData = new MessageData(String.Format(StringTable.Tun_ImportFail, importedFile) + failReason, Document.Name, null, Document.Path);
						Logger.Log(LogLevel.MessageSeverity.Error, messageData);
					}
				}
			}
			catch (Exception e)
			{
				WPFHelpers.MockHelper.Mock.notification.Show(Window.GetWindow(this), StringTable.Import_ErrorMessage + e.Message);
				undoHistory.EndCompoundDo();
			}
			finally
			{
				// The reader is closed on every path, including dialog cancel and exceptions.
				if (sr != null)
				{
					sr.Close();
				}
			}
		}
	}
}
