// Stand-in for Aga.Controls.Tree (the WPF TreeList of Aga.Controls; outside library, not served by
// NuGet here): only the types and members the DataWatcher calls. The rows are kept for real; the
// look is a plain ListView with a GridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Aga.Controls.Tree
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);
        bool HasChildren(object parent);
        object NewNode();
        object NewNode(object fakeTag, string tagName, bool isEnabled, string timeStamp, Type fakeTagType);
    }

    public class ObservableCollectionAdv<T> : ObservableCollection<T>
    {
        public void RemoveRange(int index, int count)
        {
            for (int i = 0; i < count && index < Count; i++)
                RemoveAt(index);
        }

        public void InsertRange(int index, IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                Insert(index++, item);
        }
    }

    public class TreeNode : INotifyPropertyChanged
    {
        private bool _isExpanded;

        public TreeNode(TreeList tree, object tag)
        {
            Tree = tree;
            Tag = tag;
        }

        public TreeList Tree { get; }
        public object Tag { get; set; }
        public TreeNode Parent { get; internal set; }
        public Collection<TreeNode> Children { get; } = new Collection<TreeNode>();
        public bool IsExpanding { get; internal set; }
        public bool IsExpandedOnce { get; set; }

        public int Level => Parent == null ? 0 : Parent.Level + 1;

        public bool HasChildren => Children.Count > 0 || (Tree != null && Tree.Model != null && Tree.Model.HasChildren(Tag));

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged -= handler;
            PropertyChanged += handler;
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class TreeList : ListView
    {
        public static readonly DependencyProperty NodesFilterProperty =
            DependencyProperty.Register(nameof(NodesFilter), typeof(object), typeof(TreeList));

        private readonly TreeNode _root;
        private ITreeModel _model;

        public TreeList()
        {
            _root = new TreeNode(this, null) { IsExpanded = true };
            View = new GridView();
            ItemsSource = Rows;
        }

        public object NodesFilter
        {
            get { return GetValue(NodesFilterProperty); }
            set { SetValue(NodesFilterProperty, value); }
        }

        public GridViewColumnCollection Columns => ((GridView)View).Columns;

        /// <summary>The visible rows, in display order.</summary>
        public ObservableCollectionAdv<TreeNode> Rows { get; } = new ObservableCollectionAdv<TreeNode>();

        /// <summary>The top-level nodes.</summary>
        public Collection<TreeNode> Nodes => _root.Children;

        public bool AllowAddSubtrExpansion { get; set; } = true;

        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                CleanRows();
            }
        }

        /// <summary>Empties the tree and leaves one blank top-level row (the model's new node).</summary>
        public void CleanRows()
        {
            Rows.Clear();
            _root.Children.Clear();
            if (_model == null)
                return;
            var blank = new TreeNode(this, _model.NewNode()) { Parent = _root };
            _root.Children.Add(blank);
            Rows.Add(blank);
        }

        public void RefreshItens()
        {
            Items.Refresh();
        }

        /// <summary>Adds a row for a tag before the given row, at its level.</summary>
        public TreeNode AddChildren(TreeNode node, string tagName, object tag, int rowType, string type, string value, string quality, string timeStamp)
        {
            object row = _model.NewNode(tag, tagName, true, timeStamp, null);
            SetRowValue(row, "rowType", rowType);
            SetRowValue(row, "rowStringType", type);
            SetRowValue(row, "value", value);
            SetRowValue(row, "quality", quality);

            TreeNode parent = node.Parent ?? _root;
            var child = new TreeNode(this, row) { Parent = parent };
            int at = parent.Children.IndexOf(node);
            parent.Children.Insert(at < 0 ? parent.Children.Count : at, child);
            int rowIndex = Rows.IndexOf(node);
            Rows.Insert(rowIndex < 0 ? Rows.Count : rowIndex, child);
            return child;
        }

        private static void SetRowValue(object row, string name, object value)
        {
            var property = row?.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                return;
            if (property.PropertyType.IsEnum && value is int)
                value = Enum.ToObject(property.PropertyType, value);
            property.SetValue(row, value);
        }

        /// <summary>Builds the node's children from the model and shows them under it.</summary>
        public void CreateChildrenNodes(TreeNode node)
        {
            if (_model == null)
                return;
            node.IsExpanding = true;
            int index = Rows.IndexOf(node) + 1;
            foreach (object child in _model.GetChildren(node.Tag))
            {
                var childNode = new TreeNode(this, child) { Parent = node };
                node.Children.Add(childNode);
                if (index > 0)
                    Rows.Insert(index++, childNode);
            }
            node.IsExpandedOnce = true;
            node.IsExpanding = false;
        }

        /// <summary>True when the model gives children for the node.</summary>
        public bool VerifyChildren(TreeNode node)
        {
            return _model != null && _model.GetChildren(node.Tag).Cast<object>().Any();
        }

        /// <summary>Collapses a node whose children could not be read.</summary>
        public void CleanNodeWithError(TreeNode node)
        {
            foreach (TreeNode child in node.Children)
            {
                RemoveChildren(child);
                Rows.Remove(child);
            }
            node.Children.Clear();
            node.IsExpanded = false;
        }

        /// <summary>Removes every row below the node (the node itself stays).</summary>
        public void RemoveChildren(TreeNode node)
        {
            foreach (TreeNode child in node.Children)
            {
                RemoveChildren(child);
                Rows.Remove(child);
            }
        }

        public void SetIsExpanded(TreeNode node, bool value)
        {
            if (value)
            {
                if (node.Children.Count == 0)
                    CreateChildrenNodes(node);
                else if (!node.IsExpanded)
                {
                    int index = Rows.IndexOf(node) + 1;
                    if (index > 0)
                        foreach (TreeNode child in node.Children)
                            if (!Rows.Contains(child))
                                Rows.Insert(index++, child);
                }
            }
            else
            {
                RemoveChildren(node);
            }
            node.IsExpanded = value;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is TreeListItem row)
                row.Node = item as TreeNode;
        }
    }

    public class TreeListItem : ListViewItem
    {
        public TreeNode Node { get; internal set; }
    }

    public class TreeListColumn : GridViewColumn
    {
    }

    /// <summary>The expand/collapse button of a row.</summary>
    public class RowExpander : Control
    {
    }

    /// <summary>The indent and expander shown in a row's first cell.</summary>
    public class NodeControl : Control
    {
    }
}
