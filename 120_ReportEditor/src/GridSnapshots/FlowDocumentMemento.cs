/*
 * Undoes or redoes a change to a report's rich-text content together with its list of data grids.
 * The constructor keeps the previous FlowDocument and builds a new RDataGrid from each grid passed
 * in. Restore first captures the current document and grids in a new memento. It then reloads the
 * stored document into the RichTextBox through a XAML round trip, and when the target entry is the
 * grid collection it also puts the stored grid list back. Any exception is logged rather than
 * thrown.
 */
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Xml;
using System.Windows.Markup;
using System;
using Editors.Controls;
using Kernel.Helpers;
using ReportEditor;
using WPFHelpers.Collections;

namespace GridSnapshots
{
    /// <summary>
    /// The memento to undo/redo a change of the document content and its data grids.
    /// </summary>
    internal class FlowDocumentMemento : HistoryModel.FlagMemento
    {
        private object _oldDocument;
        private int _position;
        /// <summary>
        /// Filled once in the constructor from the grids passed in. A grid restore assigns this
        /// collection back to the document.
        /// </summary>
        private PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid> _oldDataGrids;

        public FlowDocumentMemento(int position, FlowDocument oldDocument, PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid> oldDataGrids)
        {
            _position = position;
            _oldDocument = oldDocument;

            _oldDataGrids = new PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid>();
            foreach (ReportEditor.Objects.RDataGrid dataGrid in oldDataGrids)
            {
                _oldDataGrids.Add(new ReportEditor.Objects.RDataGrid(dataGrid));
            }
        }
        public override Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            Memento.IMemento<ArrayList> memento = null;
            try
            {
                // The type of the list entry at _position picks the case: a RichTextBox restores
                // text only, and a grid collection restores text and grids. Any other entry leaves
                // memento null.
                if (target[_position] is RichTextBox)
                {
                    RichTextBox lineObject = target[_position] as RichTextBox;
                    // The current state comes from the document behind the box's ReportView
                    // DataContext. The new memento's constructor copies these grids into its own
                    // collection.
                    FlowDocument oldDocument = ((ReportDocument)((ReportView)lineObject.DataContext).Document).CopyFlowDocument();
                    PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid> oldDataGrids = ((ReportDocument)((ReportView)lineObject.DataContext).Document).DataGrids;
                    memento = new FlowDocumentMemento(_position, oldDocument, oldDataGrids);

                    // XamlWriter.Save followed by XamlReader.Load yields a new FlowDocument, so
                    // the stored document object itself is not attached to the box.
                    string docString = XamlWriter.Save(_oldDocument);

                    StringWriter stringWriter = new StringWriter();
                    stringWriter.Write(docString);
                    XmlReader xmlReader = XmlReader.Create(new StringReader(docString));


                    lineObject.Document = (FlowDocument)XamlReader.Load(xmlReader);
                    lineObject.CaretPosition = lineObject.Document.ContentEnd;
                }
                else if (target[_position] is PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid>)
                {
                    // Here the box is read from the fixed list index 6, because _position indexes
                    // the grid collection rather than the box.
                    RichTextBox lineObject = target[6] as RichTextBox;

                    FlowDocument oldDocument = ((ReportDocument)((ReportView)lineObject.DataContext).Document).CopyFlowDocument();
                    PHIObservableCollectionWpf<ReportEditor.Objects.RDataGrid> oldDataGrids = ((ReportDocument)((ReportView)lineObject.DataContext).Document).DataGrids;

                    string docString = XamlWriter.Save(_oldDocument);

                    StringWriter stringWriter = new StringWriter();
                    stringWriter.Write(docString);
                    XmlReader xmlReader = XmlReader.Create(new StringReader(docString));

                    lineObject.Document = (FlowDocument)XamlReader.Load(xmlReader);
                    lineObject.CaretPosition = lineObject.Document.ContentEnd;

                    // The memento is built before DataGrids is replaced, so it copies the grids
                    // that are current now. The document copy was taken before the reload.
                    memento = new FlowDocumentMemento(_position, oldDocument, oldDataGrids);

                    ((ReportDocument)((ReportView)lineObject.DataContext).Document).DataGrids = _oldDataGrids;
                }
                
            }
            catch (Exception e)
            {
                // After a failure the method returns null, or the new memento if the failure came
                // after it was created.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e);
            }
            return memento;
        }
    }
}
