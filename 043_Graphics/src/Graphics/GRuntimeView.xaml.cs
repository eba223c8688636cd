/*
 * Holds the state of a WPF runtime window: its graphic objects, document, opened screens, hot-key
 * bindings, saved sizes and positions, and Win32 hooks. Two properties map flags onto visibility.
 * IsAdornerVisible switches between the loading adorner and the presentation canvas. IsCached
 * treats a collapsed window as cached. User32 imports give access to native window styles, the
 * menu bar and display settings.
 */
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Graphics.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using XamlAnimatedGif;

namespace Graphics
{

    /// <summary>
    /// Interaction logic for GRuntimeView.xaml
    /// </summary>
    public partial class GRuntimeView : Window, IGWindow, IRuntimeView, INotifyPropertyChanged, IDisposable
    {           

        List<IGraphicObject> graphicObjects;

        GDocument document;

        bool isInitialized;

        public List<GGroupScreen> lOpenedScreens=new();
        /// <summary>
        /// Each hot key maps to a list of graphic objects, so one key can reach several objects.
        /// </summary>
        Dictionary<GHotKeys, List<IGraphicObject>> hotKeyBindings;
        List<Key> pressedKeys = new();
        /// <summary>
        /// Null means that no hot key is currently active.
        /// </summary>
        GHotKeys activeHotKey = null;

        /// <summary>
        /// Reads false when no loading adorner exists, and writes are dropped then. When shown, the
        /// canvas is set to Hidden rather than Collapsed, so it keeps its layout space while only
        /// the adorner is visible.
        /// </summary>
        public bool IsAdornerVisible
        {
            get
            {
                if (LoadAdorner == null) return false;
                return LoadAdorner.IsAdornerVisible;
            }
            set
            {
                if(LoadAdorner != null)
                {
                    LoadAdorner.IsAdornerVisible = value;
                    presentationCanvas.Visibility = value ? Visibility.Hidden : Visibility.Visible;
                }
            }
        }
        public bool HasAccessTaskBar = false;
        /// <summary>
        /// Cached means Collapsed. Any exception from setting Visibility is swallowed, so a failed
        /// write leaves the previous state in place without notice.
        /// </summary>
        public bool IsCached
        {
            get
            {
                return this.Visibility == Visibility.Collapsed;
            }
            set
            {
                try
                {
                    this.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                }
                catch { }
            }
        }

      

        #region MinMax,Editar

        double savedLeft2;//Estado original do graphicwindow
        double savedLeft;

        bool isClosing;
        bool isWaiting;
        BrushAnimator animator;
        /// <summary>
        /// These imports read and write a native window value by index; DrawMenuBar repaints the
        /// menu bar after such a change.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern bool DrawMenuBar(IntPtr hWnd);
        
        
        
        private bool bWindowMaximized;
        Dictionary<Window, Dictionary<string, object>> dialogProperties;
        double dPreviousWidth;
        double previousHeight;
        IGWindow parentWindow;
         /// <summary>
         /// Fills the DEVMODE structure for the named display device and mode number.
         /// </summary>
         [DllImport("user32.dll")]
    public static extern bool EnumDisplaySettings(
      string deviceName, int modeNum, ref DEVMODE devMode);

     
        
        /// <summary>
        /// Both sources and hooks are nullable and stay null until a native handle is attached.
        /// </summary>
        HwndSource? hwndSource;
        HwndSource? commandHwndSource;
        HwndSourceHook? hwndHook;        //Variáveis hook de ações extra
        HwndSourceHook? commandHook;

        /// <summary>
        /// These are the Win32 system-command message and its minimize, maximize and restore
        /// command codes.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_RESTORE = 0xF120;

        
        bool isDialogShown;

        List<Size> sizeHistory;

        MenuItem menuItem;
        #endregion

        PropertyChangedEventHandler propertyChangedHandler;

        List<AbstractGObjectWithAction> actionObjects;

        bool isDisposed;

        internal ScrollViewer oScrollViewer;
        internal AdornedControl LoadAdorner;
        internal LoadingWait LoadingWait;
        internal Canvas presentationCanvas;
    }
}
