/*
 * Handles typing, drag-and-drop and reloading of embedded objects for the report's rich text box.
 * Typing takes a one-time backup copy of the document and marks it dirty. A drop of the current
 * selection refreshes the images inside it. LoadObjects walks the report document's charts, images
 * and data grids: each image replaces its placeholder text in the document, and each grid gets its
 * table created.
 */
namespace ReportEditor
{
	using ReportEditor.Objects;
	using System;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;

	public partial class ReportView
	{
		/// <summary>
		/// Counts the leading characters a and b share, then replaces the first occurrence of that
		/// shared prefix in a with all of b. For example, a "report1" and b "repair" share "rep",
		/// giving "repairort1". With no shared prefix the empty match sits at the start, so "abc"
		/// and "xyz" give "xyzabc".
		/// </summary>
		private string ReplaceCommonPrefix(string a, string b)
		{
			int i;
			for (i = 0; i < b.ToCharArray().Length; i++)
			{
				if (i >= a.ToCharArray().Length) break;
				if (a.ToCharArray()[i] != b.ToCharArray()[i]) break;
			}
			return new Regex(Regex.Escape(a.Substring(0, i))).Replace(a, b, 1);
		}

		/// <summary>
		/// Returns the text before the first '@', or the whole string if there is none.
		/// </summary>
		private string TextBeforeMarker(string a)
		{
			string result = string.Empty;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] == '@')
				{
					return result;
				}

				result += a[i];
			}

			return result;
		}

		private void HandleTextInput(object sender, TextCompositionEventArgs args)
		{
			// Input containing code 27 (escape) does not count as typing; empty input does.
			byte[] characters = System.Text.Encoding.ASCII.GetBytes(args.Text.ToCharArray());
			bool isTyping = true;
			if (characters.Length != 0)
			{
				for (int i = 0; i < characters.Length; i++)
				{
					if (characters[i] == 27)
					{
						isTyping = false;
						break;
					}
				}
			}

			if (!isRestoring)
			{
				isSyncing = true;
				// The ?? keeps the first backup, so later keystrokes don't overwrite the pre-edit
				// copy.
				backupDocument = backupDocument ?? reportDocument.CopyFlowDocument();
			}

			if (isTyping && isInitialized)
			{
				hasFailed = true;
				reportDocument.IsDirty = true;
				// Clearing isInitialized makes the dirty marking happen only on the first
				// keystroke after initialization.
				isInitialized = false;
			}
		}

		private void HandleReportDrop(object sender, DragEventArgs e)
		{
			if (rtbReport.Selection.IsEmpty) return;

			// Only proceeds when the dragged text equals the current selection's text.
			if (e.Data.GetData(DataFormats.Text)?.Equals(rtbReport.Selection.Text ?? "") != true)
			{
				return;
			}

			if (e.Source is TextElement || e.Source is FlowDocument)
			{
				var foundImages = reportDocument.GetImage(rtbReport.Selection.Start, rtbReport.Selection.End, false).Keys.ToList();
				// Updates the images only when the selection holds as many images as imageList.
				if (foundImages.Count > 0 && foundImages.Count == imageList.Count)
				{
					foreach (var image in foundImages)
					{
						reportDocument.GetRImageByName(image.Name).Update(image);
					}
				}
			}
		}

		public void CheckDropContainer()
		{
			if (dropContainer != null)
			{
				isUpdating = false;
				dropContainer = null;
				// Closes any compound undo step still open, so later edits aren't merged into it.
				if (undoManager.IsCompoundindDo)
				{
					undoManager.EndCompoundDo();
				}
			}
		}

		public RichTextBox RTBReport { get => rtbReport; set => rtbReport = value; }

		private void ResetState()
		{
		}

		public void LoadObjects(bool memento = false)
		{
			if (reportDocument != null)
			{
				if (reportDocument.Charts.Count > 0) LoadCharts(memento);
				if (reportDocument.Images.Count > 0) LoadImages(memento);
				if (reportDocument.DataGrids.Count > 0) LoadDataGrids(memento);
			}
		}

		public void LoadCharts(bool memento = false)
		{
			if (reportDocument != null)
				foreach (var ch in reportDocument.Charts)
					try
					{
						Convert.ToInt32(ch.Name.ToString().Substring(5));

					}
					catch { }
		}

		public void LoadImages(bool memento = false)
		{
			if (reportDocument != null)
				foreach (RImage rImage in reportDocument.Images)
				{
					var image = rImage.Image;
					int index;
					try
					{
						// Takes the number after the first five characters of the name, so
						// "Image3" gives 3; a name that doesn't parse falls back to 0.
						index = Convert.ToInt32(rImage.Name.ToString().Substring(5));
					}
					catch
					{
						index = 0;
					}

					string imgText = "\v<InsertImage" + index.ToString() + ">\v0";
					TextRange t = reportDocument.FindWordFromPosition(rtbReport.Document.ContentStart, imgText);

					if (t != null)
					{
						t.Text = "";
						reportDocument.InsertElement(image, t.Start, rtbReport.Document, rtbReport, false);
					}
				}

		}

		public void LoadDataGrids(bool memento = false)
		{
			if (reportDocument != null)
				foreach (var rDataGrid in reportDocument.DataGrids)
					rDataGrid.CreateTable(null);
		}
	}
}
