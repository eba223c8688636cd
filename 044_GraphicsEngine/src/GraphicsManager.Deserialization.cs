/*
 * Fills one page of a tab control at runtime with a graphics document loaded from disk, or with a
 * warning message when that document cannot be shown. LoadGTabItems first walks up the visual tree
 * to see whether an enclosing runtime view already shows the same document, then checks the name
 * against the .gra files under the graphics path. On success it builds a runtime view for the
 * document, refreshes nested tabs through UpdateGTabItems, and wraps the view in a scroll viewer
 * set by the tab's scroll flags.
 */
using ConfigSuite.Internationalization;
using Graphics;
using Graphics.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GraphicsEngine;

public partial class GraphicsManager{
    public static void LoadGTabItems(GTab gTab, Kernel.Engine.IEngine engine,
        bool activate, string DocName = "", int nIndex = 0)
    {
        int SelectedTabIndex;
        bool docAlreadyShown = false;
        string Documentpath;
        List<string> Docslist;
        TabItem item;
        TabItem TAB_ITEM;
        GTabRuntimeView gTVData;
        string strMessage;

        /*Check whether the document is already shown by one of the views containing this tab*/
        if (!string.IsNullOrEmpty(DocName))
        {
            // The walk goes on to the root even after a match, so a document is not opened inside
            // any ancestor view that already shows it.
            object parent = VisualTreeHelper.GetParent(gTab.Component);
            while (parent != null)
            {
                gTVData = parent as GTabRuntimeView;
                if (gTVData != null && gTVData.Document.Name == DocName)
                {
                    docAlreadyShown = true;
                }
                parent = VisualTreeHelper.GetParent(parent as DependencyObject);
            }
        }

        /*Docslist = Retrieve the list of .gra files in the GraphicPath*/
        Docslist = new List<string>();
        Kernel.Helpers.Paths.GetDocumentsWithSubFolders(Kernel.Helpers.Paths.GraphicsPath, Docslist, "*.gra", "");
        // An empty DocName skips the ancestor check, so only the file list decides whether it is
        // loaded.
        if (!Docslist.Contains(DocName) || docAlreadyShown)
        {
            // nIndex must be a valid index into the tab's items, and that item must be a TabItem,
            // or this line throws.
            TAB_ITEM = (TabItem)gTab.m_oTab.Items[nIndex];
            if (docAlreadyShown)
            {
                strMessage = string.Format(StringTable.DisplayCrossReference_GGroupScreen, DocName);
            }
            else
            {
                strMessage = string.Format(StringTable.GTab_NotFoundTab, TAB_ITEM.Header);
            }
            TextBlock textBlock = new TextBlock { Text = strMessage };
            textBlock.TextWrapping = TextWrapping.Wrap;
            // The message is written to the runtime log as a warning as well as shown in the page.
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Graphics, textBlock.Text);
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            scrollViewer.Content = textBlock;
            scrollViewer.VerticalAlignment = VerticalAlignment.Center;
            scrollViewer.HorizontalAlignment = HorizontalAlignment.Center;
            TAB_ITEM.Content = scrollViewer;
            // Matching the tab item's width makes the text wrap inside the page.
            textBlock.Width = TAB_ITEM.Width;
            return;
        }

        Documentpath = Kernel.Helpers.Paths.FormPath(Kernel.Helpers.Paths.GraphicsPath, DocName);
        GEditor Ged = new GEditor();
        GDocument Gd = Ged.CreateDocument(Documentpath) as GDocument;

        SelectedTabIndex = 0;
        // Only a selected index above 0 replaces the default 0, so with no selection (-1) the
        // first page counts as selected; with nIndex 2 and SelectedIndex 2 the view gets true.
        if (gTab != null && gTab.m_oTab != null && gTab.m_oTab.SelectedIndex > 0)
        {
            SelectedTabIndex = gTab.m_oTab.SelectedIndex;
        }

        GTabRuntimeView RGraf = new GTabRuntimeView(Gd, gTab.m_oTab, (nIndex == SelectedTabIndex));
        // When the tab caches its pages, each video player in the loaded document has its on-load
        // handler removed.
        if (gTab.IsCaching == true)
        {
            foreach (GVideoPlayer gVideoPlayer in Gd.Items.Where(o => (o is GVideoPlayer)))
            {
                gVideoPlayer.RemoveOnLoadEventHandler();
            }
        }

        foreach (GTab childgTab in Gd.Items.Where(o => (o is GTab)))
        {
            UpdateGTabItems(childgTab, engine, true, "", false);
        }

        foreach (GUserObject Guobj in Gd.Items.Where(o => (o is GUserObject)))
        {
            foreach (GTab cG in Guobj.Children.Where(c => (c is GTab)))
            {
                // Tabs inside user objects use the static GraphicsManager.engine, not the engine
                // parameter passed for top-level tabs.
                UpdateGTabItems(cG, GraphicsManager.engine, true, "", false);
            }
        }

        item = (TabItem)gTab.m_oTab.Items[nIndex];
        ScrollViewer scrollViewergchild = new ScrollViewer();
        // HorizontalScroll and VerticalScroll are read through Value, so both must hold a value;
        // true gives Auto scroll bars, false hides them.
        if (gTab.HorizontalScroll.Value)
        {
            scrollViewergchild.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        else
        {
            scrollViewergchild.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }
        if (gTab.VerticalScroll.Value)
        {
            scrollViewergchild.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        else
        {
            scrollViewergchild.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
        }
        scrollViewergchild.Content = RGraf;
        RGraf.TabItem = item;
        item.Content = scrollViewergchild;
    }
}
