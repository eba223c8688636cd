using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;

namespace ListBoxScripting
{
    /// <summary>
    /// Script-facing wrapper over a GListBox (as ComboBoxAdapter over a GComboBox): reads and
    /// changes go through the list box's dispatcher.
    /// </summary>
    internal class ScriptListBox : RotatableScripts.ScriptRotatableObject, IListBox
    {
        private readonly GListBox gListBox;

        public ScriptListBox(GListBox listBox) : base(listBox)
        {
            gListBox = listBox;
        }

        /// <summary>The WPF list box: first child of the object's grid (wrapped or not).</summary>
        private ListBox GetListBox()
        {
            Grid grid = gListBox.Component as Grid ?? (gListBox.Component as ContentControl)?.Content as Grid;
            return grid != null && grid.Children.Count > 0 ? grid.Children[0] as ListBox : null;
        }

        private T OnDispatcher<T>(Func<T> read, T fallback)
        {
            T result = fallback;
            gListBox.Component.Dispatcher.Invoke(() =>
            {
                try { result = read(); } catch { }
            });
            return result;
        }

        private void OnDispatcher(Action action)
        {
            gListBox.Component.Dispatcher.Invoke(() =>
            {
                try { action(); } catch { }
            });
        }

        public List<string> Items => OnDispatcher(() =>
        {
            var list = new List<string>();
            ListBox listBox = GetListBox();
            if (listBox != null)
                foreach (object item in listBox.Items)
                    list.Add(((item as ListBoxItem)?.Content ?? item ?? "").ToString());
            return list;
        }, new List<string>());

        public int SelectedIndex
        {
            get => OnDispatcher(() => GetListBox()?.SelectedIndex ?? -1, -1);
            set => OnDispatcher(() =>
            {
                if (!gListBox.IsSubscribed)
                    gListBox.SelectedIndex.OnOpenValue = value.ToString();
                else if (GetListBox() is ListBox listBox)
                    listBox.SelectedIndex = value;
            });
        }

        public string SelectedText
        {
            get => OnDispatcher(() => ((GetListBox()?.SelectedItem as ListBoxItem)?.Content ?? "").ToString(), "");
            set => OnDispatcher(() =>
            {
                if (!gListBox.IsSubscribed)
                {
                    gListBox.SelectedText.OnOpenValue = value;
                    return;
                }
                ListBox listBox = GetListBox();
                if (listBox == null)
                    return;
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    if ((listBox.Items[i] as ListBoxItem)?.Content?.ToString() == value)
                    {
                        listBox.SelectedIndex = i;
                        return;
                    }
                }
            });
        }

        public void InsertItem(string item) => OnDispatcher(() => gListBox.InsertRuntimeItems(item, "", false, false));

        public void InsertItemsFromTag(string tag) => OnDispatcher(() => gListBox.InsertRuntimeItems(tag, "", true, false));

        public void InsertItemsFromTag(string tag, bool isScreenTag) => OnDispatcher(() => gListBox.InsertRuntimeItems(tag, "", true, isScreenTag));

        public void InsertItemsFromTag(string tag, string member) => OnDispatcher(() => gListBox.InsertRuntimeItems(tag, member, true, false));

        public void InsertItemsFromTag(string tag, string member, bool isScreenTag) => OnDispatcher(() => gListBox.InsertRuntimeItems(tag, member, true, isScreenTag));

        public void RemoveSelectedItem() => OnDispatcher(() => gListBox.RemoveSelectedItem());

        public void RemoveItem(int index) => OnDispatcher(() => gListBox.RemoveItemAt(index));

        public void RemoveAllItems() => OnDispatcher(() => gListBox.RemoveAllItems());

        /// <summary>The list's text colour as "#RRGGBB"; setting it recolours the list and its items.</summary>
        public string FontColor
        {
            get
            {
                return gListBox.Component.Dispatcher.Invoke(() =>
                {
                string text = new BrushConverter().ConvertToString(gListBox.Foreground.SelectedBrush) ?? "";
                return text.Length > 3 ? "#" + text.Substring(3) : text;
                });
            }
            set => OnDispatcher(() =>
            {
                var brush = new BrushConverter().ConvertFromString(value) as SolidColorBrush;
                gListBox.Foreground.SelectedBrush = brush;
                if (GetListBox() is ListBox listBox)
                {
                    listBox.Foreground = brush;
                    foreach (object item in listBox.Items)
                        if (item is ListBoxItem listItem)
                            listItem.Foreground = brush;
                }
            });
        }
    }
}
