/*
 * Locates the list, list item or paragraph that encloses or lies within a given element of the
 * report's WPF logical tree, and flags the report as dirty after a document property change. The
 * three ancestor searches climb parent by parent until the wanted type appears. The descendant
 * search recurses depth-first.
 */
#nullable enable
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using System.Windows.Documents;
using Editors.Dialogs;
using System.ComponentModel;
using Kernel;
using Memento;
using ConfigSuite;
using WPFHelpers;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        private void ScheduleDirtyCheck()
        {
            // Passes this same method as the callback to detach before the dirty flag is set.
            UnsubscribeDocProperties(new DocPropertiesArgs(ScheduleDirtyCheck));
            reportDocument.IsDirty = true;
        }

        private ListItem? FindListItem(DependencyObject? child)
        {
            ListItem? parent = null;
            // The starting element counts as a match itself, and the result is null once the tree
            // root is passed without a match.
            while (child is not null && parent is null)
            {
                parent = child as ListItem;
                child = LogicalTreeHelper.GetParent(child);
            }
            return parent;
        }

        private System.Windows.Documents.List? FindList(DependencyObject? child)
        {
            System.Windows.Documents.List? parent = null;
            while (child is not null && parent is null)
            {
                parent = child as System.Windows.Documents.List;
                child = LogicalTreeHelper.GetParent(child);
            }
            return parent;
        }

        private Paragraph? FindParagraph(DependencyObject? child)
        {
            Paragraph? parent = null;
            while (child is not null && parent is null)
            {
                parent = child as Paragraph;
                child = LogicalTreeHelper.GetParent(child);
            }
            return parent;
        }

        private Paragraph? FindDescendantParagraph(DependencyObject? child)
        {
            Paragraph? child_paragraph = null;
            var c_children = LogicalTreeHelper.GetChildren(child);
            var c_children_enumerator = c_children.GetEnumerator();

            while (c_children_enumerator.MoveNext())
            {
                var o = c_children_enumerator.Current;
                // Logical children need not be DependencyObjects, and such children, like plain
                // strings, are skipped.
                child_paragraph = o is DependencyObject d ? FindDescendantParagraph(d) : null;
                if (child_paragraph is not null) { break; }
            }
            // A nested paragraph is preferred: a Section holding a Paragraph returns that
            // Paragraph, not null.
            if (child_paragraph is null)
            {
                child_paragraph = child as Paragraph;
            }
            return child_paragraph;
        }
    }
}
