using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Kernel.Tag;
using WPFHelpers;
using Kernel;
using WPFHelpers.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.MessageBox;
using Editors.Controls.Validation;
using DataGridCell = WPFHelpers.DataGridCell;
using System.ComponentModel;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagsGrid.xaml
    /// </summary>
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Registers the routed events of the grid.
        /// </summary>
        static TagsGrid()
        {
            // An event called when the user clicks to browse a tag.
            BrowseItemEvent = EventManager.RegisterRoutedEvent("BrowseItem", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TagsGrid));
            // An event called when a value change is triggered by the user.
            OnChangeEvent = EventManager.RegisterRoutedEvent("OnChange", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TagsGrid));
        }

        /// <summary>
        /// Generic dispose function.
        /// </summary>
        /// <param name="disposing">Determines if the fields used on managed code have to be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose runs its body at most once; the flag is set at the end, so a second call
            // returns here without touching the already nulled lists.
            if (Md2P4Oykh3c)
                return;
            
            // Managed lists, cached items and event handlers are released only when called from
            // Dispose, never from a finalizer path where they may already be collected.
            if (disposing == true)
            {
                // Remove references to the objects.
                if (O8VPcKryljZ != null)
                {
                    O8VPcKryljZ.Clear();
                    O8VPcKryljZ = null;
                }
                if (BEJPcLKDfDd != null)
                {
                    // Each slot is nulled before Clear so the list drops every reference even if
                    // another holder keeps the list instance alive.
                    for (int i = 0; i < BEJPcLKDfDd.Count; i++)
                    {
                        BEJPcLKDfDd[i] = null;
                    }
                    BEJPcLKDfDd.Clear();
                    BEJPcLKDfDd = null;
                }
                if (xi8Pcs6ifyJ != null)
                {
                    // Items are disposed before the list is cleared, since after Clear they can no
                    // longer be reached to release them.
                    foreach (TagsListItem item in xi8Pcs6ifyJ)
                        item.Dispose();
                    xi8Pcs6ifyJ.Clear();
                    xi8Pcs6ifyJ = null;
                }
                if (oTagsList != null)
                {
                    // Every element is dereferenced without a null check, so no slot may hold null
                    // when disposal starts.
                    for (int i = 0; i < oTagsList.Count; i++)
                    {
                        oTagsList[i].Dispose();
                        oTagsList[i] = null;
                    }
                    oTagsList.Clear();
                    oTagsList = null;
                }
                if (UpdatedItems != null)
                {
                    // Like the tag list, every entry must be non-null here or Dispose throws part
                    // way and the disposed flag is never set.
                    for (int i = 0; i < UpdatedItems.Count; i++)
                    {
                        UpdatedItems[i].Dispose();
                        UpdatedItems[i] = null;
                    }
                    UpdatedItems.Clear();
                    UpdatedItems = null;
                }
                if (qfgP41dPnGr != null)
                {
                    qfgP41dPnGr.Dispose();
                    qfgP41dPnGr = null;
                }
                if (LDXPczq33wF != null)
                {
                    LDXPczq33wF.Dispose();
                    LDXPczq33wF = null;
                }
                if (T3kP4adYY3u != null)
                {
                    // This list is created in the constructor, so it is normally non-null here;
                    // its entries are disposed and then dereferenced.
                    for (int i = 0; i < T3kP4adYY3u.Count; i++)
                    {
                        T3kP4adYY3u[i].Dispose();
                        T3kP4adYY3u[i] = null;
                    }             
                    T3kP4adYY3u.Clear();
                    T3kP4adYY3u = null;
                }
                if (SuXPcSclmOG != null) SuXPcSclmOG = null;
                if (PP5Pc7DWM7a != null) PP5Pc7DWM7a = null;
                if (HostName != null) HostName = null;
                if (this.x4nP4GdRmNh != null)
                    this.x4nP4GdRmNh = null;

                // Handlers are removed with new delegates; removal matches by target and method,
                // so this detaches the instances wired elsewhere.
                this.CurrentCellChanged -= new EventHandler<EventArgs>(DataGridTags_CurrentCellChanged);
                this.PreviewKeyDown -= new KeyEventHandler(DataGridTags_PreviewKeyDown);
                this.CellEditEnding -= new EventHandler<DataGridCellEditEndingEventArgs>(DataGridTags_CellEditEnding);
                this.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(DataGridTags_BeginningEdit);
                // BeginningEdit is removed twice; a second removal with no match leaves the event
                // unchanged.
                this.BeginningEdit -= new EventHandler<DataGridBeginningEditEventArgs>(DataGridTags_BeginningEdit);
                // Unregistering from the static updater drops its reference to this grid, which
                // otherwise keeps the control alive after disposal.
                ViewUpdater.UnregisterUpdateOpenedViewGridEvent(new ViewUpdater.UpdateOpenedViewGrid(TagsGrid_UpdateOpenedTagsGridEvent));

            }

            // Mark the object as disposed.
            Md2P4Oykh3c = true; 
        }

        /// <summary>
        /// A default constructor.
        /// </summary>
        public TagsGrid()
        {
            // Initialize the handlers list.
            T3kP4adYY3u = new List<TagsListErrorItem>();
            // Initialize the validator.
            x4nP4GdRmNh = new TagsValidationRules(this);
        }

        /// <summary>
        /// Ensures that the "update view" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsUpdateViewEventHandlerRegistered(UpdateView prospectiveHandler)
        {
            // A null event field means nothing is subscribed, so no handler can match.
            if (bDrPcrxA98d == null) return false;

            // GetInvocationList returns a snapshot, so the loop is unaffected by subscriptions
            // changing during the scan.
            Delegate[] inv = bDrPcrxA98d.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // A match is any subscribed delegate with the same target object, whatever its
                // method, so one registration per instance is detected.
                if (inv[i].Target.Equals(prospectiveHandler.Target))
                    return true;      
            }

            return false;
        }

        /// <summary>
        /// Ensures that the "refresh" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsRefreshEventHandlerRegistered(Refresh prospectiveHandler)
        {
            // Same rule as the update-view check: no subscribers means not registered.
            if (ixCPcgUsiXx == null) return false;

            Delegate[] inv = ixCPcgUsiXx.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // Matching is by target object only, as in the update-view check.
                if (inv[i].Target.Equals(prospectiveHandler.Target)) return true;
            }

            return false;
        }

        /// <summary>
        /// Ensures that the "save" event handler are not registered multiple times.
        /// </summary>
        /// <param name="prospectiveHandler">The handler.</param>
        /// <returns>A value indicating if the handler was found.</returns>
        public static bool IsSaveDocumentEventHandlerRegistered(SaveDocument prospectiveHandler)
        {
            // A null save event means no handler is subscribed yet.
            if (gVBPc2oFV8S == null) return false;

            Delegate[] inv = gVBPc2oFV8S.GetInvocationList();
            for (int i = 0; i < inv.Length; i++)
            {
                // Unlike the other checks, this compares method names only, so a handler with the
                // same name on a different instance counts as already registered.
                if (((SaveDocument) inv[i]).Method.Name.Equals(prospectiveHandler.Method.Name))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Performs the XAML load.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        public void InitializeComponent() {
            if (ADbP4v5YcQ5) {
                return;
            }
            ADbP4v5YcQ5 = true;
            System.Uri resourceLocater = new System.Uri("/Editors;V4.1.3.0;component/controls/tagsgrid.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\controls\tagsgrid.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// Called by the XAML loader for each named element or event hook in the markup; connection
        /// ids come from the compiled XAML.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            #pragma warning disable 1591, 1573
            switch (connectionId)
            {
            // Id 1 is the root grid itself; its selection and bubbling scroll-change handlers are
            // attached here.
            case 1:
            this.TGrid = ((Editors.Controls.TagsGrid)(target));
            this.TGrid.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.DataGridTags_SelectionChanged);
            // AddHandler is used because ScrollChanged is raised by the inner ScrollViewer and
            // reaches the grid only as a routed event.
            this.TGrid.AddHandler(System.Windows.Controls.ScrollViewer.ScrollChangedEvent, new System.Windows.Controls.ScrollChangedEventHandler(this.DataGrid_ScrollChanged));
                return;
            }
            // Any id other than 1 marks the component as loaded, so a later InitializeComponent
            // call returns without reloading.
            this.ADbP4v5YcQ5 = true;
            #pragma warning restore 1591, 1573
        }
        
        /// <summary>
        /// Called for elements created from styles or templates, which may happen once per
        /// generated row or cell.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            #pragma warning disable 1591, 1573
            switch (connectionId)
            {
            // Id 2 is a button inside a template; each instance gets the browse click handler as
            // it is created.
            case 2:
            ((System.Windows.Controls.Primitives.ButtonBase)(target)).Click += new System.Windows.RoutedEventHandler(this.browse_Click);
                break;
            }
            #pragma warning restore 1591, 1573
        }
    }
}
