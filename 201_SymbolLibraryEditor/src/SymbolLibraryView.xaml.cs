/*
 * Lists the symbol files found in the symbol library folder and serves as the dock's content for
 * one SymbolLibraryDocument. The constructor stores the document and fills the list box at once,
 * keeping each file whose name ends in ".xaml" in any casing. The view owns the document:
 * disposing the view disposes the document and drops the reference. It also builds, on first use,
 * the property container passed as the sender when Selected is raised.
 */
using Editors;
using WPFHelpers.Controls.Symbol_Library;
using Kernel.Helpers;
using Kernel.Messages;
using SymbolLibraryEditor.Objects.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymbolLibraryEditor
{
    /// <summary>
    /// Interaction logic for SymbolLibraryView.xaml
    /// </summary>
    public partial class SymbolLibraryView : ScrollViewer, INotifyPropertyChanged
    {
        /// <summary>
        /// Entries are compared upper-cased and must include the leading dot, so "FOO.XAML" matches
        /// but "FOOXAML" does not.
        /// </summary>
        string[] acceptedExtension = { ".XAML" };

        /// <summary>
        /// The main document class.
        /// </summary>
        private SymbolLibraryDocument m_oDocument = null;
        private SymbolLibraryDocProperty _oViewDocProperty = null;
        private bool disposed = false;


        /// <summary>
        /// Constructs the view for the given document.
        /// </summary>
        public SymbolLibraryView(SymbolLibraryDocument document)
        {
            InitializeComponent();

            m_oDocument = document;
            // The list is filled once here; nothing else in this class calls update_symbols again.
            update_symbols();
        }

        private void update_symbols()
        {
            // GetFiles returns only the top level of the folder and throws if the folder does not
            // exist, which would make the constructor fail.
            string[] files = Directory.GetFiles(Paths.SymbolLibraryPath) as string[];
            // Clearing first lets a repeated call rebuild the list without duplicate items.
            lbxSymbols.Items.Clear();
            foreach (string thisfile in files)
            {
                if (IsValidExtension(thisfile))
                {
                    SymbolItem si = new SymbolItem(thisfile, "");
                    lbxSymbols.Items.Add(si);
                }
            }
        }

        public bool IsValidExtension(string file)
        {
            // Example: "C:\lib\Arrow.Xaml" upper-cases to a string ending in ".XAML" and matches,
            // while "Arrow.xaml.bak" does not.
            string temp = file.ToUpper().Clone() as string;
            for (int i = 0; i < this.acceptedExtension.Length; i++)
            {
                if (temp.EndsWith(this.acceptedExtension[i].ToUpper()))
                    return true;
            }
            return false;
        }

        public FrameworkElement Container => this;

        /// <summary>
        /// The as cast turns a document of any other type into null instead of throwing.
        /// </summary>
        public IDocument Document { get => m_oDocument; set => m_oDocument = value as SymbolLibraryDocument; }

        /// <summary>
        /// Updates the cached data in the view, as the underlying project
        /// element has changed. Should be called when the view is obtained
        /// from the associated document factory.
        /// </summary>
        public void UpdateData()
        {
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Dispatches the command to the appropriate function.
        /// </summary>
        /// <param name="cmd">Command to be handled.</param>
        public void MenuCommand(string cmd)
        {
            switch (cmd)
            {
                case "InsertImage":
                    break;
                case "DeleteImage":
                    break;
                default:
                    break;
            }
        }

        public int UndoCount => 0;

        public int RedoCount => 0;

        public void Undo()
        {
        }

        public void Redo()
        {
        }

        public void Highlight(EditorReference reference)
        {
        }

        public void CloseImageView()
        {
        }

        /// <summary>
        /// A property used for late highlight. Used on document load.
        /// </summary>
        public EditorReference LateHighlight
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #region - ISelectable -

        public event MouseButtonEventHandler Selected;

        public void OnSelected()
        {
            if (Selected != null)
                Selected(getPropertyForDoc(), null);
        }

        public void OnSelected(BoolEventArgs e)
        {
            if (Selected != null)
                Selected(getPropertyForDoc(), null);
        }

        public IPropertyContainer getPropertyForDoc()
        {
            // Built on first request from the document current at that moment and then reused, so
            // a later change of Document does not reach the cached container.
            if (_oViewDocProperty == null)
                _oViewDocProperty = new SymbolLibraryDocProperty(Document as SymbolLibraryDocument);
            return _oViewDocProperty;
        }

        #endregion

        #region - INotifyPropertyChanged Members -
        public event PropertyChangedEventHandler PropertyChanged;
        protected void SetChanged(string p)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(p));
        }

        #endregion

        #region - Destructors -

        /// <summary>
        /// Repeat calls do nothing because the disposed flag is already set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false the document is left untouched and only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                if (m_oDocument != null)
                {
                    m_oDocument.Dispose();
                    m_oDocument = null;
                }
            }

            disposed = true;
        }

        #endregion
    }
}
