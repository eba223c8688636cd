/*
 * Works out whether the script-validation controls should be visible for the current selection in
 * a GView, and keeps that answer in a bindable Visibility property. Validate_Script_Visibility
 * reads the view through selectGraphicObjectHandler and returns a Visibility. Visibility_Validate
 * stores its value in panelVisibility and raises a change notification only when the value really
 * changes. FocusEngineeringLog climbs the visual tree to the AvalonDock manager and focuses the
 * pane titled "Engineering Log".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects;
using WPFHelpers;
using AvalonDock;
using System.ComponentModel;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for ScriptObject.xaml
    /// </summary>
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        #region Validate Script
        public void UpdateLogicalCompiler()
        {
            // Only sets the isFocusing flag; nothing else happens in this method.
            isFocusing = true;
        }

        #endregion
        private void HandleRoutedEvent(object sender, RoutedEventArgs e)
        {

        }

        private void FocusEngineeringLog(object sender, RoutedEventArgs e)
        {
            // Requires that this control sits exactly five Parent levels below an AvalonDock
            // ManagedContent; any other nesting makes a cast throw, or a null Parent throws on
            // access.
            var content = (AvalonDock.ManagedContent)((FrameworkElement)((FrameworkElement)((FrameworkElement)((FrameworkElement)this.Parent).Parent).Parent).Parent).Parent;
            if (content.Manager.DockableContents != null)
            {
                for (int i = 0; i < content.Manager.DockableContents.Count; i++)
                {
                    // The title must match exactly, and Focus is called on every matching pane in
                    // list order.
                    if (content.Manager.DockableContents[i].Title == "Engineering Log")
                        content.Manager.DockableContents[i].Focus();
                }
            }
        }

        public Visibility Visibility_Validate
        {
            get { return this.panelVisibility; }
            set
            {
                // The early return means bindings are not notified when the same value is set
                // again.
                if (this.panelVisibility == value) return;
                this.panelVisibility = value;
                this.OnPropertyChanged2("Visibility_Validate");
            }
        }
        /// <summary>
        /// A GButton whose ButtonType.SelectedIndex is 2 gives Hidden, while index 0 or a null
        /// ButtonAction gives Visible. Two or more selected objects give Hidden. With none
        /// selected, the result is Hidden only for a user-object document.
        /// </summary>
        public Visibility Validate_Script_Visibility()
        {
            var view = selectGraphicObjectHandler.Target as GView;
            if (view != null)
            {
                var document = view.Document as GDocument;
                if (document != null)
                {
                    var selObjs = view.SelectedObjects;
                    if (selObjs.Count == 1)
                    {
                        // Runs once, since the count was just checked to be 1.
                        foreach (var gObject in selObjs)
                        {
                            if ((gObject is AbstractGObjectWithoutAction) || (gObject is MultiTagViewer) || (gObject is GMatrixGrid) || (gObject is GMenu))
                            {
                                return Visibility.Hidden;
                            }

                            var button = gObject as GButton;
                            if (button != null)
                            {
                                if ((button.ButtonAction != null) && (button.ButtonAction.ButtonType.SelectedIndex != 0))
                                {
                                    return Visibility.Hidden;
                                }
                            }
                        }

                        return Visibility.Visible;
                    }
                    else
                    {
                        if (selObjs.Count > 1)
                        {
                            return Visibility.Hidden;
                        }
                        else
                        {
                            if (document.IsUserObject)
                            {
                                return Visibility.Hidden;
                            }
                        }
                    }
                }
            }
            // Also reached when the target is not a GView or its document is not a GDocument.
            return Visibility.Visible;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            var handler = this.propertyChangedHandler;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
