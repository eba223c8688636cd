/*
 * Opens runtime screens for the graphics manager, either as their own windows or inside a group
 * screen. OpenGraphic2 reuses a cached window for the screen name when one exists. Otherwise it
 * loads the screen's ".gra" document and builds a GRuntimeView, subscribes the document and its
 * objects to the engine, and initialises nested tab documents. It then sets initial tags, wires
 * window events and adds the view to LoadedViews, optionally caching or showing it.
 * OpenSelectedScreen picks a group screen's screen from its expression or initial list and opens
 * it there. Actions queued through GEngineHelper are flushed after setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Graphics;
using Graphics.Helpers;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Engine;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using WPFHelpers.Utils;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace GraphicsEngine
{
    public partial class GraphicsManager
    {
        #region Methods

        /// <summary>
        /// Recursively prepares documents hidden inside container objects. For a tab, every TabItem
        /// whose content is a ScrollViewer holding a GTabRuntimeView with a GDocument gets
        /// SetObjectsInitValues. User objects and groupings recurse into their children. Any other
        /// object, or a tab with no m_oTab control, does nothing.
        /// </summary>
        private static void InitializeNestedObjects(object graphicObject)
        {
            GTab tab = graphicObject as GTab;
            if (tab != null)
            {
                if (tab.m_oTab == null)
                    return;

                foreach (object tabItem in tab.m_oTab.Items)
                {
                    // Each tab item is cast directly to TabItem; content of any other shape is
                    // skipped by the checks that follow.
                    ScrollViewer scrollViewer = ((TabItem)tabItem).Content as ScrollViewer;
                    if (scrollViewer == null)
                        continue;

                    GTabRuntimeView tabView = scrollViewer.Content as GTabRuntimeView;
                    if (tabView == null)
                        continue;

                    Graphics.GDocument tabDocument = tabView.Document as Graphics.GDocument;
                    if (tabDocument != null)
                        tabDocument.SetObjectsInitValues();
                }
                // Returning here keeps a GTab from also being tested as a user object or grouping.
                return;
            }

            GUserObject userObject = graphicObject as GUserObject;
            if (userObject != null)
            {
                foreach (IGraphicObject child in userObject.Children)
                    InitializeNestedObjects(child);
                return;
            }

            GGrouping grouping = graphicObject as GGrouping;
            if (grouping != null)
            {
                foreach (IGraphicObject child in grouping.Children)
                    InitializeNestedObjects(child);
            }
        }

        /// <summary>
        /// Both arguments are cast directly, so callers must pass a GGroupScreen and a GDocument.
        /// Nothing is opened while the document is being built for the cache.
        /// </summary>
        private static void OpenSelectedScreen(object groupScreenObject, object documentObject)
        {
            GGroupScreen groupScreen = (GGroupScreen)groupScreenObject;
            Graphics.GDocument document = (Graphics.GDocument)documentObject;

            if (document.IsCaching)
                return;

            string screenName = null;

            // Screen given by the selected screen expression
            if (groupScreen.SelectedScreen.LogicalExpr != null && !string.IsNullOrEmpty(groupScreen.SelectedScreen.Expr))
            {
                ((ILogicalUnit)groupScreen.SelectedScreen.LogicalExpr).Execute((object[])null);
                // The logical unit runs before Expression is read. An empty result falls through
                // to the initial screen list.
                screenName = groupScreen.SelectedScreen.Expression;
            }

            // Screen given by the initial screen list
            if (string.IsNullOrEmpty(screenName))
            {
                GPropCombo initialScreenList = groupScreen.InitialScreenList;
                // Index 0 is skipped, so only an entry at index 1 or later supplies a name. With
                // index 0 and no expression, screenName stays null and the method returns below.
                if (initialScreenList.SelectedIndex != 0)
                    screenName = initialScreenList.SelectedValue;
            }

            if (string.IsNullOrEmpty(screenName))
                return;

            // The owning document's full name is built from its path plus the editor's path and
            // extension; CanSetScreen checks it against the candidate screen name.
            string documentName = Paths.GetDocumentFullNameFromPath(((AbstractDocument)document).Path, ((AbstractDocument)document).Editor.Path, ((AbstractDocument)document).Editor.Extention);
            string crossReferenceError = string.Empty;

            // On success the screen opens inside the group screen and queued actions run. On
            // failure the error text filled through the ref argument is shown in the group
            // screen's cross-reference grid instead.
            if (GGroupScreen.CanSetScreen(screenName, documentName, document, ref crossReferenceError))
            {
                GEngine.openGraphicInScreen(groupScreen, screenName);
                GEngineHelper.ExecutePendingActions();
            }
            else
            {
                groupScreen.SetCrossReferenceGrid(screenName, crossReferenceError);
            }
        }

   /// <summary>
   /// Returns a view for the caller to show, or the reused cached window. Returns null when the
   /// name is empty, the file is missing or not a GDocument, a single-window screen is already
   /// open, the window was shown here, or privileges are insufficient. With forCaching the cache
   /// lookup is skipped and every top-level item gets nested initialisation.
   /// </summary>
   private GRuntimeView OpenGraphic2(string screenName, bool isMainView, bool showWindow, Dictionary<string, string> initialTags, bool withoutOwner, bool forCaching)
   {
      string graphicPath = string.Empty;
      // The previous override cursor is saved so the finally block restores it on every exit,
      // including early returns and exceptions.
      Cursor previousCursor = System.Windows.Input.Mouse.OverrideCursor;
      System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
      try
      {
         // Stays null when forCaching, so step 10 never stores a window built for caching. A
         // cache-enabled screen with no stored window yet reaches step 10 and is added there.
         GPropCache cacheProperty = null;
         if (string.IsNullOrEmpty(screenName))
         {
            return null;
         }

         // LOADING CACHED GRAPHICS
         if (!forCaching)
         {
            cacheProperty = CacheWindowsHelper.GetCachedWindowProperty(screenName);
            if ((cacheProperty != null) && cacheProperty.IsEnable.Value)
            {
               GRuntimeView cachedWindow = CacheWindowsHelper.GetCachedWindow(screenName);
               if (cachedWindow != null)
               {
                  // The reused window is marked live again before its cache functions are
                  // reinitialised.
                  cachedWindow.IsCached = false;
                  cachedWindow.InitializeCacheFunctions();
      
                  // A CenterOwner window is recentred on the engine's current actual view, using
                  // that view's top, left, width and height.
                  if (cachedWindow.WindowStartupLocation == WindowStartupLocation.CenterOwner)
                  {
                     GEngine runtimeEngine = GetEngine as GEngine;
                     if (runtimeEngine != null)
                     {
                        IGWindow gWindow = runtimeEngine.actualView;
                        if (gWindow != null)
                        {
                           cachedWindow.CenterWindowOnOwner(gWindow.Top, gWindow.Left, gWindow.Width, gWindow.Height);
                        }
                     }
                  }

                  IDocument oCachedRuntimeDoc = cachedWindow.Document;
                  if (oCachedRuntimeDoc is Graphics.GDocument document)
                  {
                     foreach (IGraphicObject item in document.Items)
                     {
                        GTab tab = item as GTab;
                        // For cache-enabled tabs only the currently selected tab's document is
                        // reinitialised. Every other item is visited like a freshly loaded object.
                        if ((tab != null) && tab.Cache.IsEnable.Value)
                        {
                           Control tabControl = tab.m_oTab;
                           if (tabControl != null)
                           {
                              ScrollViewer scrollViewer = ((TabControl)tabControl).SelectedContent as ScrollViewer;
                              if (scrollViewer != null)
                              {
                                 GTabRuntimeView tabView = scrollViewer.Content as GTabRuntimeView;
                                 if (tabView != null)
                                 {
                                    Graphics.GDocument tabDocument = tabView.Document as Graphics.GDocument;
                                    if (tabDocument != null)
                                    {
                                       tabDocument.InitializeCacheFunctions();
                                    }
                                 }
                              }
                           }
                        }
                        else
                        {
                           VisitGraphicObjects(item, document);
                        }
                     }
      
                     document.InitializeCacheFunctions();
                     document.SetInitialScreenTags(initialTags);
      
                     // Starting the first view element is queued under the document's full name,
                     // then pending actions are flushed.
                     GEngineHelper.AddOnOpenActionToExecute(document.FullName,
                        () =>
                        {
                           IGraphicObject firstViewElement = document.Items.FirstOrDefault(x => x is GViewElement);
                           GViewElement gViewElement = firstViewElement as GViewElement;
                           if (gViewElement != null)
                           {
                              gViewElement.InitOnWhile();
                              gViewElement.StartTimer();
                           }
                        });
      
                     GEngineHelper.ExecutePendingActions();
      
                     IGraphicObject viewElementItem = document.Items.FirstOrDefault(x => x is GViewElement);
                     if (viewElementItem is GViewElement gViewElement)
                     {
                        gViewElement.InitOnWhile();
                        gViewElement.StartTimer();
                     }
      
                     // Template tag-changed handlers run after the initial screen tags have been
                     // applied.
                     document.ExecuteTemplatesAllOnTagChanged();
                  }
      
                  RuntimeLogger.Log(LogLevel.MessageSeverity.Info,
                     RuntimeSource.Graphics,
                     string.Format(StringTable.GraphicsManager_ScreenOpened,
                        screenName, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));
      
                  // The handler activates the window once it becomes visible and then detaches
                  // itself.
                  cachedWindow.IsVisibleChanged += OnViewVisibilityChanged;
                  return cachedWindow;
               }
            }
         }
      
      
         // 1 - Check and open graphic file
         graphicPath = Paths.FormPath(Paths.GraphicsPath, screenName);
         // The graphics path and screen name form the base path, and the file must exist with
         // ".gra" appended; otherwise an error is logged and null returned.
         if (!Paths.Exists(graphicPath + ".gra"))
         {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
               RuntimeSource.Graphics,
               string.Format(StringTable.MsgError_GraphicDoesntExist,
                  screenName, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));
            return null;
         }


         // 2 - Open the screen document for the given screen name
         IDocument oDoc = new GEditor().CreateDocument(graphicPath);
         Graphics.GDocument screenDocument = oDoc as Graphics.GDocument;
         if (screenDocument == null)
         {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
               RuntimeSource.Graphics,
               string.Format(StringTable.MsgError_GraphicDoesntExist,
                  screenName, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));
            return null;
         }


         // 3 - Checks whenever the screen will be in a single window or in a multi-window context
         if (screenDocument.SingleWindow)
         {
            // For a single-window screen, each loaded view's document full name is compared with
            // screenName. A match activates that window and returns null, so no second copy opens.
            GEditor editor = new GEditor();
            foreach (GRuntimeView oView in LoadedViews)
            {
               if (Paths.GetDocumentFullNameFromPath(oView.Document.Path, editor.Path, editor.Extention) == screenName)
               {
                  oView.Activate();
                  return null;
               }
            }
         }


         // 4 - Create the screen (window) content from document
         GRuntimeView view = new GRuntimeView(screenDocument);
         // IsCaching is set before subscribing; while it is true, OpenSelectedScreen returns early
         // for this document.
         if (forCaching)
         {
            screenDocument.IsCaching = true;
         }
         screenDocument.Subscribe(engine, true);

         // 4.1 - Set the window title
         if (LanguageHelper.IsLanguageEnabled)
            view.Title = LanguageHelper.GetLanguageValue(screenDocument.Title.Expression);
         else
            view.Title = screenDocument.Title.Expression;

         // 4.2 - Prepare the MultiTagViewer objects for runtime
         foreach (IGraphicObject multiTagViewer in screenDocument.Items.Where(x => x is MultiTagViewer).ToList())
         {
            ((GEngine)engine).HookUpdateMTVDynamic(multiTagViewer as MultiTagViewer);
         }

         // 4.3 Prepare the graphic objects for runtime
         screenDocument.SubscribeObjects(engine, true);
         // Every item is visited. Nested initialisation applies only to cache-enabled tabs
         // normally, but to every item when forCaching.
         foreach (IGraphicObject graphicObject in screenDocument.Items)
         {
            VisitGraphicObjects(graphicObject, screenDocument);
            // 4.3.1 - Prepare the tabs for runtime
            if (!forCaching)
            {
               GTab tab = graphicObject as GTab;
               if ((tab == null) || !tab.Cache.IsEnable.Value)
               {
                  continue;
               }
            }
            InitializeNestedObjects(graphicObject);
         }

         // After initial values are set the flag is cleared, so group screens in this document are
         // no longer blocked.
         if (forCaching)
         {
            screenDocument.SetObjectsInitValues();
            screenDocument.IsCaching = false;
         }

         // 4.4 - Set the labels from initial values
         screenDocument.SetInitialScreenTags(initialTags);

         // 4.5 - Schedule an action to execute after screen open to ensure set values from indexer will take place.
         if (!forCaching)
         {
            // Queued under the document's full name and flushed at the next step, so template
            // handlers see values set during opening.
            GEngineHelper.AddOnOpenActionToExecute(screenDocument.FullName,
               () =>
               {
                  screenDocument.ExecuteTemplatesAllOnTagChanged();
               });
         }

         GEngineHelper.ExecutePendingActions();

         // Posted to the current dispatcher at Send priority, so the first GViewElement starts its
         // loop and timer after this method rather than inline. Only the first view element found
         // is started.
         Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
         {
            IGraphicObject gObj = screenDocument.Items.FirstOrDefault(x => x is GViewElement);
            if (gObj is GViewElement gViewElement)
            {
               gViewElement.InitOnWhile();
               gViewElement.StartTimer();
            }
         }), DispatcherPriority.Send);


         // 5 - Force kiosk mode
         if (ProjectSettingsHandler.KioskMode && Program.IsRuntime)
         {
            // View types are registered only when kiosk mode is on and the program is in runtime.
            RegisterViewTypes();
         }


         // 6 - Set the screen owner
         if (withoutOwner)
         {
            // The owner is chosen here. withoutOwner clears it; a main view, or the first view
            // when none is current, becomes currentView. Any other view is owned by the engine's
            // actual view unless that view is closing.
            view.Owner = null;
         }
         else if (isMainView || (currentView == null))
         {
            currentView = view;
         }
         else
         {
            GEngine runtimeEngine = GetEngine as GEngine;
            if (runtimeEngine != null)
            {
               if (((runtimeEngine.actualView != null) && !runtimeEngine.actualView.IsClosing))
               {
                  // If the actual view is null or closing, Owner is left unchanged.
                  view.Owner = ((GEngine)GetEngine).actualView;
               }
            }
            else
            {
               // Without a GEngine the view gets no owner.
               view.Owner = null;
            }
         }


         // 7 - Preparing the screen (window) object for interaction
         view.Closed += OnViewClosed;
         // Closing, close and focus handlers are attached before the view is recorded in
         // LoadedViews. Both GotFocus and PreviewGotKeyboardFocus update the actual view.
         view.Closing += OnRuntimeViewClosing;
         view.GotFocus += SetActualView;
         view.PreviewGotKeyboardFocus += SetActualView;


         // 8 - Saving control as loaded
         LoadedViews.Add(view);


         // 9 - Notify screen loaded
         if (!forCaching)
         {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info,
               RuntimeSource.Graphics,
               string.Format(StringTable.GraphicsManager_ScreenOpened,
                  screenName, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));
         }


         // 10 - Save into cache
         if ((cacheProperty != null) && cacheProperty.IsEnable.Value)
         {
            // Screens with an enabled cache property keep the view for later reuse by the
            // cached-window path above.
            CacheWindowsHelper.AddCachedWindow(screenName, view);
         }


         // 11 - Show the view directly when requested
         if (showWindow && screenDocument.IsSubscribed)
         {
            // A window is shown directly only when its document subscribed successfully.
            // OnViewLoaded is attached before ShowWindow so borders update once layout loads, and
            // null is returned because the caller has nothing left to show.
            view.Loaded += OnViewLoaded;
            view.ShowWindow();
            return null;
         }
         return view;
      }
      catch (InsufficientPrivilegeException)
      {
         // Lack of privilege yields null; other exceptions propagate after the cursor is restored.
         return null;
      }
      finally
      {
         System.Windows.Input.Mouse.OverrideCursor = previousCursor;
      }
   }

        /// <summary>
        /// Activates a reused cached window the first time it becomes visible, then unsubscribes so
        /// later visibility changes are ignored. Senders other than GRuntimeView are ignored.
        /// </summary>
        private void OnViewVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GRuntimeView view = sender as GRuntimeView;
            if (view == null)
                return;

            if (view.Visibility == Visibility.Visible)
            {
                view.Activate();
                view.IsVisibleChanged -= OnViewVisibilityChanged;
            }
        }

        /// <summary>
        /// Updates item borders once the shown view has finished loading.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            UpdateItemBorders(sender);
        }

      #endregion Methods
   }
}
