/*
 * Tears down a DriverView by detaching it from the shared updater, the tag manager, the assembly
 * resolver, its own mouse event and its grid, then emptying and dropping its collections and
 * disposing the driver items and the document it holds. The hasChanges flag acts as a once-only
 * guard: cleanup runs only while it is false, and it is set true afterwards, so later calls do
 * nothing. When disposing is false, nothing is released but the flag is still set, so a later call
 * with true also skips cleanup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using DriverEditor;
using Editors.Controls;
using WPFHelpers.Collections;
using WPFHelpers;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers.Drivers;
using WPFHelpers.Controls;
using Editors.Controls.Validation;
using System.Windows.Threading;
using System.ComponentModel;

namespace DriverEditor
{
    public partial class DriverView : ScrollViewer, Editors.IView, Editors.ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        protected virtual void Dispose(bool disposing)
        {
            if (!hasChanges)
            {
                if(disposing)
                {
                    // Any exception thrown by a step ends the teardown at that step without
                    // reaching the caller, and the steps after it are skipped.
                    try
                    {
                        // An event source keeps a delegate to an instance method, and that
                        // delegate keeps the instance reachable. Removing these registrations
                        // stops the updater and the tag manager from calling back into a view that
                        // is being torn down.
                        ViewUpdater.UnregisterUpdateOpenedViewGridEvent(RemoveItemsByTag);

                        Kernel.Tag.TagManager.UnregisterOnTagManagerReloaded(RefreshLater);

                        this.PreviewMouseDown -= ActivateParentDock;

                        // The Default context's Resolving event applies to the whole process.
                        // Until it is removed, ResolveAssembly can still be asked to resolve
                        // assemblies after the view is gone.
                        AssemblyLoadContext.Default.Resolving -= ResolveAssembly;

                        tagValidationRules = null;

                        #region Remove all xaml templatecolumn handler due to AvaloneDocking

                        // GetGrid can return null. In that case the grid handlers and the template
                        // handlers are left untouched.
                        DataGridFix grid = GetGrid();
                        if (grid != null)
                        {
                            grid.SelectedCellsChanged -= OnSelectedCellsChanged;
                            grid.BeginningEdit -= OnBeginningEdit;
                            grid.CellEditEnding -= OnCellEditEnding;
                            DataGridTemplateColumn TemplateColumnTag = null;
                            foreach (DataGridColumn col in grid.Columns)
                            {
                                TemplateColumnTag = col as DataGridTemplateColumn;

                                // Only template columns whose cell template was built from a
                                // FrameworkElementFactory tree are walked. Other column types, and
                                // templates with a null VisualTree, are skipped.
                                if (TemplateColumnTag != null && TemplateColumnTag.CellTemplate?.VisualTree != null)
                                {
                                    RemoveHandlerFrameworkElementFactory(TemplateColumnTag.CellTemplate.VisualTree);
                                }
                            }
                        }

                        #endregion

                        selectionChangedHandler = null;

                        if (undoRedoHistory != null)
                        {
                            undoRedoHistory.Clear();
                            undoRedoHistory = null;
                        }

                        if (gridItems != null)
                        {
                            gridItems.Clear();
                            gridItems = null;
                        }

                        // Both handlers are removed before the document is disposed, so the
                        // document no longer calls this view's methods while it is disposed.
                        if (m_oDocument != null)
                        {
                            m_oDocument.UnregisterOnPropertyChanging(OnDocumentPropertyChanging);
                            m_oDocument.UnregisterFillViewEvent(LoadDocumentGrid);
                            m_oDocument.Dispose();
                            m_oDocument = null;
                        }

                        // Each pending item is disposed before the list is emptied and dropped.
                        if (pendingItems != null)
                        {
                            foreach (IDriverItem item in pendingItems)
                            {
                                item.Dispose();
                            }

                            pendingItems.Clear();
                            pendingItems = null;
                        }

                        if (errorMessages != null)
                        {
                            errorMessages.Clear();
                            errorMessages = null;
                        }

                        // Setting a slot to null keeps Count the same, so the indexed loop visits
                        // every entry before Clear removes them.
                        if (RemovedItems != null)
                        {
                            for (int i = 0; i < RemovedItems.Count; i++)
                            {
                                RemovedItems[i].Dispose();
                                RemovedItems[i] = null;
                            }

                            RemovedItems.Clear();
                            RemovedItems = null;
                        }

                        if (AddedItems != null)
                        {
                            // This follows the same dispose-then-null pattern as RemovedItems.
                            for (int i = 0; i < AddedItems.Count; i++)
                            {
                                AddedItems[i].Dispose();
                                AddedItems[i] = null;
                            }

                            AddedItems.Clear();
                            AddedItems = null;
                        }

                        if (errorItems != null)
                        {
                            // Both the driver item used as the key and its error entry are
                            // disposed.
                            foreach (KeyValuePair<IDriverItem, TagsListErrorItem> eachElement in errorItems)
                            {
                                eachElement.Key.Dispose();
                                eachElement.Value.Dispose();
                            }

                            errorItems.Clear();
                            errorItems = null;
                        }

                        if (driverItems != null)
                        {
                            // The handler is removed before the slots are nulled and the list is
                            // cleared, so neither step reaches OnItemsCollectionChanged.
                            driverItems.UnregisterOnCollectionChanged(OnItemsCollectionChanged);

                            for (int i = 0; i < driverItems.Count; i++)
                            {
                                driverItems[i].Dispose();
                                driverItems[i] = null;
                            }

                            driverItems.Clear();
                            driverItems = null;
                        }

                        if (managersToSave != null)
                        {
                            managersToSave.Clear();
                            managersToSave = null;
                        }

                        // These entries only have their references dropped. None of them is
                        // disposed.
                        if (tagsToUpdateView != null)
                        {
                            for (int i = 0; i < tagsToUpdateView.Count; i++)
                            {
                                tagsToUpdateView[i] = null;
                            }

                            tagsToUpdateView.Clear();
                            tagsToUpdateView = null;
                        }

                        // The panel collections are only emptied and dropped. Their contents are
                        // not disposed.
                        if (panelsByKey != null)
                        {
                            panelsByKey.Clear();
                            panelsByKey = null;
                        }

                        if (mainPanels != null)
                        {
                            mainPanels.Clear();
                            mainPanels = null;
                        }
                    }
                    catch
                    {
                    }
                }

                // The flag is set even when disposing is false or when a step above threw, so
                // every later call skips the teardown.
                hasChanges = true;
            }
        }
    }
}
