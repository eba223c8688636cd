/*
 * Moves buffered items into the displayed collection in batches, and syncs each document
 * property's connection flag with whether its control in the info grid is visible.
 * RefreshDisplayedItems locks the pending list, copies at most 200 items per call and calls
 * RefreshItems only on the call that empties the list.
 */
using DriverEditor.Objects.Properties;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Memento;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WPFHelpers.Collections;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        #region Methods

        private void RefreshDisplayedItems()
        {
            if (pendingItems == null)
                return;
            // The reference is captured once so that the same object is locked and later released.
            var items = pendingItems;
            var m_bLock = false;
            try
            {
                Monitor.Enter(items, ref m_bLock);
                // With 450 pending items, successive calls move 200, then 200, then the last 50,
                // and only that third call runs RefreshItems.
                if (pendingItems.Count > 200)
                {
                    for (int iIndex = 0; iIndex < 200; iIndex++)
                    {
                        driverItems.Add(pendingItems[iIndex]);
                    }
                    pendingItems.RemoveRange(0, 200);
                }
                else if (pendingItems.Count > 0)
                {
                    for (int iIndex = 0; iIndex < pendingItems.Count; iIndex++)
                    {
                        driverItems.Add(pendingItems[iIndex]);
                    }
                    pendingItems.Clear();
                    RefreshItems(true);
                }
            }
            finally
            {
                // The flag set by Monitor.Enter keeps Exit from running when the lock was never
                // taken.
                if (m_bLock)
                    Monitor.Exit(items);
            }
        }
        
        public void SetDriverKeyProperties()
        {
            foreach (StackPanel gridRow in gInfo.Children)
            {
                foreach (StackPanel gridCell in gridRow.Children)
                {
                    foreach (Control control in gridCell.Children)
                    {
                        foreach (DriverDocumentProperty propItem in m_oDocument.PropsDocument)
                        {
                            // The first four characters are dropped, so a control named
                            // "ctrlSpeed" matches a property named "Speed".
                            if (control.Name.Substring("ctrl".Length) != propItem.Name)
                                continue;
                            // Hidden and Collapsed both give false.
                            propItem.ConnectionEnabled = control.Visibility == Visibility.Visible;
                            // Only the first property with a matching name is updated.
                            break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
