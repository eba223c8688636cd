using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;

namespace Graphics
{
    /// <summary>
    /// A screen shown at run time inside another object (a tab page, a group screen) rather than
    /// in a window of its own: the document's objects on a canvas of the screen's size and
    /// background. Window operations that have no meaning inside a page (maximize, minimize,
    /// restore) do nothing; screens it opens are opened by the window that holds it.
    /// </summary>
    public class GTabRuntimeView : UserControl, IGWindow, IRuntimeView, IDisposable
    {
        private readonly Canvas canvas = new Canvas();
        private readonly AdornedControl loadAdorner = new AdornedControl { AdornerContent = new LoadingWait() };
        private readonly TabControl tabControl;
        private bool disposed;
        private bool openPending;

        /// <summary>
        /// The view of document, for a page of tabControl (null in a group screen); isSelected:
        /// its page is the one shown.
        /// </summary>
        public GTabRuntimeView(GDocument document, TabControl tabControl = null, bool isSelected = true)
        {
            Document = document;
            this.tabControl = tabControl;
            IsSelectedPage = isSelected;
            if (document != null)
                document.Window = this;
            loadAdorner.Content = canvas;
            Content = loadAdorner;
            Loaded += OnLoaded;
            ShowDocument();
        }

        /// <summary>The screen shown.</summary>
        public IDocument Document { get; private set; }

        /// <summary>Whether the view's page was the selected one when it was made.</summary>
        public bool IsSelectedPage { get; }

        private TabItem tabItem;

        /// <summary>The tab page that holds the view (null inside a group screen).</summary>
        public TabItem TabItem
        {
            set => tabItem = value;
            get
            {
                if (tabItem != null)
                    return tabItem;
                DependencyObject parent = Parent;
                while (parent != null && !(parent is TabItem))
                    parent = LogicalTreeHelper.GetParent(parent);
                return parent as TabItem;
            }
        }

        /// <summary>Set while the view is kept in the cache (its page left); the engine then ignores its objects.</summary>
        public bool IsCached { get; set; }

        /// <summary>The window that holds the view.</summary>
        public IGWindow Owner => Window.GetWindow(this) as IGWindow;

        /// <summary>The element the view is placed in (null before it is placed).</summary>
        public DependencyObject GetParent()
        {
            return Parent;
        }

        /// <summary>The screen's OnOpen logic runs once the view is placed and loaded.</summary>
        public void SetOpenPending()
        {
            openPending = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!openPending)
                return;
            openPending = false;
            (Document as GDocument)?.OnOpenGraphic();
        }

        /// <summary>The loading overlay; while it shows, the screen is hidden.</summary>
        public bool IsAdornerVisible
        {
            get => loadAdorner.IsAdornerVisible;
            set
            {
                loadAdorner.IsAdornerVisible = value;
                canvas.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>Runs the screen's OnOpen logic.</summary>
        public void OnOpen()
        {
            (Document as GDocument)?.OnOpenGraphic();
        }

        /// <summary>Runs the tag-changed scripts of the templates (user objects) on the screen.</summary>
        public void ExecuteTemplatesTagChanged()
        {
            (Document as GDocument)?.ExecuteTemplatesAllOnTagChanged();
        }

        /// <summary>Shows the view's page.</summary>
        public void ShowWindow()
        {
            TabItem page = TabItem;
            if (page != null)
                page.IsSelected = true;
        }

        /// <summary>When true, a screen opened from this view gets no owner.</summary>
        public bool KeepOwnerNull { get; set; }

        /// <summary>The element that holds the screen's objects.</summary>
        public FrameworkElement Container => canvas;

        /// <summary>The name of the tag bound to the screen variable sVar (null when none).</summary>
        public string this[string sVar] => (Document as GDocument)?.DocLogic?.getScreenTag(sVar)?._Name;

        /// <summary>The page's header (the screen's title when the view is not on a tab page).</summary>
        public string Title
        {
            get => TabItem != null ? TabItem.Header?.ToString() : (Document as GDocument)?.Title.Expression;
            set
            {
                if (TabItem != null)
                    TabItem.Header = value;
            }
        }

        /// <summary>The view's offset in its page.</summary>
        public double Left
        {
            get => Margin.Left;
            set => Margin = new Thickness(value, Margin.Top, Margin.Right, Margin.Bottom);
        }

        public double Top
        {
            get => Margin.Top;
            set => Margin = new Thickness(Margin.Left, value, Margin.Right, Margin.Bottom);
        }

        /// <summary>Puts the document's objects on the canvas.</summary>
        private void ShowDocument()
        {
            canvas.Children.Clear();
            if (!(Document is GDocument document))
                return;
            canvas.Width = document.WindowSize._Width;
            canvas.Height = document.WindowSize._Height;
            canvas.Background = document.Background;
            document.LoadAllContainers();
            foreach (IGraphicObject graphicObject in document.Items)
            {
                FrameworkElement component = graphicObject.Component;
                if (component == null || graphicObject is GViewElement)
                    continue;
                (component.Parent as Panel)?.Children.Remove(component);
                canvas.Children.Add(component);
            }
        }

        public void Maximize()
        {
        }

        public void Minimize()
        {
        }

        public void Restore()
        {
        }

        /// <summary>Closes the screen: its tab page leaves the tab control and the view is released.</summary>
        public void Close()
        {
            TabItem page = TabItem;
            if (page != null)
                (tabControl ?? page.Parent as TabControl)?.Items.Remove(page);
            Dispose();
        }

        /// <summary>Prints the screen on a printer the user picks; the title names the job.</summary>
        public void Print(string title)
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(canvas, title);
        }

        /// <summary>Prints the screen on the named printer, without asking.</summary>
        public void PrintTo(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return;
            PrintDialog dialog = new PrintDialog();
            dialog.PrintQueue = new LocalPrintServer().GetPrintQueue(printerName);
            dialog.PrintVisual(canvas, Title);
        }

        private GRuntimeView HostWindow => Window.GetWindow(this) as GRuntimeView;

        public void OpenGraphic(string graphic)
        {
            HostWindow?.OpenGraphic(graphic);
        }

        public void OpenGraphic(string graphic, string tag)
        {
            HostWindow?.OpenGraphic(graphic, tag);
        }

        public void OpenGraphic(string graphic, Dictionary<string, string> tags)
        {
            HostWindow?.OpenGraphic(graphic, tags);
        }

        public void OpenGraphic(string graphic, ScriptTagWrapper tag)
        {
            HostWindow?.OpenGraphic(graphic, tag);
        }

        public void OpenGraphic(string graphic, Dictionary<string, ScriptTagWrapper> tags)
        {
            HostWindow?.OpenGraphic(graphic, tags);
        }

        /// <summary>Takes the objects off the canvas; the document is released by its owner.</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Loaded -= OnLoaded;
            canvas.Children.Clear();
            loadAdorner.Dispose();
            Content = null;
            if (Document is GDocument document && document.Window == this)
                document.Window = null;
            Document = null;
        }
    }
}
