/*
 * Lets the user build a list of logger source tags, starting from the project's configured runtime
 * logger tags, and hands it back through TagsFilter when OK is pressed. Text entered in tbTag is
 * added to lbTags as each change arrives, with a leading '@' dropped and duplicates skipped.
 * Per-item buttons remove entries. TagsFilter is written only on OK, so otherwise it stays the
 * empty list made in the constructor.
 */
namespace OutputTabs.Dialogs
{
    using ConfigSuite.ProjectSettings;
    using Editors.Controls;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for TagsLoggerFilterDlg.xaml
    /// </summary>
    public partial class TagsLoggerFilterDlg : Window
    {
        /// <summary>
        /// Read this after the dialog returns true; it is filled from lbTags only in
        /// OnOKButtonClick.
        /// </summary>
        public List<string> TagsFilter;

        public TagsLoggerFilterDlg()
        {
            InitializeComponent();

            TagsFilter = new List<string>();

            Loaded += OnLoaded;

            foreach (var tag in ProjectSettingsHandler.RuntimeLoggerSourceTagsConfigured)
            {
                var t = tag;

                // Dropping one leading '@' makes "@net" and "net" the same entry, so the Contains
                // check below skips the second.
                if (t.StartsWith('@'))
                {
                    t = t.Substring(1);
                }

                if (lbTags.Items.Contains(t))
                {
                    continue;
                }

                lbTags.Items.Add(t);
            }

            tbTag.GetTextObj().ValorChangedEvent += OnTextValorChanged;
        }


        private void OnTextValorChanged(object sender)
        {
            var tag = tbTag.NameTag;

            // Input that is flagged as invalid or is empty is ignored.
            if (tbTag.TPHasError)
            {
                return;
            }

            if (string.IsNullOrEmpty(tag))
            {
                return;
            }

            if (tag.StartsWith('@'))
            {
                tag = tag.Substring(1);
            }

            if (!lbTags.Items.Contains(tag))
            {
                lbTags.Items.Add(tag);
            }

            // Clearing the box readies it for the next tag; an empty value is rejected above.
            tbTag.NameTag = "";
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself, so focus is set only on the first load.
            Loaded -= OnLoaded;

            tbTag.GetFocus();
        }


        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            // The handler is unhooked first, so no further typed tags are added while the result
            // is collected.
            tbTag.GetTextObj().ValorChangedEvent -= OnTextValorChanged;

            TagsFilter.Clear();

            foreach (object item in lbTags.Items)
            {
                if (item == null)
                {
                    continue;
                }

                TagsFilter.Add(item.ToString());
            }

            DialogResult = true;

            Close();
        }


        private void RemoveTag(object sender, RoutedEventArgs e)
        {
            var cb = sender as Button;

            if (cb == null)
            {
                return;
            }

            if (cb.DataContext == null)
            {
                return;
            }

            // The button's DataContext is its list item, so the first entry with the same text is
            // removed; nothing happens if there is none.
            var tag = cb.DataContext.ToString();

            int idx = lbTags.Items.IndexOf(tag);

            if (idx < 0)
            {
                return;
            }

            lbTags.Items.RemoveAt(idx);
        }
    }
}
