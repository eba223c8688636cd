// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
	/// <summary>One entry of a completion list.</summary>
	public interface ICompletionData
	{
		ImageSource Image { get; }
		string Text { get; }
		object Content { get; }
		object Description { get; }
		double Priority { get; }
		void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
	}

	/// <summary>The list box inside a <see cref="CompletionList"/>.</summary>
	public class CompletionListBox : ListBox
	{
	}

	/// <summary>
	/// The list of completion entries with the selected one.
	/// </summary>
	public class CompletionList : Control
	{
		private readonly ObservableCollection<ICompletionData> completionData = new ObservableCollection<ICompletionData>();

		public CompletionList()
		{
			ListBox = new CompletionListBox();
			ListBox.ItemsSource = completionData;
		}

		/// <summary>Raised when the selected entry is to be inserted.</summary>
		public event EventHandler InsertionRequested;

		public IList<ICompletionData> CompletionData
		{
			get { return completionData; }
		}

		public CompletionListBox ListBox { get; private set; }

		public ICompletionData SelectedItem
		{
			get { return ListBox.SelectedItem as ICompletionData; }
			set { ListBox.SelectedItem = value; }
		}

		/// <summary>Asks for the selected entry to be inserted; nothing happens when none is selected.</summary>
		public void RequestInsertion(EventArgs e)
		{
			if (SelectedItem != null && InsertionRequested != null)
				InsertionRequested(this, e);
		}
	}

	/// <summary>
	/// The completion pop-up of a <see cref="TextArea"/>: the entry chosen replaces the text
	/// from <see cref="StartOffset"/> to <see cref="EndOffset"/>.
	/// </summary>
	public class CompletionWindow : Window
	{
		public CompletionWindow(TextArea textArea)
		{
			if (textArea == null)
				throw new ArgumentNullException("textArea");
			TextArea = textArea;
			StartOffset = EndOffset = textArea.Caret.Offset;
			CompletionList = new CompletionList();
			CompletionList.InsertionRequested += OnInsertionRequested;
			Content = CompletionList;
		}

		public TextArea TextArea { get; private set; }

		public CompletionList CompletionList { get; private set; }

		public int StartOffset { get; set; }

		public int EndOffset { get; set; }

		private void OnInsertionRequested(object sender, EventArgs e)
		{
			ICompletionData item = CompletionList.SelectedItem;
			Close();
			if (item != null)
				item.Complete(TextArea, new TextSegment { StartOffset = StartOffset, EndOffset = EndOffset }, e);
		}
	}
}
