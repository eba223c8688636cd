/*
 * Builds AlarmsDock views: Create casts the incoming document to ADocument, which gives null for
 * any other document type, and passes it to CreateView.
 */
using System;
using AlarmsEditor.DockableWindows;
using Editors;

namespace AlarmsEditor.ViewFactories {
    class AlarmsDockViewFactory : IViewFactory {
        public IView Create(ref IDocument document) {
            AlarmsDock view = new AlarmsDock();
            return view.CreateView(document as ADocument);
        }

        public Type ViewType {
            get {
                return typeof(ADocument);
            }
        }
    }
}
