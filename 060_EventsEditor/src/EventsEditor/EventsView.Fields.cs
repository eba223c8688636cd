using System.Windows.Controls;
using Editors.Controls;

namespace EventsEditor
{
    // The members the XAML compiler gave EventsView (its InitializeComponent, in EventsView.ComponentAndDispose.xaml.cs,
    // builds the controls in code).
    public partial class EventsView
    {
        private bool contentLoaded;
        internal BoolControl EnableControl;
        internal ListBox TriggersList;

        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            contentLoaded = true;
        }
    }
}

namespace EventsEditor.DockableWindows
{
    public delegate void GotFocusHandler(EventsView view);
}

namespace EventsEditor.Controls
{
    // Templates.xaml is not in the source: the dictionary is built empty.
    public partial class Templates
    {
        public void InitializeComponent()
        {
        }
    }
}
