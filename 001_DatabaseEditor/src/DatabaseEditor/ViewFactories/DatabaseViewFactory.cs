/*
 * Builds database editor views: Create makes a DatabaseDock and has it produce the view for the
 * document cast to DBDocument, while ViewType reports DBView.
 */
using System;
using Editors;
using DatabaseEditor.DockableWindows;

namespace DatabaseEditor.ViewFactories
{
    internal class DatabaseViewFactory : IViewFactory
    {
        public IView Create(ref IDocument document)
        {
            DatabaseDock dock = new DatabaseDock();
            return dock.CreateView(document as DatabaseEditor.DBDocument);
        }

        public Type ViewType
        {
            get
            {
                return typeof(DatabaseEditor.DBView);
            }
        }
    }
}
