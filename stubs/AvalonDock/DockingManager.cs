// Stand-in for AvalonDock 1.3 (outside library, not served by NuGet here): only the members this product calls.
// The product's own part of DockingManager is in 051_AvalonDock/src/AvalonDock/DockingManager*.cs.
using System;
using System.ComponentModel;
using System.Windows;

namespace AvalonDock
{
	public partial class DockingManager
	{
		private EventHandler<CancelEventArgs> documentClosingHandler;
		private EventHandler documentClosedHandler;
		private EventHandler documentSelectedHandler;
		private EventHandler activeContentChangedHandler;
		private EventHandler activeDocumentChangedHandler;
		private ManagedContent activeDocument;

		public static readonly DependencyProperty ActiveContentProperty =
			DependencyProperty.Register("ActiveContent", typeof(ManagedContent), typeof(DockingManager),
				new FrameworkPropertyMetadata(null, OnActiveContentPropertyChanged));

		private static readonly DependencyPropertyKey OInaqIeMRMd =
			DependencyProperty.RegisterReadOnly("DockableContents", typeof(ManagedContentCollection<DockableContent>), typeof(DockingManager),
				new FrameworkPropertyMetadata(null, null, PassThroughValue));

		public static readonly DependencyProperty DockableContentsProperty = OInaqIeMRMd.DependencyProperty;

		public DockingManager()
		{
			DockableContents = new ManagedContentCollection<DockableContent>(this);
			Documents = new ManagedContentCollection<DocumentContent>(this);
			Documents.CollectionChanged += OnContentsChanged;
		}

		/// <summary>Raised with the selected document as sender (see SelectDocument).</summary>
		public event EventHandler OnDocumentSelected
		{
			add { documentSelectedHandler += value; }
			remove { documentSelectedHandler -= value; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The documents this manager holds.</summary>
		public ManagedContentCollection<DocumentContent> Documents { get; private set; }

		/// <summary>The pane that new documents go to.</summary>
		public DocumentPane MainDocumentPane { get; set; }

		/// <summary>The last content in a <see cref="DocumentPane"/> that was active.</summary>
		public ManagedContent ActiveDocument
		{
			get { return activeDocument; }
			set
			{
				if (ReferenceEquals(activeDocument, value))
					return;
				activeDocument = value;
				RaisePropertyChanged("ActiveDocument");
				if (activeDocumentChangedHandler != null)
					activeDocumentChangedHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>Hides a dockable content: it leaves the managed contents unless the product's rules keep it.</summary>
		public void Hide(DockableContent content)
		{
			content.State = DockableContentState.Hidden;
			if (ReferenceEquals(ActiveContent, content))
				ActiveContent = null;
			UnregisterDockableContent(content);
		}

		public void Dispose()
		{
			Documents.CollectionChanged -= OnContentsChanged;
			documentClosingHandler = null;
			documentClosedHandler = null;
			documentSelectedHandler = null;
			activeContentChangedHandler = null;
			activeDocumentChangedHandler = null;
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>Puts the documents that no pane of this manager holds into the main document pane.</summary>
		private void UpdateDocumentsPane()
		{
			if (MainDocumentPane == null)
				return;
			foreach (DocumentContent document in Documents)
			{
				if (IsForeignDocument(document) && LogicalTreeHelper.GetParent(document) == null)
					AddToMainDocumentPane(document);
			}
		}
	}
}
