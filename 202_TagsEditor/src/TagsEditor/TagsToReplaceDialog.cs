using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;

namespace TagsEditor
{
    /// <summary>
    /// Asked when a tags document with renamed tags is saved (TDocument.Save): lists each
    /// "old name -> new name" and lets the user replace the references in the project (Result
    /// true), save without replacing (false) or cancel the save (null). withAt: the names are tag
    /// references ("@Name"), otherwise members.
    /// </summary>
    public class TagsToReplaceDialog : Window
    {
        public bool? Result { get; private set; }

        public TagsToReplaceDialog(Dictionary<string, string> tagsToReplace, bool withAt)
        {
            Title = withAt ? StringTable.ReplaceTags_TagsList : StringTable.ReplaceTags_MembersList;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;

            var names = new ListBox { MaxHeight = 300, Margin = new Thickness(8) };
            foreach (KeyValuePair<string, string> entry in tagsToReplace)
                names.Items.Add(entry.Key + " -> " + entry.Value);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            buttons.Children.Add(MakeButton("Yes", true));
            buttons.Children.Add(MakeButton("No", false));
            buttons.Children.Add(MakeButton("Cancel", null));

            var content = new StackPanel();
            content.Children.Add(new TextBlock { Text = withAt ? StringTable.ReplaceTags_TagsList1 : StringTable.ReplaceTags_MemberList1, Margin = new Thickness(8) });
            content.Children.Add(names);
            content.Children.Add(buttons);
            Content = content;
        }

        private Button MakeButton(string text, bool? result)
        {
            var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(4, 0, 0, 0), IsCancel = result == null, IsDefault = result == true };
            button.Click += (sender, e) => { Result = result; Close(); };
            return button;
        }
    }
}
