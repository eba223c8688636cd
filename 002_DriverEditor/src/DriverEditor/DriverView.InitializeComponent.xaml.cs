/*
 * Connects the help button and the tag grid to handlers elsewhere in the class: a click opens the
 * driver configuration dialog, and grid scrolling, focus loss and key presses go to the view's own
 * handlers.
 */
using DriverEditor.Objects;
using DriverEditor.Objects.Properties;
using Editors;
using Editors.Controls;
using Editors.Dialogs;
using Kernel;
using Kernel.Helpers.Drivers;
using MibBrowser;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using WpfDataGrid = WPFHelpers.Controls.DataGridFix;
using WpfDataGridRow = System.Windows.Controls.DataGridRow;
using WpfWindow = System.Windows.Window;

using ListWpf = System.Windows.Controls.Primitives.Selector;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// Call once per instance, since each += adds another subscription. Scrolling uses
        /// AddHandler because ScrollChanged bubbles up from the grid's inner ScrollViewer as a
        /// routed event.
        /// </summary>
        public void InitializeComponent()
        {
            btnHelp.Click += new RoutedEventHandler(ShowDriverConfigDialog);
            gridTags.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
            gridTags.LostFocus += new RoutedEventHandler(OnGridCurrentItemChanged);
            gridTags.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnGridFocusChanged);
            gridTags.PreviewKeyDown += new KeyEventHandler(HandlePasteKeyDown);
            gridTags.PreviewKeyUp += new KeyEventHandler(OnTagPickerKeyDown);
        }

        /// <summary>
        /// The view's markup (DriverView.xaml) is not in the tree, so no element is connected here.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
        }
    }
}
