using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// A combo box cell of a multi-tag viewer column. Its entries (ItemsForComboBox, key = their
    /// position) are the configured ones or, with IsDynamicItems, the values of the tags that
    /// DynamicItem's text names (the viewer fills them). SelectedItem and SelectedIndex are item
    /// expressions ("val" binds them to the row's tag).
    /// </summary>
    [DataContract(Name = "GItemComboBox", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemComboBox : AbstractItemGraphicObject
    {
        [DataMember(Name = "Format")]
        private GFont format = new GFont();

        [DataMember(Name = "SelectedItem")]
        private GItemExpr selectedItem = new GItemExpr();

        [DataMember(Name = "SelectedIndex")]
        private GItemExpr selectedIndex = new GItemExpr();

        [DataMember(Name = "Items")]
        private List<KeyValuePair<int, GItemComboBoxItem>> itemsForComboBox = new List<KeyValuePair<int, GItemComboBoxItem>>();

        [DataMember(Name = "IsDynamicItems")]
        private GPropBool isDynamicItems = new GPropBool(false);

        [DataMember(Name = "DynamicItem")]
        private GItem dynamicItem = new GItem();

        [DataMember(Name = "SelectionChanged", IsRequired = false)]
        private GItemLogic selectionChangedLogic;

        public GFont Format => format;

        public GItemExpr SelectedItem
        {
            get
            {
                InitExpr(selectedItem);
                return selectedItem;
            }
        }

        public GItemExpr SelectedIndex
        {
            get
            {
                InitExpr(selectedIndex);
                return selectedIndex;
            }
        }

        /// <summary>The entries, keyed by their position.</summary>
        public List<KeyValuePair<int, GItemComboBoxItem>> ItemsForComboBox => itemsForComboBox;

        public GPropBool IsDynamicItems => isDynamicItems;

        /// <summary>Its Text names the tags whose values are the entries (with IsDynamicItems).</summary>
        public GItem DynamicItem => dynamicItem;

        /// <summary>The logic run (with the row's value and index) when the selection changes.</summary>
        public GItemLogic SelectionChanged
        {
            get => RetrieveLogic(ref selectionChangedLogic, "SelectionChanged");
            set => selectionChangedLogic = value;
        }

        public void ExecuteSelectionChanged(ref object value, ref bool handled, int index)
        {
            ExecuteLogic(selectionChangedLogic, ref value, ref handled, index);
        }

        /// <summary>The row the viewer reads ComboItemsSource for.</summary>
        public int CurrentIndex { get; set; }

        /// <summary>Set when a refused e-signature cancelled the last selection change.</summary>
        public bool ChangedCanceledByEsign { get; set; }

        /// <summary>The entries as combo box items (content: the GItemComboBoxItem).</summary>
        public List<ComboBoxItem> ComboItemsSource => itemsForComboBox.Select(item => new ComboBoxItem { Content = item.Value }).ToList();

        public override string ObjectType => ConfigSuite.Internationalization.StringTable.ItemObject_Combobox;

        protected override IEnumerable<(string Name, GItemExpr Expr)> ItemExpressions => new[] { ("SelectedItem", selectedItem), ("SelectedIndex", selectedIndex) };

        protected override FrameworkElement CreateComponent()
        {
            ComboBox comboBox = new ComboBox();
            format.Load(comboBox);
            return comboBox;
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            isDynamicItems.RegisterOnPropertyChanged(PartChanged);
            dynamicItem.RegisterOnPropertyChanged(PartChanged);
            return true;
        }

        private void PartChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged(sender == isDynamicItems ? "IsDynamicItems" : "DynamicItem");
        }

        public override object Clone()
        {
            GItemComboBox clone = (GItemComboBox)base.Clone();
            clone.format = format.Clone() as GFont;
            clone.selectedItem = selectedItem.Clone() as GItemExpr;
            clone.selectedIndex = selectedIndex.Clone() as GItemExpr;
            clone.itemsForComboBox = itemsForComboBox.Select(item => new KeyValuePair<int, GItemComboBoxItem>(item.Key, new GItemComboBoxItem(item.Value.ItemValue))).ToList();
            clone.isDynamicItems = isDynamicItems.Clone() as GPropBool;
            clone.dynamicItem = dynamicItem.Clone() as GItem;
            return clone;
        }

        public override int CompareTo(object obj)
        {
            if (base.CompareTo(obj) != 0)
                return 1;
            GItemComboBox other = (GItemComboBox)obj;
            return other.isDynamicItems.Value == isDynamicItems.Value && other.dynamicItem.Text == dynamicItem.Text
                && other.itemsForComboBox.Select(item => item.Value.ItemValue).SequenceEqual(itemsForComboBox.Select(item => item.Value.ItemValue)) ? 0 : 1;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            format ??= new GFont();
            selectedItem ??= new GItemExpr();
            selectedIndex ??= new GItemExpr();
            itemsForComboBox ??= new List<KeyValuePair<int, GItemComboBoxItem>>();
            isDynamicItems ??= new GPropBool(false);
            dynamicItem ??= new GItem();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && isDynamicItems != null)
            {
                isDynamicItems.UnregisterOnPropertyChanged(PartChanged);
                dynamicItem.UnregisterOnPropertyChanged(PartChanged);
                foreach (KeyValuePair<int, GItemComboBoxItem> item in itemsForComboBox)
                    item.Value?.Dispose();
                itemsForComboBox.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
