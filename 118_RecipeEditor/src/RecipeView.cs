/*
 * Code-behind for the recipe grid view: it keeps a static, de-duplicated list of grid-refresh
 * handlers, routes mouse and context-menu events to either the smart-config or the document
 * property panel, and binds the recipe rows to the data grid. Those routes share the isDocProps
 * flag, which records whether the document properties were shown last, so successive clicks
 * alternate between the two panels. A missing recipe file is logged when the type changes, and
 * rows with errors are marked on their first cell.
 */
using AvalonDock;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using RecipeEditor.DockableWindows;
using RecipeEditor.Objects;
using RecipeEditor.Objects.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;

namespace RecipeEditor
{
    /// <summary>
    /// Interaction logic for RecipeView
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView, ISelectable, IDisposable, INotifyPropertyChanged
        
    {
        /// <summary>
        /// Registering first removes any handler whose Method and Target match, so the same method is never
        /// subscribed twice even when it comes from a different delegate instance.
        /// </summary>
        public static void RegisterUpdateRecipeDatagridEvent(UpdateRecipeDatagrid handler) 
        {
            // On the first registration there is nothing to remove yet.
            if (updateRecipeDatagridHandlers != null)
                UnregisterUpdateRecipeDatagrid(handler);
            updateRecipeDatagridHandlers += handler;
        }

        public static void UnregisterUpdateRecipeDatagrid(UpdateRecipeDatagrid handler)
        {
            if (updateRecipeDatagridHandlers != null)
            {
                // The invocation list is a snapshot array, so removing delegates from the field
                // while looping over it does not disturb the loop.
                var invocationList = updateRecipeDatagridHandlers.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    var m = invocationList[i];
                    // Matching is by Method and Target, so handlers on other instances of one
                    // class are kept.
                    if (m.Method == handler.Method && Equals(m.Target, handler.Target))
                        updateRecipeDatagridHandlers -= (UpdateRecipeDatagrid)m;
                    
                }
            }
        }
    
        #region Handlers
        private void TitleflyMouseMove(object sender, MouseButtonEventArgs e)
        {
            // The owning dock is taken from the grandparent when the view sits in a Grid,
            // otherwise from the direct parent.
            RecipeDock target = null;

            if ((this.Parent as Grid) != null)
                target = (this.Parent as Grid).Parent as RecipeDock;
            else
                target = this.Parent as RecipeDock;

            // For type index 1, clicks alternate: with isDocProps set, the smart config is shown
            // (unless the property grid already holds one) and the flag is cleared; otherwise the
            // dock is activated and the document properties are shown without setting the flag.
            if (((RecipeDocument)Document).TypeIndex == 1)
            {
                if (selectSmartPropertiesHandler == null)
                    return;

                if (isDocProps)
                {
                    if (!(WPFHelpers.Utils.Events.RaiseGetSelectedPGInstance() is SmartConfig))
                        selectSmartPropertiesHandler(Settings.SmartConfig);
                    isDocProps = false;
                    return;
                }

                if (target == null)
                    return;

                // Activation happens only when the view sits in a Grid; a RecipeDock found as the
                // direct parent only gets past the null check above.
                if (this.Parent is Grid)
                {
                    RecipeDock dock = (this.Parent as Grid).Parent as RecipeDock;
                    if (dock != null)
                    {
                        dock.Activate();
                        dock.Manager.SelectDocument(dock);
                        if (selectDocPropertiesHandler != null)
                            selectDocPropertiesHandler();
                    }
                }
                return;
            }

            if (target == null)
                return;

            // For other types, showing the document properties sets isDocProps, which a later
            // switch to type index 1 uses in TypeChange.
            if (this.Parent is Grid)
            {
                RecipeDock target2 = (this.Parent as Grid).Parent as RecipeDock;
                if (target2 != null)
                {
                    target2.Activate();
                    target2.Manager.SelectDocument(target2);
                    if (selectDocPropertiesHandler != null)
                    {
                        selectDocPropertiesHandler();

                        isDocProps = true;
                    }
                }
            }
        }

        /// <summary>
        /// Despite its name, this is an event handler that selects the script-extension smart item,
        /// like the next two handlers.
        /// </summary>
        private void Dispose(object sender, RoutedEventArgs e)
        {
            OnPropertySelected();
        }

        private void SelectMe(object sender, ContextMenuEventArgs e)
        {
            OnPropertySelected();
        }

        private void FrameworkElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OnPropertySelected();
        }

        private void OnPropertySelected()
        {
            // If no smart item has the tag, item is null and that null is what gets looked up for
            // the index.
            var item = Settings.SmartConfig.SmartItems.FirstOrDefault(x => x.Tag == "CScriptExtension");
            // Pending UI messages are processed before the index is read and the item is selected.
            WPFHelper.DoEvents();
            var index = Settings.SmartConfig.SmartItems.IndexOf(item);
            OnSelectSmartItem(index);
        }
        #endregion

        public void TypeChange()
        {
            // Repeats the panel switching of TitleflyMouseMove, but goes straight to the
            // grandparent dock without the separate target check.
            if (((RecipeDocument)Document).TypeIndex == 1)
            {
                if (this.isDocProps && selectSmartPropertiesHandler != null)
                {
                    selectSmartPropertiesHandler(this.Settings.SmartConfig);
                    isDocProps = false;
                }
            }
            else if (this.Parent is Grid && ((this.Parent as Grid).Parent as RecipeDock) != null)
            {
                ((this.Parent as Grid).Parent as RecipeDock).Activate();
                ((this.Parent as Grid).Parent as RecipeDock).Manager.SelectDocument((this.Parent as Grid).Parent as RecipeDock);

                if (selectDocPropertiesHandler != null)
                {
                    selectDocPropertiesHandler();
                    isDocProps = true;
                }
            }

            // The file check runs on every type change, whichever branch was taken, and only logs;
            // it does not stop the view.
            if (!System.IO.File.Exists(((RecipeDocument)Document).Path.ToString()))
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, StringTable.RecipeDocument_ErrorFileNotFound);
        }

        public void ValidateRows()
        {
            int i = 0;
            while (true)
            {
                if (i >= RecipeItems.Count)
                    break;
                // Only the error state is set here; rows without hasError are left as they are, so
                // an earlier mark is not cleared.
                if (RecipeItems[i].hasError)
                {
                    // Column 0 is the cell that carries the error mark.
                    var rt = WPFHelpers.MockHelper.Mock.GetCell(dgTags, i, 0);
                    if (rt != null)
                        WPFHelpers.Behaviors.DataGridValidation.SetDCContainsErrors(rt, true);
                }
                i++;
            }
        }

        private void SetData(RecipeDocument document)
        {
            AddEmptyItem(document);
        }

        private void AddEmptyItem(RecipeDocument document)
        {
            // Clearing ItemsSource before setting it again makes the grid rebind even when
            // RecipeItems is the same collection instance.
            dgTags.ItemsSource = null;

            dgTags.ItemsSource = RecipeItems;

            // An empty list gets one blank RcpItem, so the grid always shows at least one row.
            if (RecipeItems.Count == 0)
                RecipeItems.Add(new RcpItem());
        }
    }
}
