namespace GraphicsEngine
{
    using System.Linq;
    using System.Windows;
    using Kernel;
    using Kernel.Engine;
    using Kernel.Exceptions;
    using Microsoft.Win32;
    using Editors;
    using System.Collections.Generic;
    using Kernel.Helpers;
    using ConfigSuite.Internationalization;
    using Graphics;
    using Graphics.Objects;
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für GViewer.xaml
    /// </summary>
    public partial class GViewer : Window
    {
        private IEngine engine;
        private IList<GRuntimeView> openViews;

        public GViewer(IEngine eng)
        {
             this.openViews = new List<GRuntimeView>();
            // Setze ein Fensterbild
            this.InitializeComponent();

            WPFHelpers.ConfigurationHelper.SetWindowImage(this, @"Suite");

            // Registriere einen Handler der beim Schließen des Fensters bzw.
            // der Applikation ausgeführt wird.
            this.Closing += this.WindowClosing;
            this.Closed += new System.EventHandler(this.GViewer_Closed);
            this.engine = eng;
        }

        private void GViewer_Closed(object c, System.EventArgs e)
        {
        }

        private void WindowClosing(object c, System.ComponentModel.CancelEventArgs e)
        {
            // Closes every non-modal view this viewer opened, so none stays bound to the engine
            // after the viewer is gone.
            foreach (var openView in this.openViews.ToList())
            {
                openView.Close();
            }
        }

        
        /// <summary>
        /// Reload the current opened document
        /// </summary>
        public void Reload()
        {
            // Only non-modal views are listed here. A modal graphic has already closed by the time
            // Reload can be called.
            foreach (IView openView in openViews)
            {
                var doc = (GDocument)openView.Document;
                // Drops the old object and multi-tag subscriptions first and re-adds them below,
                // so a reload does not leave duplicate hooks on the engine.
                doc.SubscribeObjects(this.engine, false);
                foreach (var mtv in doc.Items.Where(oGObject => oGObject is MultiTagViewer).ToList())
                {
                    ((GEngine)this.engine).UnhookUpdateMTVDynamic(mtv as MultiTagViewer);
                }
                // Unsubscribing and then subscribing the document again rebinds it to the engine's
                // current state without stacking a second subscription.
                openView.Document.Subscribe(this.engine, false);
                openView.Document.Subscribe(this.engine, true);
                doc.OnOpenGraphic();
                // Multi-tag viewers are hooked only after OnOpenGraphic, the same order as when a
                // graphic is opened. The list is copied first so the items are not enumerated
                // while hooks are added.
                foreach (var mtv in doc.Items.Where(oGObject => oGObject is MultiTagViewer).ToList())
                {
                    ((GEngine)this.engine).HookUpdateMTVDynamic(mtv as MultiTagViewer);
                }
                doc.SubscribeObjects(this.engine, true);
            }
        }

        /// <summary>
        /// Eventhandler for click on Open in Menu
        /// </summary>
        private void OpenGraphicHandler(object c, RoutedEventArgs e)
        {
            // A missing privilege silently cancels the open.
            try
            {
                // Generate a new FileDialog Object
                OpenFileDialog dlg = new OpenFileDialog();
                // Configure its properties
                dlg.Filter = StringTable.GViewer_Open_Filter + @"| *.gra";
                dlg.InitialDirectory = Paths.GraphicsPath;
                // Show its dialog
                dlg.ShowDialog(this);
                // Create a new Document from the filepath that the user submitted and store it in the gDoc variable
                GDocument gDoc = new GEditor().CreateDocument(dlg.FileName) as GDocument;
                // Be sure that the document is not null
                if (gDoc != null)
                {
                    // Hand over the created document to a new runtime view
                    GRuntimeView gRunView = new GRuntimeView(gDoc);
                    gRunView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The document is bound to the engine before it is shown, so the view starts
                    // with live values.
                    gDoc.Subscribe(this.engine, true);
                    gDoc.OnOpenGraphic();
                    foreach (var mtv in gDoc.Items.Where(oGObject => oGObject is MultiTagViewer).ToList())
                    {
                        ((GEngine)this.engine).HookUpdateMTVDynamic(mtv as MultiTagViewer);
                    }
                    gDoc.SubscribeObjects(this.engine, true);
                    // A modal view blocks here until the user closes it, so it is never kept in
                    // openViews.
                    if (gDoc.Dialog)
                    {
                        gRunView.ShowDialog();
                    }
                    else
                    {
                        gRunView.Closed += (s, args) => this.openViews.Remove(gRunView);
                        gRunView.Show();
                        this.openViews.Add(gRunView);
                    }
                }
            }
            catch (InsufficientPrivilegeException)
            {
            }
        }
    }
}
