/*
 * A dialog window that lists tag names and hands back the one the user picks. The constructor
 * fills the list box from the shared TagPickerFeeder, and the search button or Enter in the text
 * box filters that list. Double-clicking an item, pressing plain Enter on it, or clicking OK all
 * go through Assign. Assign stores the chosen name in TagSelected and closes the window with
 * DialogResult true, while Cancel closes it with false.
 */
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ConfigSuite;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagBrowser.xaml
    /// </summary>
    public partial class TagBrowser : Window
    {
        private Dictionary<string, string> dict = new Dictionary<string, string>();
        /// <summary>
        /// Stays null when the constructor gets no filter, and is passed on to the feeder
        /// unchanged.
        /// </summary>
        private HashSet<String> _filter;
        private string _tagSelected;

        public TagBrowser(HashSet<String> filter = null, List<string> blockedTagDocuments = null)
        {
            InitializeComponent();

            if (filter != null)
                _filter = filter;

            tbTag.Focus();

            // The feeder is a single shared instance, filled from every tag manager with the
            // optional filter and blocked document list, either of which may be null.
            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, _filter, blockedTagDocuments);
            foreach (var item in TagPickerFeeder.Instance.Feeder)
            {
                // Each name is wrapped in a TextBlock inside the item, and Assign reads the name
                // back from that TextBlock, so changing this content shape breaks Assign.
                var lItem = new ListBoxItem();

                var lTextBlock = new TextBlock();
                lTextBlock.Text = item.Name;

                lItem.Content = lTextBlock;
                lItem.AddHandler(Control.MouseDoubleClickEvent,
                    new MouseButtonEventHandler(ListBoxItem_MouseDoubleClick));
                lItem.AddHandler(KeyUpEvent, new KeyEventHandler(ListBoxItem_KeyUp));
                lbxTags.Items.Add(lItem);
            }

            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Editors");
        }

        public string TagSelected
        {
            get
            {
                return _tagSelected;
            }

            set
            {
                _tagSelected = value;
            }
        }

        /// <summary>
        /// Builds a new list on every get: six fixed entries, then UDT names taken from the viewer
        /// source at runtime or from the editor's TagManager otherwise.
        /// </summary>
        public IList<string> TagTypes
        {
            get
            {
                IList<string> lTypes = new List<string>();
                lTypes.Add("All");
                lTypes.Add("Boolean");
                lTypes.Add("Integer");
                lTypes.Add("Float");
                lTypes.Add("String");
                lTypes.Add("DateTime");

                if (RuntimeConfiguration.Program.IsRuntime)
                    foreach (var item in ViewerTagManager.GetUDTs())
                        lTypes.Add(item);
                else
                    foreach (var item in TagManager.UDTList)
                        lTypes.Add(item);
                return lTypes;
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Filters the list box's default view by the text in tbTag and the type chosen in
            // cbxType.
            new Controls_Old.Filters_Old.TagListFilter(CollectionViewSource.GetDefaultView(lbxTags.Items), tbTag,
                cbxType.SelectedValue.ToString());
        }

        private void Assign()
        {
            // With nothing selected the index is -1, so the result is an empty string but
            // DialogResult is still true, and callers must check for an empty name.
            if (lbxTags.SelectedIndex >= 0)
            {
                var lTextBlock = (((ListBoxItem) lbxTags.SelectedItem).Content as TextBlock);
                _tagSelected = lTextBlock.Text.ToString();
            }
            else
                _tagSelected = "";

            DialogResult = true;
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Assign();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void tbTag_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box runs a search rather than confirming a tag.
            if (e.Key == Key.Enter) btnSearch_Click(sender, e);
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Assign();
        }

        private void ListBoxItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter held with Ctrl, Shift or Alt does not confirm.
            if (Keyboard.Modifiers == ModifierKeys.None)
                if (e.Key == Key.Enter)
                    Assign();
        }
    }
}
