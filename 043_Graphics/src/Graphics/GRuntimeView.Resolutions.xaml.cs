/*
 * Builds the runtime window's resolution submenu and handles picks from it. The submenu lists the
 * project's full resolution, its scaling modifier, a separator, and then the other sizes from
 * WindowSizeEntries. A click writes the chosen size into the auxiliary scaling settings, and the
 * shared menuItem field tracks the single checked entry. WindowSizeEntries reads the monitor's
 * display modes once and caches them in sizeHistory, falling back to a fixed table. The rest
 * queues background re-rendering of remote-IO and alarm-summary objects and opens other graphics,
 * either at once or by storing their parameters per window until this view is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Helpers;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Graphics.Resources;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;

namespace Graphics {
    public partial class GRuntimeView : Window, IGWindow, IRuntimeView {
        #region Helpers

        #region ResolutionChangers
        /// <summary>
        /// Generates the initial MenuItem for resolution and scaling change.
        /// </summary>
        public MenuItem GenerateResolutionsMenuItem() {
            // Items are collected here in display order and added to the parent only at the end.
            List<MenuItem> customItemsList = new List<MenuItem>();
            Size currentResolution = new Size(ProjectSettingsHandler.ResolutionWidth, ProjectSettingsHandler.ResolutionHeight);
            Size scalingModifier   = new Size(ProjectSettingsHandler.ScalingModifierWidth, ProjectSettingsHandler.ScalingModifierHeight);

            #region Custom items

            // Exactly one of the two fixed entries starts checked, chosen by UsingScalingModifier.
            MenuItem scaling = new MenuItem();
            scaling.Header   = $"{ProjectSettingsHandler.ScalingModifierWidth} x {ProjectSettingsHandler.ScalingModifierHeight}";
            scaling.IsChecked = ProjectSettingsHandler.UsingScalingModifier;
            // The click handler reads the Size stored in Tag and writes it into the auxiliary
            // settings.
            scaling.Tag      = scalingModifier;
            scaling.Click   += OnResolutionItemClick; 

            MenuItem fullResolution = new MenuItem();
            fullResolution.Header   = $"{ProjectSettingsHandler.ResolutionWidth} x {ProjectSettingsHandler.ResolutionHeight}";
            fullResolution.IsChecked = !ProjectSettingsHandler.UsingScalingModifier;
            fullResolution.Tag      = currentResolution;
            fullResolution.Click   += OnResolutionItemClick; 

            #endregion

            MenuItem parentItem = new MenuItem();
            parentItem.Header = StringTable.Runtime_ContextMenu_ResolutionModifier;
            parentItem.IsEnabled = true;

            customItemsList.Add(fullResolution);
            customItemsList.Add(scaling);
            // This disabled, unfocusable empty item acts as a divider between the fixed entries
            // and the enumerated sizes.
            customItemsList.Add(new MenuItem() { IsEnabled = false, IsCheckable = false, Focusable = false });

            foreach (Size size in WindowSizeEntries) {

                // Fill new MenuItem
                if(size == currentResolution) {
                    continue;
                }
                if (size == scalingModifier) {
                    continue;
                }

                MenuItem item = new MenuItem();
                item.Header   = $"{size.Width} x {size.Height}";
                item.Click   += OnResolutionItemClick;
                item.Tag      = size;

                customItemsList.Add(item);
            }

            // Add Other resolutions itens to the parent item
            if (customItemsList.Count > 0) {
                foreach (MenuItem item in customItemsList) {
                    // The checked entry is remembered in menuItem so that choosing another item
                    // can uncheck it.
                    if (item.IsChecked) {
                        menuItem = item;
                    }
                    parentItem.Items.Add(item);
                }
            } else {
                return null;
            }

            return parentItem;
        }

        /// <summary>
        /// Sets the graphic's resolution.
        /// </summary>
        private void OnResolutionItemClick(object sender, EventArgs e) {
            Size tag;

#pragma warning disable
            // Senders that are not a MenuItem are ignored.
            if (!(sender is MenuItem item)) {
                return;
            }
#pragma warning restore

            // Only items carrying a Size are handled, so the tagless divider does nothing.
            if (!(item.Tag is Size)) {
                return;
            }

            // Clicking the already checked item toggles it off and zeroes both auxiliary values,
            // which leaves no entry checked.
            if (item.IsChecked) {
                item.IsChecked = false;
                ProjectSettingsHandler.AuxScalingModifierHeight = 0;
                ProjectSettingsHandler.AuxScalingModifierWidth = 0;
                menuItem = null;
                CustomMessageBox.Show(StringTable.Runtime_ContextMenu_ResolutionChanged_Msg, StringTable.Runtime_ContextMenu_ResolutionChanged_Title);
                return;
            }

            // A tag of 1280 x 720 sets AuxScalingModifierWidth to 1280 and
            // AuxScalingModifierHeight to 720.
            tag = (Size)item.Tag;
            ProjectSettingsHandler.AuxScalingModifierHeight = tag.Height;
            ProjectSettingsHandler.AuxScalingModifierWidth = tag.Width;
            item.IsChecked = true;

            // The previous selection is unchecked so that only one item shows a check mark.
            if (menuItem != null) {
                menuItem.IsChecked = false;
            }

            menuItem = item;
            CustomMessageBox.Show(StringTable.Runtime_ContextMenu_ResolutionChanged_Msg, StringTable.Runtime_ContextMenu_ResolutionChanged_Title);
        }

        #region DEVMODE Data

        /// <summary>
        /// The list is rebuilt whenever the cache is null or holds at most one size, so an
        /// enumeration that found too few modes is tried again on the next read.
        /// </summary>
        public List<Size> WindowSizeEntries {
            get {
                if (sizeHistory is null || sizeHistory.Count <= 1) {
                    sizeHistory = new List<Size>();

                    // Generating the available resolutions list from the monitor.
                    DEVMODE vDevMode = new DEVMODE();

                    // EnumDisplaySettings with a null device fills vDevMode for mode index i and
                    // returns false once the indexes run out, which ends the loop.
                    for (int i = 0; EnumDisplaySettings(null, i, ref vDevMode); i++) {
                        // Duplicates are detected by width alone. If the modes 1280 x 720 and then
                        // 1280 x 1024 are reported, only 1280 x 720 is kept.
                        if (sizeHistory.Cast<Size>().Where(size => size.Width == vDevMode.dmPelsWidth).ToList().Count > 0) {
                            continue;
                        }

                        // Modes with fewer than 8 bits per pixel are left out.
                        if (vDevMode.dmBitsPerPel < 8) {
                            continue;
                        }

                        sizeHistory.Add(new Size(vDevMode.dmPelsWidth, vDevMode.dmPelsHeight));
                    }

                    // The enumerated sizes are ordered by GView.CompareResolutions.
                    sizeHistory.Sort(GView.CompareResolutions);

                    // If enumeration yields zero or one usable size, it is replaced by this table
                    // of 20 common sizes. The cache then holds more than one entry and is not
                    // rebuilt on later reads.
                    if (sizeHistory.Count <= 1) {
                        sizeHistory.Clear();

                        sizeHistory.Add(new Size(640, 360));
                        sizeHistory.Add(new Size(720, 480));
                        sizeHistory.Add(new Size(800, 600));
                        sizeHistory.Add(new Size(1024, 768));
                        sizeHistory.Add(new Size(1280, 720));
                        sizeHistory.Add(new Size(1280, 800));
                        sizeHistory.Add(new Size(1280, 1024));
                        sizeHistory.Add(new Size(1360, 768));
                        sizeHistory.Add(new Size(1366, 768));
                        sizeHistory.Add(new Size(1440, 900));
                        sizeHistory.Add(new Size(1536, 864));
                        sizeHistory.Add(new Size(1600, 900));
                        sizeHistory.Add(new Size(1680, 1050));
                        sizeHistory.Add(new Size(1920, 1080));
                        sizeHistory.Add(new Size(1920, 1200));
                        sizeHistory.Add(new Size(2048, 1152));
                        sizeHistory.Add(new Size(2560, 1080));
                        sizeHistory.Add(new Size(2560, 1440));
                        sizeHistory.Add(new Size(3440, 1440));
                        sizeHistory.Add(new Size(3840, 2160));
                    }
                }

                return sizeHistory;
            }
        }
        #endregion
        #endregion

        #region Renderers

        void DispatchGraphicUpdates() {
            // Only remote-IO and alarm-summary objects are selected. ToList takes a snapshot
            // before any render is queued.
            foreach (var item in document.Items.Cast<IGraphicObject>().Where(r => r.IsRemoteIOElement || r.IsAlarmSummaryElement).ToList()) {
                // These locals are what each queued lambda captures.
                GRuntimeView g = this;
                IGraphicObject i = item;

                // Background priority lets input and layout on the current thread's dispatcher run
                // before these renders.
                Dispatcher.CurrentDispatcher.BeginInvoke(() => i.RenderObjectContent(true, g), DispatcherPriority.Background);
            }
        }

        void QueueGraphicUpdate(IGraphicObject graphicObject) {
            // Queues a single object's render in the same way as DispatchGraphicUpdates.
            Dispatcher.CurrentDispatcher.BeginInvoke(() => graphicObject.RenderObjectContent(true, this), DispatcherPriority.Background);
        }

        #endregion

        #endregion

        #region Public

        public void OpenGraphic(string graphic, Dictionary<string, string> tags) {
            // GetScreen resolves the graphic name and tag map to a window. Anything that is not a
            // GRuntimeView counts as missing.
            GRuntimeView window = WPFHelpers.Controls.GraphicsHelper.GetScreen(graphic, tags) as GRuntimeView;

            if (window is null) {
                // The error names the graphic along with the local machine name, IP address and
                // remote port, and the method returns without opening anything.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.MsgError_GraphicDoesntExist, graphic, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));

                return;
            }
            
            // The string tag values are copied into an object-valued map, the form that the
            // window-based OpenGraphic overload takes.
            Dictionary<string, object> vInitialParams = new Dictionary<string, object>();

            foreach (KeyValuePair<string, string> t in tags) {
                vInitialParams.Add(t.Key, t.Value);
            }

            // Once this view is loaded, the graphic is opened immediately. Before that, its
            // parameters are stored in dialogProperties, keyed by the window.
            if (IsLoaded) {
                OpenGraphic(window, vInitialParams);
                return;
            }

            if (dialogProperties is null) {
                dialogProperties = new Dictionary<Window, Dictionary<string, object>>();
            }

            // Dictionary.Add throws if the same window is already stored.
            lock (dialogProperties) {
                dialogProperties.Add(window, vInitialParams);
            }
        }

        public void OpenGraphic(string graphic, Dictionary<string, ScriptTagWrapper> tags) {
            Dictionary<string, string> vConvertedTags = new Dictionary<string, string>();

            foreach (KeyValuePair<string, ScriptTagWrapper> t in tags) {
                // The screen lookup receives each wrapper's _Name as the tag value.
                vConvertedTags.Add(t.Key, t.Value._Name);
            }
            
            GRuntimeView window = WPFHelpers.Controls.GraphicsHelper.GetScreen(graphic, vConvertedTags) as GRuntimeView;

            if(window is null) {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.MsgError_GraphicDoesntExist, graphic, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Program.RemotePort));

                return;
            }
            
            Dictionary<string, object> vInitialParams = new Dictionary<string, object>();

            foreach (KeyValuePair<string, ScriptTagWrapper> t in tags) {
                // The initial parameters, unlike the lookup map, carry the ScriptTagWrapper
                // objects themselves.
                vInitialParams.Add(t.Key, t.Value);
            }

            // The branch that opens now or defers follows the same rule as the string-tag
            // overload.
            if (IsLoaded) {
                OpenGraphic(window, vInitialParams);
                return;
            }

            if (dialogProperties is null) {
                dialogProperties = new Dictionary<Window, Dictionary<string, object>>();
            }

            lock (dialogProperties) {
                dialogProperties.Add(window, vInitialParams);
            }
        }

        #endregion
    }
}
