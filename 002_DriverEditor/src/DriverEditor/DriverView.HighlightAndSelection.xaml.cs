/*
 * Moves focus or row selection in the driver view to match an editor reference, and exposes
 * selection and save hooks. Highlight reads a driver reference's info text to focus one named
 * field, or else selects the grid row whose Tag matches. A tag reference first clears any cell
 * selection, then selects the row matching its name. The Saved event stores handlers in the
 * contentChanged field, and OnSelected passes the lazily built document property container to the
 * mouse button handler.
 */
using Editors;
using Kernel;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kernel.Helpers;
using Editors.Controls;
using WPFHelpers.MockHelper;
using DriverEditor.Objects.Properties;
using System.ComponentModel;
using WPFHelpers.Collections;

namespace DriverEditor
{
   /// <summary>
   /// Interaction logic for DriverView.xaml
   /// </summary>
   public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
   {
      public void Highlight(EditorReference reference)
      {
         var grid = GetGrid();
         if (grid == null)
         {
            return;
         }
         // index stays -1 when no row matches, so the current grid selection is left unchanged.
         int index = -1;
         int cnt = 0;
         if (reference is DriverEditorReference)
         {
            // The checks below test substrings in order and return on the first hit, so any info
            // text containing "Enable" is handled here.
            if (reference.GetReferenceInfo().Contains("Enable"))
            {
               System.Windows.Input.FocusManager.SetFocusedElement(this, BControl.expContent());
               BControl.FocusTagExpression();
               return;
            }
            if (reference.GetReferenceInfo().Contains("TriggerRead"))
            {
               TagPickerTriggerRead.GetTextObj().Focus();
               TagPickerTriggerRead.GetTextObj().SelectAll();
               return;
            }
            if (reference.GetReferenceInfo().Contains("TriggerWrite"))
            {
               TagPickerTriggerWrite.GetTextObj().Focus();
               TagPickerTriggerWrite.GetTextObj().SelectAll();
               return;
            }
            // StatusWrite and StatusRead must be tested before plain Status: "StatusRead" also
            // contains "Status" and would otherwise focus tpStatus.
            if (reference.GetReferenceInfo().Contains("StatusWrite"))
            {
               tpStatusWrite.GetTextObj().Focus();
               tpStatusWrite.GetTextObj().SelectAll();
               return;
            }
            if (reference.GetReferenceInfo().Contains("StatusRead"))
            {
               tpStatusRead.GetTextObj().Focus();
               tpStatusRead.GetTextObj().SelectAll();
               return;
            }
            if (reference.GetReferenceInfo().Contains("Status"))
            {
               tpStatus.GetTextObj().Focus();
               tpStatus.GetTextObj().SelectAll();
               return;
            }

            // Linear scan where cnt tracks each item's position in grid.Items; the first item
            // whose Tag equals the reference's Tag wins, e.g. a match on the third item gives
            // index 2.
            foreach (IDriverItem i in grid.Items)
            {
               if (i.Tag == ((DriverEditorReference)reference).Tag)
               {
                  index = cnt;
                  break;
               }
               cnt++;
            }

            if (index > -1)
            {
               grid.SelectedIndex = index;
            }
            return;
         }
         if (reference is TagEditorReference)
         {
            // Existing cell selections are cleared before the row is selected by index.
            if (grid.SelectedCells.Count > 0)
            {
               ClearCellSelection();
            }
            foreach (IDriverItem i in grid.Items)
            {
               if (i.Tag == ((TagEditorReference)reference).m_sName)
               {
                  index = cnt;
                  break;
               }
               cnt++;
            }

            if (index > -1)
            {
               grid.SelectedIndex = index;
               return;
            }
         }
      }
      /// <summary>
      /// Deselects each selected cell in a visible column by finding its row container, that row's
      /// index and the cell at the column's display index.
      /// </summary>
      private void ClearCellSelection()
      {
         var grid = GetGrid();
         if (grid == null)
         {
            return;
         }
         foreach (DataGridCellInfo i in grid.SelectedCells)
         {
            if (i.Column.Visibility == System.Windows.Visibility.Collapsed)
            {
               continue;
            }
            var cont =
               (System.Windows.Controls.DataGridRow)
               grid.ItemContainerGenerator.ContainerFromItem(i.Item);
            // ContainerFromItem yields null when no row container exists for the item, and such
            // cells are skipped.
            if (cont != null)
            {
               int row = GetRowIndex(cont);

               var fd = Mock.GetCell(grid, row, i.Column.DisplayIndex);
               if (fd != null)
               {
                  fd.IsSelected = false;
               }
            }
         }
      }

      public event EventHandler Saved
      {
         add
         {
            EventHandler handler;
            EventHandler handler2 = this.contentChanged;
            // Lock-free add: CompareExchange stores the combined delegate only if contentChanged
            // still holds the value it was built from; if another thread changed it meanwhile, the
            // loop retries with the newer value.
            do
            {
               handler = handler2;
               EventHandler handler3 = (EventHandler)Delegate.Combine(handler, value);
               handler2 = Interlocked.CompareExchange(ref this.contentChanged, handler3, handler);
            } while ((object)handler != (object)handler2);
         }
         remove
         {
            EventHandler handler;
            EventHandler handler2 = this.contentChanged;
            // Same retry pattern as add, using Delegate.Remove so a concurrent subscription is not
            // lost.
            do
            {
               handler = handler2;
               EventHandler handler3 = (EventHandler)Delegate.Remove(handler, value);
               handler2 = Interlocked.CompareExchange(ref this.contentChanged, handler3, handler);
            } while ((object)handler != (object)handler2);
         }
      }

      /// <summary>
      /// Only stores and returns the reference in editorReference; this property does not apply the
      /// highlight itself.
      /// </summary>
      public EditorReference LateHighlight
      {
         get
         {
            return this.editorReference;
         }
         set
         {
            this.editorReference = value;
         }
      }

      public void OnSelected()
      {
         // The handler receives the document property container as sender and null event args.
         if (this.mouseButtonHandler != null)
         {
            this.mouseButtonHandler(getPropertyForDoc(), null);
         }
      }

      public void OnSelected(BoolEventArgs e)
      {
      }

      public IPropertyContainer getPropertyForDoc()
      {
         // Built on first request from the view's Document cast to DriverDocument, then reused on
         // later calls.
         if (docProperty == null)
         {
            docProperty = new DriverDocProperty((DriverDocument)Document);
         }
         return docProperty;
      }
   }
}
