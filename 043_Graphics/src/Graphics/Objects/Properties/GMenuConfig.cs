using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Media;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// The entries of a menu: a tree under TreeViewItems (the root stands for the menu itself),
    /// each with its text, click logic and hot key.
    /// </summary>
    [DataContract(Name = "GMenuConfig", Namespace = "Graphics.Objects.Properties")]
    public class GMenuConfig : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        [DataMember(Name = "TreeViewItems")]
        private GTreeItem treeViewItems = new GTreeItem();

        private Brush fontColor = Brushes.Black;
        private bool isCommonPropertyEqual = true;

        [OnDeserialized]
        private void OnMenuConfigDeserialized(StreamingContext context)
        {
            treeViewItems ??= new GTreeItem();
            AssociateParents();
        }

        /// <summary>The root of the entries.</summary>
        public GTreeItem TreeViewItems
        {
            get => treeViewItems;
            set
            {
                treeViewItems = value ?? new GTreeItem();
                AssociateParents();
                SetChanged(nameof(TreeViewItems));
            }
        }

        /// <summary>Every entry under the root, depth first (the root excluded).</summary>
        [Browsable(false)]
        public IEnumerable<GTreeItem> AllGTreeItems
        {
            get
            {
                Stack<GTreeItem> pending = new Stack<GTreeItem>();
                for (int i = treeViewItems.Items.Count - 1; i >= 0; i--)
                    pending.Push(treeViewItems.Items[i]);
                while (pending.Count > 0)
                {
                    GTreeItem item = pending.Pop();
                    yield return item;
                    for (int i = item.Items.Count - 1; i >= 0; i--)
                        pending.Push(item.Items[i]);
                }
            }
        }

        /// <summary>The colour of the entries' text (the menu's foreground).</summary>
        [Browsable(false)]
        public Brush FontColor
        {
            get => fontColor;
            set
            {
                fontColor = value;
                SetChanged(nameof(FontColor));
            }
        }

        /// <summary>The entry selected in the editor's menu tree (null when none).</summary>
        [Browsable(false)]
        public GTreeItem SelectedItem { get; set; }

        /// <summary>
        /// The path of the selected entry: its index under the root, then under that entry, and
        /// so on (empty when none is selected).
        /// </summary>
        [Browsable(false)]
        public List<int> SelectedItemIndex
        {
            get
            {
                List<int> path = new List<int>();
                for (GTreeItem item = SelectedItem; item?.Parent != null; item = item.Parent)
                    path.Insert(0, item.Parent.Items.IndexOf(item));
                return path;
            }
        }

        /// <summary>Selects the entry at the path (see SelectedItemIndex).</summary>
        public void SetSelectedItem(List<int> path)
        {
            GTreeItem item = treeViewItems;
            foreach (int index in path)
            {
                if (index < 0 || index >= item.Items.Count)
                    return;
                item = item.Items[index];
            }
            SelectedItem = item;
            SetChanged(nameof(SelectedItem));
        }

        /// <summary>Sets the Parent of every entry (it is not saved).</summary>
        public void AssociateParents()
        {
            treeViewItems.Parent = null;
            SetParents(treeViewItems);
        }

        private static void SetParents(GTreeItem parent)
        {
            foreach (GTreeItem child in parent.Items)
            {
                child.Parent = parent;
                SetParents(child);
            }
        }

        /// <summary>
        /// Follows the entries' logic so that a change of code is raised as a change of the
        /// configuration.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            foreach (GTreeItem item in AllGTreeItems)
            {
                item.Logic.RegisterOnPropertyChanged(OnLogicChanged);
                if (!subscribed)
                    item.Logic.RegisterOnPropertyChanging(OnLogicChanging);
            }
        }

        private void OnLogicChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged(nameof(TreeViewItems));
        }

        private void OnLogicChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging(nameof(TreeViewItems));
        }

        /// <summary>
        /// The menu as an HTML list for the web export: one &lt;li&gt; per entry, its link named
        /// and identified "_" + the entry's hash code (the click and language scripts find it so);
        /// the caller closes the list.
        /// </summary>
        public string GetHTMLMenuCode(string indent, string menuName, string webPath, System.Drawing.Font font, bool horizontal)
        {
            StringBuilder html = new StringBuilder();
            string color = fontColor is SolidColorBrush solid ? string.Format("#{0:X2}{1:X2}{2:X2}", solid.Color.R, solid.Color.G, solid.Color.B) : "#000000";
            html.Append(indent).Append("<ul id=\"").Append(menuName).Append("_menu\" class=\"")
                .Append(horizontal ? "menu menuHorizontal" : "menu menuVertical")
                .Append("\" style=\"font-family:").Append(font.FontFamily.Name)
                .Append("; font-size:").Append(font.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture))
                .Append("pt; color:").Append(color).Append(";\">\n");
            foreach (GTreeItem item in treeViewItems.Items)
                AppendItem(html, item, indent + "\t");
            return html.ToString();
        }

        private static void AppendItem(StringBuilder html, GTreeItem item, string indent)
        {
            string id = "_" + item.GetHashCode();
            html.Append(indent).Append("<li><a id=\"").Append(id).Append("\" name=\"").Append(id).Append("\" href=\"#\">")
                .Append(WebUtility.HtmlEncode(item.Value?.ToString() ?? string.Empty)).Append("</a>");
            if (item.Items.Count > 0)
            {
                html.Append('\n').Append(indent).Append("\t<ul class=\"sub-menu\">\n");
                foreach (GTreeItem child in item.Items)
                    AppendItem(html, child, indent + "\t\t");
                html.Append(indent).Append("\t</ul>\n").Append(indent);
            }
            html.Append("</li>\n");
        }

        public object Clone()
        {
            GMenuConfig clone = new GMenuConfig { fontColor = fontColor };
            clone.TreeViewItems = treeViewItems.Clone();
            return clone;
        }

        public int CompareTo(object obj)
        {
            return ReferenceEquals(obj, this) ? 0 : 1;
        }

        public void SetValue(object newValue, string propertyName)
        {
            if (newValue is GMenuConfig other)
                TreeViewItems = other.treeViewItems.Clone();
        }

        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get => isCommonPropertyEqual;
            set
            {
                if (isCommonPropertyEqual == value)
                    return;
                isCommonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError
        {
            get
            {
                foreach (GTreeItem item in AllGTreeItems)
                    if (item.Logic.HasError)
                        return true;
                return false;
            }
        }

        /// <summary>Checks the code of every entry; problems are appended to errors.</summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool result = true;
            foreach (GTreeItem item in AllGTreeItems)
            {
                if (item.Logic.HasError)
                {
                    errors.Add(new MessageData(string.Format("{0} {1}: {2}", objectName, propertyName, item.Value), fileName, (Kernel.Messages.EditorReference)null));
                    result = false;
                }
            }
            return result;
        }
    }
}
