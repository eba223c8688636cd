/*
 * Undo and redo record for one text property of a driver document, found by document index in the
 * context list and property index in its PropsDocument list. Restore captures the current value
 * into a new memento before writing the held one back.
 */
using Memento;
using Mementos.Core;
using System.Collections;
using System.Windows.Controls;
using DriverEditor.Objects.Properties;
using DriverEditor;

namespace PropertyChangeUndo
{
    class ChangePropertyMemento : DocumentMemento
    {
        object previousValueProperty = null;
        int indexDocument = 0;
        int indexProperty = default;

        public ChangePropertyMemento(int idx, string _previousValueProperty, int _indexProperty)=>
            (indexDocument, previousValueProperty, indexProperty) = (idx, _previousValueProperty, _indexProperty);

        public override IMemento<ArrayList> Restore(ArrayList ctx)
        {
            DriverDocument currentDocument = ctx[indexDocument] as DriverDocument;
            // An index below zero or past the end falls back to a new DriverDocumentProperty, so
            // the write below goes to a detached object.
            DriverDocumentProperty property = (indexProperty >= 0 && currentDocument.PropsDocument.Count > indexProperty) ? currentDocument.PropsDocument[indexProperty] : new DriverDocumentProperty();
            IMemento<ArrayList> memento = new ChangePropertyMemento(indexDocument, property.Value, indexProperty);
            property.Value = (string)previousValueProperty;
            return memento;
        }
    }
}
