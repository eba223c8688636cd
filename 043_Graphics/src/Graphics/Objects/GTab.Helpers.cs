using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Finds the tab column whose enabled or visibility expression raised a change (comparand).
    /// </summary>
    internal class TabEnabledComparer
    {
        public object comparand;

        public bool MatchesComparand(GTabItem column)
        {
            return column != null && (column.IsEnabled == comparand || column.IsVisible == comparand);
        }
    }

    /// <summary>
    /// Refreshes, after a permission change, the edit/action state of the objects of the screen
    /// shown in the selected tab (a ScrollViewer holding a GTabRuntimeView).
    /// </summary>
    internal class TabSelectionUpdater
    {
        public TabControl tabControl;

        public void UpdateSelectedTabComponents()
        {
            TabItem selected = tabControl?.SelectedItem as TabItem;
            GTabRuntimeView runtimeView = (selected?.Content as ScrollViewer)?.Content as GTabRuntimeView;
            if (!(runtimeView?.Document is GDocument document))
                return;
            foreach (IGraphicObject graphicObject in document.Items)
                graphicObject.UpdateEditDoActionComponents();
        }
    }
}
