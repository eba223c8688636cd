/*
 * Cut, copy and paste handlers for the view, exchanging selected graphic objects through the
 * clipboard as XML text. Copy and cut sort the selection by ZIndex, add a clone of each object to
 * a GraphicObjectHolder, serialize the holder with DataContractSerializer and store the text under
 * the Xaml clipboard format. Paste reads that text back through a temporary file, deserializes it
 * with size quotas and hands the holder to paste inside one compound undo step. Copy also records
 * lastReference and calls clearReferenceHandler. Each handler returns at once while oComboView's
 * drop-down is open.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml;
using WPFHelpers.Controls;

namespace Graphics
{
    public partial class GView : Grid, IView, ISelectable
    {
        #region Copy/Paste/Cut

        /// <summary>
        /// Builds the same clipboard text as CopyExecuted, then removes the objects; unlike copy it
        /// neither updates lastReference nor sets the document's CopyExecuted flag.
        /// </summary>
        private void CutExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (oComboView.IsDropDownOpen)
                return;
            ClipboardHelpers.GraphicObjectHolder oData = new ClipboardHelpers.GraphicObjectHolder();
            MemoryStream oStream = new MemoryStream();
            XmlDictionaryWriter oWriter = XmlDictionaryWriter.CreateTextWriter(oStream);
            // The selection list itself is replaced by its ZIndex-sorted copy, so the holder
            // receives objects from lowest to highest ZIndex.
            m_oSelectedObjects = m_oSelectedObjects.OrderBy(obj => obj.ZIndex).ToList();
            foreach (IGraphicObject oObj in m_oSelectedObjects)
            {
                // The holder gets each object's Clone result rather than the object on the canvas.
                object oClone = oObj.Clone();
                oData.AddGraphicObject((IGraphicObject)oClone);
            }
            new DataContractSerializer(oData.GetType()).WriteObject(oWriter, oData);
            // Closing the writer flushes its XML into oStream before the buffer is read.
            oWriter.Close();
            oWriter = null;
            byte[] oBytes = oStream.GetBuffer();
            string oStr = new UTF8Encoding().GetString(oBytes);
            Clipboard.SetData(DataFormats.Xaml, oStr);
            oStream.Close();
            oStream.Dispose();
            // The selection rectangle is collapsed to zero size at the canvas origin before the
            // objects are deleted.
            m_oRectangleSelection.Height = 0;
            m_oRectangleSelection.Width = 0;
            Canvas.SetTop(m_oRectangleSelection, 0);
            Canvas.SetLeft(m_oRectangleSelection, 0);
            // Deletion runs while the selection still lists the objects; ClearSelection follows
            // it.
            DeleteSelectedObjects();
            ClearSelection();
            lastAction = "Cut";
        }

        private void CanCut(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while at least one object is selected.
            e.CanExecute = CanCut();
        }

        private bool CanCut()
        {
            if (m_oSelectedObjects.Count > 0)
                return true;
            return false;
        }

        private void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (oComboView.IsDropDownOpen)
                return;
            // Set for the duration of the copy and reset to false as its last step.
            _document.CopyExecuted = true;
            ClipboardHelpers.GraphicObjectHolder oData = new ClipboardHelpers.GraphicObjectHolder();
            MemoryStream oStream = new MemoryStream();
            XmlDictionaryWriter oWriter = XmlDictionaryWriter.CreateTextWriter(oStream);
            string sDocumentName = null;
            m_oSelectedObjects = m_oSelectedObjects.OrderBy(obj => obj.ZIndex).ToList();
            foreach (IGraphicObject oObj in m_oSelectedObjects)
            {
                object oClone = oObj.Clone();
                oData.AddGraphicObject((IGraphicObject)oClone);
            }
            // Finds the reference object with the smallest Left, ties going to the smallest Top;
            // e.g. objects at (50,10), (30,40) and (30,20) select (30,20).
            int iReference = 0;
            for (int i = 0; i < m_oSelectedObjects.Count; i++)
            {
                if (m_oSelectedObjects[i].Location._Left < m_oSelectedObjects[iReference].Location._Left)
                {
                    iReference = i;
                }
                else if (m_oSelectedObjects[i].Location._Left == m_oSelectedObjects[iReference].Location._Left)
                {
                    if (m_oSelectedObjects[i].Location._Top < m_oSelectedObjects[iReference].Location._Top)
                        iReference = i;
                }
                // Runs once, on the last iteration; the example's reference gives lastReference
                // (50,40). With an empty selection the loop never runs, so neither lastReference
                // nor clearReferenceHandler is touched.
                if (i == m_oSelectedObjects.Count - 1 && m_oSelectedObjects.Count > iReference)
                {
                    lastReference = new Point(m_oSelectedObjects[iReference].Location._Left + 20, m_oSelectedObjects[iReference].Location._Top + 20);
                    // The name passed on is the owning GDocument's FullName, or null when
                    // ParentSecurity is null or not a GDocument.
                    if (m_oSelectedObjects[iReference].ParentSecurity != null && m_oSelectedObjects[iReference].ParentSecurity is GDocument)
                        sDocumentName = ((GDocument)m_oSelectedObjects[iReference].ParentSecurity).FullName;
                    clearReferenceHandler(sDocumentName);
                }
            }
            new DataContractSerializer(oData.GetType()).WriteObject(oWriter, oData);
            oWriter.Close();
            oWriter = null;
            byte[] oBytes = oStream.GetBuffer();
            string oStr = new UTF8Encoding().GetString(oBytes);
            oStream.Close();
            oStream.Dispose();
            Clipboard.SetData(DataFormats.Xaml, oStr);
            lastAction = "Copy";
            _document.CopyExecuted = false;
        }

        private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanCopy();
        }

        private bool CanCopy()
        {
            if (m_oSelectedObjects != null && m_oSelectedObjects.Count > 0)
                return true;
            return false;
        }

        private void PasteExecuted(object sender, RoutedEventArgs e)
        {
            // Whether the routed args are KeyboardEventArgs; this flag is passed to paste.
            bool bIsKeyboard = e is KeyboardEventArgs;
            if (oComboView.IsDropDownOpen)
                return;
            //Schauen, ob das Element noch im Clipboard ist.
            IDataObject iData = Clipboard.GetDataObject();

            ClipboardHelpers.GraphicObjectHolder oData = null;
            object oObject = null;
            // Any exception from GetData is treated as an empty clipboard, and so is a missing
            // Xaml entry; in both cases nothing happens.
            try
            {
                oObject = iData.GetData(DataFormats.Xaml);
            }
            catch
            {
                oObject = null;
            }
            if (oObject != null)
            {
                UTF8Encoding oEnc = new UTF8Encoding();
                string tempPath = System.IO.Path.GetTempPath();
                Guid gTemp = Guid.NewGuid();
                // The GUID file name together with FileMode.CreateNew makes the write throw
                // instead of overwriting an existing file.
                string fileName = $"{tempPath}{gTemp}.tmp";
                FileStream txtWriter = new FileStream(fileName, FileMode.CreateNew);
                byte[] bytes = oEnc.GetBytes((string)oObject);
                txtWriter.Write(oEnc.GetBytes((string)oObject), 0, bytes.Length);
                txtWriter.Flush();
                txtWriter.Close();
                FileStream fs = new FileStream(fileName, FileMode.Open);
                var readerSer = new DataContractSerializer(typeof(ClipboardHelpers.GraphicObjectHolder));
                // Deserialization throws if a string exceeds 1048576 characters, nesting exceeds
                // depth 1024 or an array exceeds 4194304 elements.
                XmlDictionaryReaderQuotas readerQuota = new XmlDictionaryReaderQuotas();
                readerQuota.MaxStringContentLength = 1048576;
                readerQuota.MaxDepth = 1024;
                readerQuota.MaxArrayLength = 1024 * 1024 * 4;
                XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(fs, readerQuota);
                oData = (ClipboardHelpers.GraphicObjectHolder)readerSer.ReadObject(reader);
                reader.Close();
                reader = null;
                fs.Close();
                fs.Dispose();
                readerSer = null;
                // The temporary file is removed only after the reader and stream are closed.
                File.Delete(fileName);
                ClearSelection();
                HideMarkers();
                // Everything paste does between BeginCompoundDo and EndCompoundDo is grouped into
                // a single undo step.
                m_oUndoRedoHistory.BeginCompoundDo();
                paste(oData, bIsKeyboard);
                m_oUndoRedoHistory.EndCompoundDo();
            }
        }

        /// <summary>
        /// Exposes the pasting field directly, with no logic in either accessor.
        /// </summary>
        [HidePropertyAttribute]
        public bool IsPasting
        {
            get { return pasting; }
            set
            {
                pasting = value;
            }
        }
        #endregion
    }
}
