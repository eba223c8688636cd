/*
 * Partial window code that shows the window as a dialog once another window is visible, installs
 * Win32 message hooks when the window loads, and opens any graphics queued before loading.
 * OnWindowLoaded opens the queued graphics, adds the non-client hook, and then adjusts the window
 * style or adds the system-command hook depending on isDialogShown. It ends by activating the
 * first docked layout document. HandleSystemCommand records the time of maximize, minimize and
 * restore commands in ViewerTagManager.LastUserInteraction. The remaining methods cancel closing
 * for chrome-less or dialog documents and refresh screen-tag references.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using WPFHelpers;
using Xceed.Wpf.AvalonDock.Layout;

namespace Graphics
{
    public partial class GRuntimeView : Window, IRuntimeView, INotifyPropertyChanged, IGWindow, IDisposable
    {
        public async void ShowDialogAsync(Window window)
        {
            // Yields at ApplicationIdle until the given window is visible, then runs this window's
            // ShowDialog on that window's dispatcher.
            window.Focus();
            while (!window.IsVisible)
                await System.Windows.Threading.Dispatcher.Yield(System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            await window.Dispatcher.InvokeAsync(() => ShowDialog(), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        public IGWindow OwnerTab
        {
            get { return parentWindow; }
            set { parentWindow = value; }
        }

        /// <summary>
        /// Prefers the tab owner set through OwnerTab; otherwise uses the WPF Owner, which gives
        /// null when that owner is not an IGWindow.
        /// </summary>
        IGWindow IGWindow.Owner => parentWindow != null ? parentWindow : Owner as IGWindow;

        /// <summary>
        /// Never sets handled, so every message still reaches normal processing; it only stamps the
        /// interaction time.
        /// </summary>
        private static IntPtr HandleSystemCommand(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SYSCOMMAND:
                    if (wParam.ToInt32() == SC_MAXIMIZE)
                    {
                        ViewerTagManager.LastUserInteraction = DateTime.Now;
                        break;
                    }

                    if (wParam.ToInt32() == SC_MINIMIZE)
                    {
                        ViewerTagManager.LastUserInteraction = DateTime.Now;
                        break;
                    }

                    if (wParam.ToInt32() == SC_RESTORE)
                    {
                        ViewerTagManager.LastUserInteraction = DateTime.Now;
                        break;
                    }
                    break;
            }

            return hwnd;
        }

        private IntPtr HandleNonClientMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr result = IntPtr.Zero;
            try
            {
                // For a movable, resizable document, a disabled window swallows maximize, minimize
                // and restore commands by returning zero with handled set. An enabled window lets
                // them through.
                if (((GDocument)Document).Move && ResizeMode != ResizeMode.NoResize)
                {
                    if (IsEnabled)
                        return hwnd;

                    if (wParam.ToInt32() == SC_MAXIMIZE || wParam.ToInt32() == SC_MINIMIZE || wParam.ToInt32() == SC_RESTORE)
                    {
                        handled = true;
                        result = IntPtr.Zero;
                        return result;
                    }

                    return hwnd;
                }

                handled = false;

                // Which messages are blocked depends on Move: a fixed document blocks both listed
                // messages with that wParam, a movable one only the second.
                if (!((GDocument)Document).Move)
                {
                    if ((msg == 161 || msg == 163) && wParam.ToInt32() == 2)
                        handled = true;
                }
                else if (msg == 163 && wParam.ToInt32() == 2)
                {
                    handled = true;
                }
            }
            catch
            {
                // Any failure, such as Document not being a GDocument, leaves the message
                // unhandled.
                return hwnd;
            }

            return result;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dialogProperties != null)
                {
                    // Each queued key and value is opened once, and the queue is then dropped, so
                    // a later load opens nothing again.
                    lock (dialogProperties)
                    {
                        var dict = dialogProperties;
                        foreach (var kvp in dict)
                            OpenGraphic(kvp.Key, kvp.Value);
                    }
                    dialogProperties = null;
                }

                hwndHook = new HwndSourceHook(HandleNonClientMessage);
                hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                hwndSource.AddHook(hwndHook);

                // Only windows not shown as dialogs get the style change and menu redraw; dialogs
                // instead get the system-command hook.
                if (!isDialogShown)
                {
                    IntPtr handle = new WindowInteropHelper(this).Handle;
                    // With header buttons disabled, one bit is cleared from the window style value
                    // before the menu bar is redrawn.
                    if (!((GDocument)Document).ShowHeaderButtons)
                        SetWindowLong(handle, -16, GetWindowLong(handle, -16) & ~0x00080000);
                    DrawMenuBar(handle);
                }
                else
                {
                    commandHwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                    commandHook = new HwndSourceHook(HandleSystemCommand);
                    commandHwndSource.AddHook(commandHook);
                }

                // Not awaited, so any exception from it does not reach this handler. An exception
                // from an earlier step skips every step after it.
                ProcessAsync();
            }
            catch
            {
            }
        }

        private async Task ProcessAsync()
        {
            // The short delay lets the dock layout populate before the first LayoutDocument is
            // looked up.
            await Task.Delay(100);
            if (winHost.LayoutRoot != null)
            {
                var doc = winHost.LayoutRoot.Descendents().OfType<Xceed.Wpf.AvalonDock.Layout.LayoutDocument>().FirstOrDefault();
                if (doc != null)
                {
                    // Selecting a document that is already selected changes nothing, so it is
                    // activated instead.
                    if (doc.IsSelected)
                        doc.IsActive = true;
                    else doc.IsSelected = true;
                }
            }
        }

        private void RefreshTemplates()
        {
            // Pending dispatcher work runs first, so templates see the current state.
            WPFHelper.DoEvents();
            if (document != null)
                document.ExecuteTemplatesAllOnTagChanged();
        }

        private void GControlLibrary_Closing(object sender, CancelEventArgs e)
        {
            // Windows without chrome or header buttons, and dialog documents, cannot be closed
            // this way.
            if ((((GDocument)Document).WindowStyle == Objects.Properties.GraphicsDocProperty.GraphicWindowStyle.None && !((GDocument)Document).ShowHeaderButtons) || (Document as GDocument).Dialog)
            {
                e.Cancel = true;
            }
        }

        public void UpdateScreenTagReference()
        {
            UpdateScreenTags(ref document);
            DispatchGraphicUpdates();
        }

        private void UpdateScreenTags(ref GDocument doc)
        {
            // Tags missing from DocLogic are skipped, and nothing is updated when DocLogic is
            // null.
            foreach (var resource in doc.ScreenTags.Dic.Keys)
                if (doc.DocLogic != null && doc.DocLogic.getScreenTag(resource) != null)
                    doc.DocLogic.getScreenTag(resource).UpdateInternalTagReference();
        }
    }
}
