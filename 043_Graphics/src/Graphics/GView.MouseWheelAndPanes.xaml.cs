/*
 * Wires mouse-wheel scrolling and Ctrl+wheel zooming for the view and for certain embedded
 * controls, manages the pan toggle, and switches the view between the design, script and split
 * layouts. Wheel events from registered child controls and from topCanvas both drive the same
 * ZoomControler slider when Ctrl alone is held. The three Show methods share one pattern: they
 * record the active button in m_SelectedButton, recolor the buttons, and resize the rows of the
 * presentation grid. The script and split layouts also load ScriptView with the document's logical
 * objects and the current selection.
 */
using Editors;
using Graphics.Objects;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace Graphics
{
    /// <summary>
    /// Representation logicielle d'une vue graphique.
    /// </summary>
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Private functions

        /// <summary>
        /// Attaches the wheel handler only outside runtime. GGrouping is walked recursively, so
        /// matching controls inside nested groupings are registered too. Any other object type gets
        /// no handler.
        /// </summary>
        private void RegisterObjectPreviewMouseWheelEvent(IGraphicObject oObject)
        {
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (oObject is GMatrixGrid || oObject is GAlarm || oObject is MultiTagViewer)
                {
                    oObject.Component.PreviewMouseWheel += new MouseWheelEventHandler(Component_PreviewMouseWheel);
                }
                else if (oObject is GGrouping)
                {
                    for (var i = 0; i < (oObject as GGrouping).Children.Count; i++)
                    {
                        RegisterObjectPreviewMouseWheelEvent(((GGrouping)oObject).Children[i]);
                    }
                }
                else if (oObject is GTrend)
                {
                    oObject.Component.PreviewMouseWheel += new MouseWheelEventHandler(Component_PreviewMouseWheel);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Without exactly Ctrl held, scrolls the outer viewer 48 units per event, whatever the
        /// size of Delta, and leaves the event unhandled.
        /// </summary>
        private void Component_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                if (e.Delta < 0)
                {
                    scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 48);
                }
                else
                {
                    scroll.ScrollToVerticalOffset(scroll.VerticalOffset - 48);
                }
                return;
            }

            // With Ctrl, sets the slider to log2 of the zoom level nudged by 0.025. For example,
            // zoom 1.0 with the wheel rolled up gives log2(1.025), about 0.036. Marking the event
            // handled stops the child control from also acting on it.
            Point ptMousePos = e.GetPosition(topCanvas);
            ZoomControler.ZoomSlider.Value = e.Delta > 0 ? Math.Log(ZoomControler.ZoomLevel + 0.025, 2.0) : Math.Log(ZoomControler.ZoomLevel - 0.025, 2.0);
            e.Handled = true;

            return;
        }

        private void topCanvas_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Without Ctrl, stores the scroll offsets as they stand when the event arrives and
            // lets the event continue unhandled.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                VOffset = scroll.VerticalOffset;
                HOffset = scroll.HorizontalOffset;
                return;
            }

            // Same zoom step as in Component_PreviewMouseWheel: each Ctrl+wheel event moves the
            // zoom level by 0.025, expressed on the slider's log2 scale.
            Point ptMousePos = e.GetPosition(topCanvas);
            ZoomControler.ZoomSlider.Value = e.Delta > 0 ? Math.Log(ZoomControler.ZoomLevel + 0.025, 2.0) : Math.Log(ZoomControler.ZoomLevel - 0.025, 2.0);
            e.Handled = true;
        }

        private void PanMode_Click(object sender, RoutedEventArgs e)
        {
            // Checking the toggle only sets the ScrollAll cursor and prePanPending. Unchecking
            // clears both.
            if (PanMode.IsChecked == true)
            {
                topCanvas.Cursor = Cursors.ScrollAll;
                prePanPending = true;
                return;
            }

            prePanPending = false;
            topCanvas.Cursor = null;

            // EndPan is called only when m_bPanning shows that a pan is under way.
            if (!m_bPanning)
            {
                // Pas besoin d'annuler, sortie.
                return;
            }

            EndPan();
        }
        #region ScrollViewer

        /// <summary>
        /// The pan toggle is offered only while at least one scrollbar is visible, because there is
        /// nothing to pan otherwise. The vertical handler below applies the same rule.
        /// </summary>
        private void HorizontalScrollBarIsChanged(object sender, EventArgs e)
        {
            if (scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible || scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
            {
                PanMode.IsEnabled = true;
                PanMode.Visibility = Visibility.Visible;
            }
            else
            {
                PanMode.IsEnabled = false;
                PanMode.Visibility = Visibility.Collapsed;
            }
        }

        private void VerticalScrollBarIsChanged(object sender, EventArgs e)
        {
            if (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible || scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                PanMode.IsEnabled = true;
                PanMode.Visibility = Visibility.Visible;
            }
            else
            {
                PanMode.IsEnabled = false;
                PanMode.Visibility = Visibility.Collapsed;
            }
        }
        #endregion ScrollViewer
        #endregion Private functions

        #region Button color

        /// <summary>
        /// Compares references, so this is true only after ShowDesign has run last among the three
        /// Show methods.
        /// </summary>
        public bool IsDesignChecked()
        {
            return m_SelectedButton == designButton;
        }

        private void Button_SetSelectedColor(Button button)
        {
            button.Foreground = k_ButtonUnselectedForeground;
            button.Background = k_ButtonUnselectedBackground;
        }

        private void Button_SetUnselectedColor(Button button)
        {
            button.Background = k_ButtonSelectedBackground;
            button.Foreground = k_ButtonSelectedForeground;
        }

        private void Button_SetHoverColor(Button button)
        {
            button.Foreground = k_ButtonUnselectedBackground;
        }
        #endregion Button color

        #region Show design

        /// <summary>
        /// Cache le code la zone de texte XAML (Show XAML/ DWG)
        /// et affiche l'interface de conception (Design).
        /// </summary>
        private void ShowDesign()
        {
            m_SelectedButton = designButton;

            Button_SetUnselectedColor(splitButton);
            Button_SetUnselectedColor(scriptButton);

            // A button under the mouse keeps its current colors rather than being given the
            // selected ones.
            if (!designButton.IsMouseOver)
                Button_SetSelectedColor(designButton);

            // The canvas row takes the grid's first-row height. The middle row and the script row
            // collapse to zero.
            presentation.RowDefinitions[RowCanvas].Height = base.RowDefinitions[0].Height;
            presentation.RowDefinitions[1].Height = new GridLength(0);

            presentation.RowDefinitions[RowScript].Height = new GridLength(0);

            // Before initialization, only the layout is changed. The zoom border and focus are
            // left untouched.
            if (!IsInitialized)
                return;

            borderZoom.Visibility = Visibility.Visible;

            scroll.Focus();
        }

        #endregion Show Design

        #region Show script

        /// <summary>
        /// Affiche le code XAML de la vue (Script).
        /// </summary>
        private void ShowScript()
        {
            m_SelectedButton = scriptButton;
            Button_SetUnselectedColor(designButton);
            Button_SetUnselectedColor(splitButton);

            if (!scriptButton.IsMouseOver)
                Button_SetSelectedColor(scriptButton);

            // Collapses the canvas and middle rows and gives the script row the full height. The
            // zoom control is hidden because there is no canvas to zoom.
            presentation.RowDefinitions[RowCanvas].Height = new GridLength(0);
            presentation.RowDefinitions[1].Height = new GridLength(0);

            presentation.RowDefinitions[RowScript].Height = base.RowDefinitions[0].Height;
            borderZoom.Visibility = Visibility.Collapsed;

            // The editor gets the selected object only when exactly one is selected. With none or
            // several selected, it gets null.
            ScriptView.InitializeEditor(Document.getLogicalObjects(), m_oSelectedObjects.Count == 1 ? m_oSelectedObjects[0] : null, false);

            // With a selection, the object's text area takes focus. With no selection, the editor
            // focuses on the view itself.
            if (m_oSelectedObjects.Count > 0)
            {
                ScriptView.InitializeFocusedTextArea();
            }
            else
            {
                ScriptView.InitializeViewScriptFocused(this, false);
                ScriptView.InitializeGViewFocusedTextArea();
            }
        }

        #endregion Show script

        #region Show split

        /// <summary>
        /// Affiche l'interface de conception avec le code XAML (Split).
        /// </summary>
        private void ShowSplit()
        {
            m_SelectedButton = splitButton;
            Button_SetUnselectedColor(designButton);
            Button_SetUnselectedColor(scriptButton);

            if (!splitButton.IsMouseOver)
                Button_SetSelectedColor(splitButton);

            // Canvas and script rows share the first-row height, and the middle row gets a fixed
            // 25-unit strip between them. Unlike ShowDesign, there is no IsInitialized check here.
            presentation.RowDefinitions[RowCanvas].Height = base.RowDefinitions[0].Height;
            presentation.RowDefinitions[1].Height = new GridLength(25);
            presentation.RowDefinitions[RowScript].Height = base.RowDefinitions[0].Height;
            borderZoom.Visibility = Visibility.Visible;
            scroll.Focus();

            // Loads the editor the same way as ShowScript, so the script pane matches the current
            // selection.
            ScriptView.InitializeEditor(Document.getLogicalObjects(), m_oSelectedObjects.Count == 1 ? m_oSelectedObjects[0] : null, false);

            if (m_oSelectedObjects.Count > 0)
            {
                ScriptView.InitializeFocusedTextArea();
            }
            else
            {
                ScriptView.InitializeViewScriptFocused(this, false);
                ScriptView.InitializeGViewFocusedTextArea();
            }
        }
        #endregion Show split
    }
}
