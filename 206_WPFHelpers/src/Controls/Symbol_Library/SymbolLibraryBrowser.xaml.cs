/*
 * Shows a picker window for symbol files stored in category subfolders of the symbol library
 * folder. The constructor builds a tree with a "Categories" root and one node per subfolder, then
 * fills the list with the .XAML files of the requested category, or of the first one, sorted by
 * title. Clicking a category, or releasing a key in the tree, refills the list; a load counter
 * makes an older fill stop once a newer one starts. Enter, double-click or the button copy the
 * selected item into SelectedSymbol, set DialogResult and close; closing disposes the loaded
 * items.
 */
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPFHelpers.Controls.Symbol_Library
{
    /// <summary>
    /// Interaction logic for SymbolLibraryBrowser.xaml
    /// </summary>
    public partial class SymbolLibraryBrowser : Window
    {
        #region Fields

        /// <summary>
        /// File-name suffixes accepted by IsValidExtension, compared after upper-casing both sides.
        /// </summary>
        private readonly string[] _patterns = { ".XAML" };

        /// <summary>
        /// Bound to the list box; set to null on close, which a running fill checks so it can stop.
        /// </summary>
        private ObservableCollection<SymbolItem> _symbols = new();
        /// <summary>
        /// Path of the symbol to preselect, compared with each loaded item's Path.
        /// </summary>
        private string _symbolSelected;
        /// <summary>
        /// Root node of the tree; every category node is added under it.
        /// </summary>
        private TreeViewItem _svc;
        /// <summary>
        /// Item whose Path matched _symbolSelected during a fill; OnWindowLoaded selects it.
        /// </summary>
        private SymbolItem _symbolItem;
        /// <summary>
        /// Incremented by every AddItemsToCategory call so an earlier call can tell it has been
        /// replaced.
        /// </summary>
        private int _loadVersion;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public SymbolLibraryBrowser(string symbolSelected, string categorySelected)
        {
            InitializeComponent();
            Loaded += OnWindowLoaded;
            _symbolSelected = symbolSelected;
            Closed += OnWindowClosed;
            ConfigurationHelper.SetWindowImage(this, "Suite");
            // The first fill runs here, before Loaded fires, so _symbolItem is already known when
            // OnWindowLoaded selects it.
            Content_Symbols(categorySelected);
        }

        /// <summary>
        /// Event-Method for the 'Loaded'-Event of the window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Arguments of the event.</param>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            if (_symbolItem != null)
                lbxSymbols.SelectedItem = _symbolItem;
            lbxSymbols.ScrollIntoView(_symbolItem);
            lbxSymbols.Focus();
        }

        /// <summary>
        /// Sets initial Items to the TreeView.
        /// </summary>
        private void Content_Symbols(string categorySelected)
        {
            _svc = new TreeViewItem { Header = "Categories" };
            _svc.IsExpanded = true;
            tvItems.Items.Add(_svc);

            // Headers are the bare folder names; OnPreviewMouseDown and OnKeyUp append them
            // directly to SymbolLibraryPath to rebuild the folder path.
            var directories = Directory.GetDirectories(Paths.SymbolLibraryPath);

            if (string.IsNullOrEmpty(categorySelected) && directories.Length > 0)
            {
                // With no category given, the first folder returned wins; for folders "Arrows" and
                // "Boxes" in that order, "Arrows" is selected. An empty library adds no nodes and
                // leaves the list empty.
                categorySelected = Path.GetFileName(directories[0]);
            }

            string[] dir = directories;
            for (int i = 0; i < dir.Length; i++)
            {
                var directory = dir[i];

                AddCategory(directory, categorySelected);
            }
        }

        /// <summary>
        /// Adds single category from tree.
        /// </summary>
        /// <param name="directory"></param>
        private void AddCategory(string directory, string categorySelected)
        {
            var tvi = new TreeViewItem { Header = Path.GetFileName(directory) };
            tvi.PreviewMouseDown += OnPreviewMouseDown;

            // Case-sensitive match on the folder name; only the matching node is selected and
            // loaded.
            if (tvi.Header.ToString().Equals(categorySelected))
            {
                tvi.IsSelected = true;
                AddItemsToCategory(directory);
            }

            _svc.Items.Add(tvi);
        }

        /// <summary>
        /// Writes items for selected category.
        /// </summary>
        /// <param name="e"></param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Runs on every mouse-down on a category node, so clicking the current category
            // reloads it.
            if (!(sender is TreeViewItem) || ((TreeViewItem)sender).Header == null)
                return;

            var category = ((TreeViewItem)sender).Header.ToString();

            var dir = Paths.SymbolLibraryPath + category;

            lbxSymbols.Focus();

            if (!Directory.Exists(dir))
                return;

            AddItemsToCategory(dir);
        }

        /// <summary>
        /// Adds items to category.
        /// </summary>
        /// <param name="dir"></param>
        private void AddItemsToCategory(string dir)
        {
            // Captured before any message pumping, so a load started during DoEvents gives a
            // different number.
            var version = ++_loadVersion;
            var files = Directory.GetFiles(dir);
            _symbols.Clear();
            lbxSymbols.ItemsSource = _symbols;
            // This local shadows System.IO.Path, hence the qualified call; it holds the category
            // folder name passed to each SymbolItem.
            var Path = System.IO.Path.GetFileName(dir);
            var items = new List<SymbolItem>();

            for (var i = 0; i < files.Length; i++)
            {
                var file = files[i];

                if (!IsValidExtension(file))
                {
                    continue;
                }

                var item = new SymbolItem(file, Path);

                items.Add(item);
            }

            // Sorted first so items enter the bound collection already in title order.
            items.Sort(CompareByTitle);

            foreach (var symbol in items)
            {
                // Pumps pending UI messages between items; input handled here may start another
                // load or close the window, which the check below detects before adding more.
                WPFHelper.DoEvents();

                if (_symbols == null || version != _loadVersion)
                    return;

                _symbols.Add(symbol);

                // If several items match, the last one is kept.
                if (!string.IsNullOrEmpty(_symbolSelected))
                {
                    if (symbol.Path.Equals(_symbolSelected))
                    {
                        _symbolItem = symbol;
                    }
                }
            }
        }

        /// <summary>
        /// Event-Method for the 'Closed'-Event of the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            Loaded -= OnWindowLoaded;
            // Each item is disposed and removed from the front until none remain; nulling the
            // collection afterwards makes any fill still pumping messages exit.
            while (_symbols.Count > 0)
            {
                _symbols[0].Dispose();
                _symbols.RemoveAt(0);
            }
            _symbols = null;
            _symbolItem = null;
        }

        /// <summary>
        /// Path to the selected file.
        /// </summary>
        public string FilePath { get; set; } = "";

        /// <summary>
        /// Gets the selected symbol.
        /// </summary>
        public SymbolItem SelectedSymbol { get; set; }

        /// <summary>
        /// return true if the extension is valid.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool IsValidExtension(string file)
        {
            // Upper-casing makes the suffix test case-insensitive: "Arrow.xaml" becomes
            // "ARROW.XAML", which ends with ".XAML".
            var UpperedFile = file.ToUpper().Clone() as string;

            for (var i = 0; i < _patterns.Length; i++)
            {
                if (UpperedFile.EndsWith(_patterns[i].ToUpper()))
                    return true;
            }

            return false;
        }

        #region CS_Events

        /// <summary>
        /// Event-method called when the button was clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            OnQuitDialog();
        }

        /// <summary>
        /// Event-method called when item inside the ListBox was DoubleClicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemsDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            OnQuitDialog();
        }

        /// <summary>
        /// Event-methode called if user presses key inside the ListBox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (lbxSymbols.SelectedItem != null)
                {
                    OnQuitDialog();
                }
            }
        }

        /// <summary>
        /// Sets the DialogValues an closes the window.
        /// </summary>
        private void OnQuitDialog()
        {
            // With nothing selected, SelectedSymbol keeps its earlier value, which may have been
            // set from outside through its public setter.
            if (lbxSymbols.SelectedIndex >= 0)
                SelectedSymbol = (SymbolItem)lbxSymbols.SelectedItem;

            // True only for a symbol with a non-empty Path. Setting DialogResult requires the
            // window to have been opened with ShowDialog.
            DialogResult = SelectedSymbol == null ? false : !string.IsNullOrEmpty(SelectedSymbol.Path);

            Close();
        }

        /// <summary>
        /// Called if from the window a key was pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Jumps to the first item whose title starts with the key name, which is the
            // upper-case letter, so pressing A finds "Arrow" but not "arrow".
            if (e.Key >= Key.A && e.Key <= Key.Z)
            {
                foreach (SymbolItem _symbol in lbxSymbols.Items)
                {
                    if (_symbol.Title.StartsWith(e.Key.ToString()))
                    {
                        lbxSymbols.SelectedItem = _symbol;
                        lbxSymbols.ScrollIntoView(_symbol);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes directory changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Makes keyboard moves in the tree load the newly selected category. For the root node
            // the built path is checked by Directory.Exists, and nothing loads when no such folder
            // exists.
            if (!(sender is TreeView))
            {
                return;
            }

            if (((TreeView)sender).SelectedItem == null)
            {
                return;
            }

            // The cast holds for the nodes built in this class, which are all TreeViewItem
            // objects.
            if (((TreeViewItem)((TreeView)sender).SelectedItem).Header == null)
            {
                return;
            }

            var dir = ((TreeViewItem)((TreeView)sender).SelectedItem).Header.ToString();

            var Dir = Paths.SymbolLibraryPath + dir;

            if (!Directory.Exists(Dir))
            {
                return;
            }

            AddItemsToCategory(Dir);
        }

        /// <summary>
        /// Shared comparer that AddItemsToCategory uses to sort items by Title.
        /// </summary>
        public static readonly IComparer<SymbolItem> CompareByTitle = new CompareByTitleCls();

        private class CompareByTitleCls : IComparer<SymbolItem>
        {
            public int Compare(SymbolItem x, SymbolItem y)
            {
                // A null on either side, or the same instance, compares as equal; otherwise the
                // titles are compared with string.CompareTo, so "Arrow" against "Box" gives a
                // negative result.
                if (x == null)
                    return 0;
                if (y == null)
                    return 0;
                if (x == y)
                    return 0;
                else
                    return x.Title.CompareTo(y.Title);
            }
        }
        #endregion
    }
}
