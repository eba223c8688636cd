/*
 * Contract for a view over an IDocument, exposing a WPF element, menu commands, undo and redo with
 * counts, and highlighting by EditorReference. It is selectable and disposable, and it supplies
 * the property container for its document.
 */
using System;
using System.Windows;
using Kernel.Messages;

namespace Editors
{
    public interface IView : ISelectable, IDisposable
    {
        FrameworkElement Container { get; }
        IDocument Document { get; set; }

        void UpdateData();
        void MenuCommand(string cmd);

        int UndoCount { get; }

        int RedoCount { get; }

        void Undo();

        void Redo();

        void Highlight(EditorReference reference);
        event EventHandler Saved;

        EditorReference LateHighlight { get; set; }

        void OnSelected();

        void OnSelected(BoolEventArgs e);
        IPropertyContainer getPropertyForDoc();
    }
}
