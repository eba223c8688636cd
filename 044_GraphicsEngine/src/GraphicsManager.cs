using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Graphics;
using Graphics.Objects;
using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using System.Globalization;

namespace GraphicsEngine
{
    /// <summary>
    /// Manages graphic for editor and module
    /// </summary>
    public partial class GraphicsManager
    {
        /// <summary>
        /// The field is static, so a new GraphicsManager replaces the engine seen by every instance
        /// and by the static helpers such as VisitGraphicObjects.
        /// </summary>
        private static IEngine engine;
        public IEngine GetEngine
        {
            get { return engine; }            
        }

        private List<GRuntimeView> runtimeViews;
        private GRuntimeView currentView;

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="eng">Engine instance to connect</param>
        public GraphicsManager(IEngine eng)
        {
            runtimeViews = new List<GRuntimeView>();

            engine = eng;
        }

        public List<GRuntimeView> LoadedViews
        {
            get { return this.runtimeViews; }
        }

        public void Close()
        {
            // Every loaded view is cast to Window, so a view that is not a Window throws an
            // InvalidCastException here. Whether a closed window is removed from LoadedViews
            // during this loop depends on its Close handling.
            foreach (Window w in LoadedViews)
            {
                w.Close();
            }
        }

        public void Reload()
        {
            foreach (Editors.IView eview in LoadedViews)
            {
                // Remove everything before new subscription
                ((Graphics.GDocument)eview.Document).SubscribeObjects(engine, false);

                // Unhook every MultiTagViewer from dynamic updates
                List<IGraphicObject> lst = ((GDocument)eview.Document).Items.Where(x => x.GetType().Name == "MultiTagViewer").ToList();
                // Viewers are matched by type name only. A type with this name that is not a
                // MultiTagViewer would reach the engine here as null from the "as" cast.
                foreach (IGraphicObject igo in lst)
                {
                    ((GEngine)engine).UnhookUpdateMTVDynamic(igo as MultiTagViewer);
                }

                // Subscribes the document first with false and then with true, the same pattern
                // SubscribeObjects follows around this block, before the graphic's open handling
                // runs again.
                eview.Document.Subscribe(engine, false);
                eview.Document.Subscribe(engine, true);
                ((GDocument)eview.Document).OnOpenGraphic();                    

                // Items is queried again after OnOpenGraphic, so the viewers hooked here are the
                // document's items after reopening, not the list that was unhooked above.
                lst = ((GDocument)eview.Document).Items.Where(x => x.GetType().Name == "MultiTagViewer").ToList();
                foreach (IGraphicObject igo in lst)
                {
                    ((GEngine)engine).HookUpdateMTVDynamic(igo as MultiTagViewer);
                }

                // Resubscribe every object to the engine
                ((Graphics.GDocument)eview.Document).SubscribeObjects(engine, true);
            }
        }

        /// <summary>
        /// Recursive walk over one object and its nested children. A GTab or GGroupScreen handles
        /// its own contents, so the walk stops there and does not descend further.
        /// </summary>
        private static void VisitGraphicObjects(object obj, object doc)
        {
            if (obj == null || doc == null) return;

            GTab tab = obj as GTab;
            GGroupScreen groupGObj = obj as GGroupScreen;
            GUserObject userGObj = obj as GUserObject;
            GGrouping grouping = obj as GGrouping;

            if (tab != null)
            {
                UpdateGTabItems(tab, engine, true, (doc as Editors.AbstractDocument).FullNameDocument, (doc as GDocument).IsCaching);
                return;
            }

            if (groupGObj != null)
            {
                OpenSelectedScreen(groupGObj, doc);
                return;
            }

            if (userGObj != null)
            {
                foreach (IGraphicObject child in userGObj.Children) VisitGraphicObjects(child, doc);
                return;
            }

            if (grouping != null)
            {
                foreach (IGraphicObject child in grouping.Children) VisitGraphicObjects(child, doc);
            }
        }


        public void OpenGraphic(string sGraphic)
        {
            // Opens the graphic with no tag values, not from the system tray, and with caching
            // off.
            OpenGraphic2(sGraphic, false, true, null, false, false);
        }

        /// <summary>
        /// Method for open a graphic on a container
        /// </summary>
        /// <param name="sGraphic">Full name of the graphic to load and open</param>
        /// <param name="tags">Dictionary of tag-values pair</param>
        public void OpenGraphic(string sGraphic, Dictionary<string, string> tags, bool isOpenedSystemTray)
        {
            OpenGraphic2(sGraphic, false, true, tags, isOpenedSystemTray, false);
        }

        /// <summary>
        /// Return a graphic on a container
        /// </summary>
        public GRuntimeView GetGraphic(string sGraphic, Dictionary<string, string> tags, bool caching)
        {
            // Passes false in the third argument where the OpenGraphic overloads pass true, and
            // forwards the caching flag.
            return OpenGraphic2(sGraphic, false, false, tags, false, caching);
        }

        /// <summary>
        /// Launches virtual keyboard in case of windows systems
        /// </summary>
        private void InitializeKioskInput()
        {
            // if vk process is already started there is nothing to do
            if (Process.GetProcessesByName("osk").Count() != 0) return;

            string lng = ProjectSettingsHandler.KioskLanguage;

            CultureInfo newculture = null;
            // Only these four language names map to a culture. Any other value leaves newculture
            // null, and that null is passed on to KeyboardLayout.Load.
            if (lng == "Deutsch") newculture = new CultureInfo("de-DE");
            if (lng == "English") newculture = new CultureInfo("en-US");
            if (lng == "Français") newculture = new CultureInfo("fr-FR");
            if (lng == "Português") newculture = new CultureInfo("pt-BR");

            // load keyboard layout for the kiosk language
            KeyboardLayout.Load(newculture);

            // start VK
            Process vk = new Process();
            vk.StartInfo = new System.Diagnostics.ProcessStartInfo("osk.exe")
            {
                UseShellExecute = true,
                CreateNoWindow = true
            };
            vk.Start();

            // wait until vk process is started
            int tentatives = 0;
            // Busy-waits until an "osk" process appears, giving up after 100000 checks. It never
            // sleeps, so this spins a CPU core for the whole wait, and the method also returns
            // once the limit is reached without any process having appeared.
            while (Process.GetProcessesByName("osk").Count() == 0 && tentatives < 100000)
            {
                tentatives++;
            }
        }

        private void RegisterViewType(Type viewType)
        {
            LoadedHandlerState state = new LoadedHandlerState();
            state.OwnerType = viewType;
            state.Owner = this;
            // Registration is queued on the dispatcher of the calling thread and runs only once
            // that dispatcher processes its queue.
            Dispatcher.CurrentDispatcher.BeginInvoke(new ThreadStart(state.RegisterHandler));
        }

        /// <summary>
        /// Setup graphic engine for KioskMode
        /// </summary>
        private void RegisterViewTypes()
        {
            // Set Gengine for Kiosk mode
            if (ProjectSettingsHandler.KioskMode)
            {
                // The input fields that call up the on-screen keyboard (see OnPreviewMouseDown)
                RegisterViewType(typeof(System.Windows.Controls.TextBox));
                // These registrations happen only in kiosk mode. Outside kiosk mode no view type
                // is registered.
                RegisterViewType(typeof(System.Windows.Controls.PasswordBox));
                RegisterViewType(typeof(WPFHelpers.Controls.PhiTextBox));
            }
        }
    }
}
