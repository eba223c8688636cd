/*
 * Holds small state objects that GraphicsManager passes to callbacks. One registers a class-wide
 * preview mouse-down handler for an owner type; when that handler fires, read-only text boxes are
 * ignored, the manager's kiosk input is initialized, and text or password boxes capture the mouse.
 * Several others each keep a GDocument and forward to its OnOpenGraphic. Two of them can also hide
 * the adorner of the document's runtime view, and one then re-runs a tab view's template change. A
 * shared instance supplies an exact-type filter for view elements.
 */
using System.Windows;
using Graphics;
using Graphics.Objects;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        private sealed partial class LoadedHandlerState
        {
            public System.Type OwnerType;
            public GraphicsManager Owner;
            public RoutedEventHandler LoadedHandler;

            internal void RegisterHandler()
            {
                // The delegate is created on the first call and stored, so later calls reuse the
                // same handler object, though each call registers it with EventManager again for
                // OwnerType.
                EventManager.RegisterClassHandler(OwnerType, UIElement.PreviewMouseDownEvent, LoadedHandler ?? (LoadedHandler = new RoutedEventHandler(OnPreviewMouseDown)));
            }

            /// <summary>
            /// Read-only boxes return before kiosk input is initialized. Any other sender, whether
            /// a box or not, triggers InitializeKioskInput, and only TextBox, PasswordBox and
            /// PhiTextBox senders then capture the mouse.
            /// </summary>
            internal async void OnPreviewMouseDown(object sender, System.Windows.RoutedEventArgs e)
            {
                if (sender is System.Windows.Controls.TextBox textbox && textbox.IsReadOnly)
                    return;

                if (sender is WPFHelpers.Controls.PhiTextBox phitextbox && phitextbox.IsReadOnly)
                    return;

                Owner.InitializeKioskInput();

                if (sender is System.Windows.Controls.TextBox editableTextbox)
                {
                    editableTextbox.CaptureMouse();
                }

                if (sender is System.Windows.Controls.PasswordBox passwordBox)
                {
                    passwordBox.CaptureMouse();
                }

                if (sender is WPFHelpers.Controls.PhiTextBox editablePhitextbox)
                {
                    editablePhitextbox.CaptureMouse();
                }
            }
        }

        private sealed class AdornerDocumentHandler
        {
            public GDocument Document;

            internal void OpenGraphic3()
            {
                Document.OnOpenGraphic();
            }

            internal void HideAdorner()
            {
                // Only a window implementing IRuntimeView has an adorner flag to clear; other
                // windows are left unchanged.
                if (Document.Window is IRuntimeView runtime_view)
                {
                    runtime_view.IsAdornerVisible = false;
                }
            }
        }

        private sealed class CacheState
        {
            public GDocument Document;

            internal void OpenDocument()
            {
                Document.OnOpenGraphic();
            }
        }

        private sealed class DocumentHolder
        {
            public GDocument Document;

            internal void RefreshDocument()
            {
                Document.OnOpenGraphic();
            }
        }

        private sealed class TabState
        {
            public GDocument Document;
            public GTabRuntimeView TabView;

            internal void OpenDocument()
            {
                Document.OnOpenGraphic();
            }

            internal void UpdateTemplates()
            {
                if (Document.Window is IRuntimeView runtime_view)
                {
                    runtime_view.IsAdornerVisible = false;
                }

                // The adorner is hidden first; when TabView is null, the template refresh is
                // skipped without error.
                TabView?.ExecuteTemplatesTagChanged();
            }
        }

        private sealed class DocumentContext
        {
            public GDocument Document;

            internal void ActivateDocument()
            {
                Document.OnOpenGraphic();
            }
        }

        /// <summary>The filter that picks a screen's own view element (not a derived type).</summary>
        private sealed class DelegateCache
        {
            /// <summary>
            /// One shared instance serves every caller, since the filter keeps no state.
            /// </summary>
            public static readonly DelegateCache Default = new DelegateCache();

            internal bool MatchesExactTypeTwo(IGraphicObject item) => item.GetType() == typeof(GViewElement);
        }

        private sealed partial class DispatchState
        {
            public object Sender;
            public GraphicsManager Manager;
        }
    }
}
