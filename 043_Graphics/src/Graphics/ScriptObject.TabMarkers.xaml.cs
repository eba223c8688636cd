/*
 * Keeps the small marker images on the script tabs and each tab's border validation state in step
 * with the script held in that tab. The refresh and reset passes decide which tabs to touch by
 * whether the current object is a GView, then read the GLogic stored in each tab's Tag. The
 * error-state path instead reads the text of the tab's AvalonEdit editor. Every per-tab method
 * stores its looked-up border in the shared border field before using it. Two mouse handlers copy
 * code from a changed GLogic into its text box and push its error flag onto the tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Kernel;

namespace Graphics
{
    public partial class ScriptObject : UserControl, WPFHelpers.ITextEditor, INotifyPropertyChanged
    {
        /// <summary>
        /// Walks all tabs and updates only the group that fits the current object.
        /// </summary>
        private void RefreshTabMarkers()
        {
            foreach (TabItem tabItem in tabControl1.Items)
            {
                var isEventTab = tabItem.Name.Contains("OnOpen") || tabItem.Name.Contains("OnWhile") ||
                                 tabItem.Name.Contains("OnClose");

                // For a GView, only tabs whose name contains OnOpen, OnWhile or OnClose pass. For
                // any other object those tabs are skipped and every other tab is updated.
                if (currentObject is GView ? isEventTab : !isEventTab)
                {
                    UpdateTabMarker(tabItem);
                }
            }
        }

        /// <summary>
        /// Chooses the marker from the tab's GLogic. It is hidden when there is no logic or no
        /// code, shows the error icon when the code has an error, and otherwise shows the plain
        /// script icon. The border is passed true unless an error was found.
        /// </summary>
        private void UpdateTabMarker(TabItem item)
        {
            if (item is null)
            {
                return;
            }

            var logic = item.Tag as GLogic;
            var presenter = WPFHelpers.WPFHelper.FindVisualChild<ContentPresenter>(item);

            // The error flag only counts when there is code, so a GLogic with no code but HasError
            // set still gets true passed for its border.
            var hasError = false;

            if (logic is not null)
            {
                if (logic.HasCode)
                {
                    hasError = logic.HasError;
                }
            }

            // The image is searched for inside the ContentPresenter, so if none is found the
            // method stops before the border field is touched.
            if (presenter is null)
            {
                return;
            }

            var image = WPFHelpers.WPFHelper.FindVisualChild<Image>(presenter);

            if (image is null)
            {
                return;
            }

            // Overwrites the shared border field, so its value is whatever tab was looked up last.
            border = GetBorderForEvent(item.Name);

            if (logic is null)
            {
                if (border is not null)
                {
                    Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, true);
                }

                image.Source = new BitmapImage(new Uri("", UriKind.Relative));
                image.Visibility = Visibility.Collapsed;
                return;
            }

            if (!logic.HasCode)
            {
                image.Source = new BitmapImage(new Uri("", UriKind.Relative));
                image.Visibility = Visibility.Collapsed;

                if (border is not null)
                {
                    Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, true);
                }
                return;
            }

            if (hasError)
            {
                image.Source = new BitmapImage(new Uri("Icons/ScriptErrorMarker.png", UriKind.Relative));
            }
            else
            {
                image.Source = new BitmapImage(new Uri("Icons/ScriptMarker.png", UriKind.Relative));
            }

            if (border is not null)
            {
                // Passes the negation of hasError, matching the true passed for tabs without code.
                Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, !hasError);
            }

            image.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same selection as RefreshTabMarkers, but calls ShowTabMarker, which never changes the
        /// image's visibility.
        /// </summary>
        private void ResetTabMarkers()
        {
            foreach (TabItem tabItem in tabControl1.Items)
            {
                var isEventTab = tabItem.Name.Contains("OnOpen") || tabItem.Name.Contains("OnWhile") ||
                                 tabItem.Name.Contains("OnClose");

                if (currentObject is GView ? isEventTab : !isEventTab)
                {
                    ShowTabMarker(tabItem);
                }
            }
        }

        private void ShowTabMarker(TabItem item)
        {
            if (item is null)
            {
                return;
            }

            var logic = item.Tag as GLogic;
            var presenter = WPFHelpers.WPFHelper.FindVisualChild<ContentPresenter>(item);

            if (presenter is null)
            {
                return;
            }

            var image = WPFHelpers.WPFHelper.FindVisualChild<Image>(presenter);

            if (image is null)
            {
                return;
            }

            border = GetBorderForEvent(item.Name);

            if (logic is null)
            {
                return;
            }

            // Code gets the plain icon with no error check. Without code, the current image source
            // is left as it is.
            if (logic.HasCode)
            {
                image.Source = new BitmapImage(new Uri("Icons/ScriptMarker.png", UriKind.Relative));
            }

            // Reached only when a GLogic is present, and the flag passed here is always true.
            if (border is not null)
            {
                Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, true);
            }
        }

        /// <summary>
        /// Sets the marker from the editor's text and the given error flag rather than from the
        /// tab's GLogic.
        /// </summary>
        private void SetTabErrorState(TabItem item, bool? error)
        {
            if (item is null)
            {
                return;
            }

            // A null error means a plain refresh, which is skipped while there is no context menu
            // or while it is open. An explicit true or false always goes through.
            if ((ContextMenu == null || ContextMenu.IsOpen) && error == null)
            {
                return;
            }

            var image = WPFHelpers.WPFHelper.FindVisualChild<Image>(item);

            if(image == null)
            {
                return;
            }

            var editor = WPFHelpers.WPFHelper.FindVisualChild<ICSharpCode.AvalonEdit.TextEditor>(item.Content as Visual);

            if (editor is not null)
            {
                if (image is not null)
                {
                    border = GetBorderForEvent(item.Name);

                    // Empty editor text hides the marker and passes true for the border, whatever
                    // error says.
                    if(string.IsNullOrEmpty(editor.Text))
                    {
                        image.Source = new BitmapImage(new Uri("", UriKind.Relative));
                        image.Visibility = Visibility.Collapsed;
                        Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, true);
                        return;
                    }

                    // A null error that got past the context menu check counts as no error, so
                    // RefreshTabState shows the plain icon.
                    if (error.GetValueOrDefault())
                    {
                        image.Source = new BitmapImage(new Uri("Icons/ScriptErrorMarker.png", UriKind.Relative));
                        // Uses the border looked up for this tab.
                        Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border, false);

                    }
                    else
                    {
                        image.Source = new BitmapImage(new Uri("Icons/ScriptMarker.png", UriKind.Relative));
                        if(border is not null)
                        {
                            Editors.Controls.Validation.TagsValidationRules.ValidateBorderScript(border,true);
                        }
                    }

                    image.Visibility = Visibility.Visible;
                }

            }
            else if(image != null)
            {
                // No editor was found in the tab content, so the marker is cleared without
                // touching the border.
                image.Source = new BitmapImage(new Uri("", UriKind.Relative));
                image.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Refreshes a tab without supplying an error, subject to the context menu check in
        /// SetTabErrorState.
        /// </summary>
        private void RefreshTabState(TabItem item)
        {
            SetTabErrorState(item, null);
        }

        /// <summary>
        /// Clears any earlier binding on the property, then binds it TwoWay to path on source.
        /// LostFocus delays writing edits back to the source until the control loses focus.
        /// </summary>
        private void SetPropertyBinding(DependencyObject obj, DependencyProperty property, string path, object source)
        {
            BindingOperations.ClearBinding(obj, property);

            var binding = new Binding(path);
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            binding.Source = source;
            BindingOperations.SetBinding(obj, property, binding);
        }

        /// <summary>
        /// Mirrors a GLogic's changes into the MouseWhile tab. A change to HasError alone is
        /// ignored. Otherwise the code is copied, the marker is updated only when the logic can
        /// compile, and the tab is then selected.
        /// </summary>
        public void MouseWhile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
            {
                return;
            }

            var logic = sender as GLogic;

            // Writing only when the text differs leaves the box untouched when the code itself did
            // not change.
            if (textBoxtabItemOBJ_MouseWhile.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseWhile.Text = logic.Code;
            }

            if (logic.CanCompile)
            {
                SetTabErrorState(tabItemOBJ_MouseWhile, logic.HasError);
            }

            tabControl1.SelectedItem = tabItemOBJ_MouseWhile;
        }

        /// <summary>
        /// Same steps as MouseWhile_PropertyChanged, but for the MouseUp text box and tab.
        /// </summary>
        private void MouseUp_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasError")
            {
                return;
            }

            var logic = sender as GLogic;

            if (textBoxtabItemOBJ_MouseUp.Text != logic.Code)
            {
                textBoxtabItemOBJ_MouseUp.Text = logic.Code;
            }

            if (logic.CanCompile)
            {
                SetTabErrorState(tabItemOBJ_MouseUp, logic.HasError);
            }

            tabControl1.SelectedItem = tabItemOBJ_MouseUp;
        }
    }
}
