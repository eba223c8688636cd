/*
 * Tears down a runtime window's graphic objects, native message hooks, hot-key bindings and canvas
 * content in a fixed order, and builds the window's nested layout once. Dispose unregisters each
 * document item while the document is still alive, removes each hook before its HwndSource is
 * disposed, and stops animation before releasing the document. InitializeComponent creates the
 * canvas and LoadingWait adorner that Dispose later clears. The IGWindow members pass straight
 * through to the WPF Window base.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Graphics.Resources;

namespace Graphics;

public partial class GRuntimeView : Window, IGWindow
    {
        #region --    Dispose    ----

        /// <summary>
        /// A true argument releases managed state; isDisposed is set in either case, so any later
        /// call returns at once and nothing is disposed twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Each item of the document is passed to UnRegisterGraphicObject here, while the document is
                // still alive; the document itself is disposed only near the end.
                if (document != null)
                {
                    foreach (IGraphicObject item in document.Items)
                    {
                        UnRegisterGraphicObject(item);
                    }
                }

                // Each hook is removed before its HwndSource is disposed, and the field is nulled,
                // so later null checks see the source as gone.
                if (hwndSource != null)
                {
                    if (hwndHook != null)
                    {
                        hwndSource.RemoveHook(hwndHook);
                        hwndHook = null;
                    }

                    hwndSource.Dispose();
                    hwndSource = null;
                }

                if (commandHwndSource != null)
                {
                    if (commandHook != null)
                    {
                        commandHwndSource.RemoveHook(commandHook);
                        commandHook = null;
                    }

                    commandHwndSource.Dispose();
                    commandHwndSource = null;
                }

                if (graphicObjects != null)
                {
                    // Each slot is set to null after its object is disposed and before the list is
                    // cleared, so the list holds no disposed objects.
                    for (int i = 0; i < graphicObjects.Count; i++)
                    {
                        graphicObjects[i].Dispose();
                        graphicObjects[i] = null;
                    }

                    graphicObjects.Clear();
                    graphicObjects = null;
                }

                // Detaching these handlers stops load, key, mouse and location callbacks from
                // running against fields that are null by this point.
                Loaded -= OnWindowLoaded;
                Activated -= HandleDeactivated;
                PreviewKeyDown -= HandleKeyDown;
                PreviewMouseDown -= OnMouseButtonPressed;
                PreviewMouseMove -= OnMouseMoveHitTest;
                PreviewKeyUp -= HandleKeyUp;
                LocationChanged -= GDRuntimeView_LocationChanged;

                if (hotKeyBindings != null)
                {
                    // Every object in every bound list is disposed; an object listed under several
                    // hot keys gets Dispose once for each list it is in.
                    foreach (KeyValuePair<GHotKeys, List<IGraphicObject>> binding in hotKeyBindings)
                    {
                        List<IGraphicObject> objects = binding.Value;
                        for (int j = 0; j < objects.Count; j++)
                        {
                            objects[j].Dispose();
                            objects[j] = null;
                        }

                        objects.Clear();
                    }

                    hotKeyBindings.Clear();
                    hotKeyBindings = null;
                }

                if (pressedKeys != null)
                {
                    pressedKeys.Clear();
                    pressedKeys = null;
                }

                // The cleared canvas was built by InitializeComponent, so on a window that was
                // never laid out this step is skipped.
                if (presentationCanvas != null)
                {
                    // Canvas children can only be changed on the canvas's dispatcher thread; from
                    // any other thread the work is handed to ClearPresentationCanvas through Dispatcher.Invoke,
                    // which blocks until it finishes.
                    if (presentationCanvas.Dispatcher.CheckAccess())
                    {
                        presentationCanvas.Children.Clear();
                        presentationCanvas = null;
                    }
                    else
                    {
                        Dispatcher.Invoke(new Action(ClearPresentationCanvas));
                    }
                }

                if (LoadingWait != null)
                {
                    LoadingWait.Dispose();
                    LoadingWait = null;
                }

                if (LoadAdorner != null)
                {
                    LoadAdorner.Dispose();
                    LoadAdorner = null;
                }

                if (lOpenedScreens != null)
                {
                    lOpenedScreens.Clear();
                    lOpenedScreens = null;
                }

                if (actionObjects != null)
                {
                    foreach (AbstractGObjectWithAction actionObject in actionObjects)
                    {
                        actionObject.Dispose();
                    }

                    actionObjects.Clear();
                    actionObjects = null;
                }

                // StopAnimation runs while the document is still set; the document is disposed and
                // nulled only after it.
                StopAnimation();

                if (document != null)
                {
                    document.Dispose();
                    document = null;
                }

                if (dialogProperties != null)
                {
                    dialogProperties.Clear();
                    dialogProperties = null;
                }

                // Clearing DataContext, Content and Template drops the window's references to its
                // bound data and visual tree.
                DataContext = null;
                Content = null;
                parentWindow = null;
                Template = null;
            }

            isDisposed = true;
        }

        #endregion



        #region --    Layout    ----

        /// <summary>
        /// Guarded by isInitialized, so a second call leaves the existing layout alone. The nesting
        /// is ScrollViewer, then AdornedControl, then the canvas with LoadingWait as its adorner.
        /// </summary>
        public void InitializeComponent()
        {
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;

            Closing += GDRuntimeView_Closing;

            presentationCanvas = new Canvas();
            LoadingWait = new LoadingWait();
            LoadAdorner = new AdornedControl
            {
                Content = presentationCanvas,
                AdornerContent = LoadingWait
            };
            oScrollViewer = new ScrollViewer
            {
                Content = LoadAdorner
            };

            Content = oScrollViewer;
        }

        #endregion



        #region --    IGWindow    ----

        /// <summary>
        /// The explicit IGWindow members forward to the Window base, so closing through the
        /// interface still raises Closing and reaches GDRuntimeView_Closing once
        /// InitializeComponent has subscribed it.
        /// </summary>
        void IGWindow.Close()
        {
            base.Close();
        }

        /// <summary>
        /// Width and Height read and write the Window's own size, in WPF device-independent units.
        /// </summary>
        double IGWindow.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }

        double IGWindow.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }

        #endregion
    }
