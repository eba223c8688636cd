/*
 * Builds the list of window sizes offered in a resolution combo box and switches resolution input
 * between that list and two width/height text boxes. WindowSizeEntries fills its list lazily from
 * the project's resolution and scaling sizes plus the display modes reported by
 * EnumDisplaySettings, and falls back to a fixed set of common sizes when three or fewer entries
 * result. Choosing a list entry copies it into Resolution, while the other handler greys the list
 * and enables the text boxes. UseDiferentResolution picks one of these two states from the checked
 * radio button and clears the auxiliary scaling sizes when turned off. The Resolution properties
 * notify through SetChanged so bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics;
using System.ComponentModel;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Linear search over the direct children of dropDown's DropDownItems only, so nested
        /// submenus are not searched; returns the first item whose Text matches exactly
        /// (case-sensitive), or null when none does.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem FindMenuItemByText(System.Windows.Forms.ToolStripMenuItem dropDown, string text)
        {
            System.Windows.Forms.ToolStripMenuItem result = null;
            foreach (System.Windows.Forms.ToolStripMenuItem item in dropDown.DropDownItems)
            {
                if (item.Text == text)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        public List<Size> WindowSizeEntries
        {
            get
            {
                // The list is rebuilt whenever it is missing or holds three or fewer entries; the
                // fallback below yields more than three, so after a build that reaches it, the
                // list is kept and reused.
                if (windowSizeEntries == null || windowSizeEntries.Count <= 3)
                {
                    // The project resolution goes in first, then the scaling modifier size, each
                    // only when both its width and height are positive.
                    windowSizeEntries = new List<Size>();

                    // Scaling preset
                    if (ProjectSettingsHandler.ResolutionWidth > 0 && ProjectSettingsHandler.ResolutionHeight > 0) windowSizeEntries.Add(new Size(ProjectSettingsHandler.ResolutionWidth, ProjectSettingsHandler.ResolutionHeight));
                    if (ProjectSettingsHandler.ScalingModifierWidth > 0 && ProjectSettingsHandler.ScalingModifierHeight > 0) windowSizeEntries.Add(new Size(ProjectSettingsHandler.ScalingModifierWidth, ProjectSettingsHandler.ScalingModifierHeight));

                    // Any exception during enumeration or sorting is swallowed, so the list keeps
                    // whatever was added before it, and the count check below decides whether to
                    // fall back.
                    try
                    {
                        // Mode indexes run from 0 until EnumDisplaySettings returns false, and the
                        // same DEVMODE is refilled on each call.
                        var dm = new DEVMODE();
                        // Get all resolutions that the monitor supports and ensure that no entry is duplicated
                        for (int i = 0; EnumDisplaySettings(null, i, ref dm) != false; i++)
                        {
                            // A mode is added only if its width and height are not yet listed,
                            // project sizes included, and its colour depth is at least 8 bits; so
                            // 1920×1080 at two refresh rates gives one entry.
                            if (windowSizeEntries.Cast<Size>().Where(s => s == new Size(dm.dmPelsWidth, dm.dmPelsHeight)).ToList().Count <= 0 && dm.dmBitsPerPel >= 8)
                                windowSizeEntries.Add(new Size(dm.dmPelsWidth, dm.dmPelsHeight));
                        }
                        // The sort covers the whole list, so the project-derived sizes are ordered
                        // together with the monitor modes.
                        windowSizeEntries.Sort(GView.CompareResolutions);
                    }catch
                    {
                    }

                    // With three or fewer entries, for example the two project sizes plus one
                    // monitor mode, the list is cleared and rebuilt from the project sizes plus a
                    // fixed table; this fallback list is not sorted.
                    if (windowSizeEntries.Count <= 3)
                    {
                        windowSizeEntries.Clear();

                        // Scaling preset
                        if (ProjectSettingsHandler.ResolutionWidth > 0 && ProjectSettingsHandler.ResolutionHeight > 0) windowSizeEntries.Add(new Size(ProjectSettingsHandler.ResolutionWidth, ProjectSettingsHandler.ResolutionHeight));
                        if (ProjectSettingsHandler.ScalingModifierWidth > 0 && ProjectSettingsHandler.ScalingModifierHeight > 0) windowSizeEntries.Add(new Size(ProjectSettingsHandler.ScalingModifierWidth, ProjectSettingsHandler.ScalingModifierHeight));
                        // Each Contains check skips a common size equal to a project size, so a
                        // project resolution of 1280×720 still appears once.
                        if (!windowSizeEntries.Contains(new Size(640,360))) windowSizeEntries.Add(new Size(640, 360));
                        if (!windowSizeEntries.Contains(new Size(720, 480))) windowSizeEntries.Add(new Size(720, 480));
                        if (!windowSizeEntries.Contains(new Size(800, 600))) windowSizeEntries.Add(new Size(800, 600));
                        if (!windowSizeEntries.Contains(new Size(1024, 768))) windowSizeEntries.Add(new Size(1024, 768));
                        if (!windowSizeEntries.Contains(new Size(1280, 720))) windowSizeEntries.Add(new Size(1280, 720));
                        if (!windowSizeEntries.Contains(new Size(1280, 800))) windowSizeEntries.Add(new Size(1280, 800));
                        if (!windowSizeEntries.Contains(new Size(1280, 1024))) windowSizeEntries.Add(new Size(1280, 1024));
                        if (!windowSizeEntries.Contains(new Size(1360, 768))) windowSizeEntries.Add(new Size(1360, 768));
                        if (!windowSizeEntries.Contains(new Size(1366, 768))) windowSizeEntries.Add(new Size(1366, 768));
                        if (!windowSizeEntries.Contains(new Size(1440, 900))) windowSizeEntries.Add(new Size(1440, 900));
                        if (!windowSizeEntries.Contains(new Size(1536, 864))) windowSizeEntries.Add(new Size(1536, 864));
                        if (!windowSizeEntries.Contains(new Size(1600, 900))) windowSizeEntries.Add(new Size(1600, 900));
                        if (!windowSizeEntries.Contains(new Size(1680, 1050))) windowSizeEntries.Add(new Size(1680, 1050));
                        if (!windowSizeEntries.Contains(new Size(1920, 1080))) windowSizeEntries.Add(new Size(1920, 1080));
                        if (!windowSizeEntries.Contains(new Size(1920, 1200))) windowSizeEntries.Add(new Size(1920, 1200));
                        if (!windowSizeEntries.Contains(new Size(2048, 1152))) windowSizeEntries.Add(new Size(2048, 1152));
                        if (!windowSizeEntries.Contains(new Size(2560, 1080))) windowSizeEntries.Add(new Size(2560, 1080));
                        if (!windowSizeEntries.Contains(new Size(2560, 1440))) windowSizeEntries.Add(new Size(2560, 1440));
                        if (!windowSizeEntries.Contains(new Size(3440, 1440))) windowSizeEntries.Add(new Size(3440, 1440));
                        if (!windowSizeEntries.Contains(new Size(3840, 2160))) windowSizeEntries.Add(new Size(3840, 2160));
                    }
                }
                return windowSizeEntries;
            }
        }

        /// <summary>
        /// Size picked from the combo box; the setter notifies even when the value is unchanged.
        /// </summary>
        public Size Resolution
        {
            get { return resolution; }
            set { resolution = value; SetChanged("Resolution"); }
        }

        /// <summary>
        /// Width and height of a custom entry, kept apart from Resolution.
        /// </summary>
        public double ResolutionWidth
        {
            get { return resolutionWidth; }
            set { resolutionWidth = value; SetChanged("ResolutionWidth"); }
        }

        public double ResolutionHeight
        {
            get { return resolutionHeight; }
            set { resolutionHeight = value; SetChanged("ResolutionHeight"); }
        }

        /// <summary>
        /// Also called with null arguments from UseDiferentResolution, so it ignores both. With
        /// nothing selected, Resolution keeps its previous value; either way the list is enabled in
        /// black and the text boxes disabled.
        /// </summary>
        private void OnResolutionSelectionChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            if (cbResolutions != null)
            {
                if (cbResolutions.SelectedItem != null)
                {
                    Resolution = (Size) cbResolutions.SelectedItem;
                }
                cbResolutions.IsEnabled = true;
                cbResolutions.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                txtResolutionWidth.IsEnabled = false;
                txtResolutionHeight.IsEnabled = false;
            }
        }

        #region resolutions
        /// <summary>
        /// Inverse of the list state: combo greyed and disabled, text boxes enabled, Resolution
        /// left as it was.
        /// </summary>
        private void UpdateResolutionInputState(object sender, RoutedEventArgs routedEventArgs)
        {
            if (cbResolutions != null)
            {
                cbResolutions.IsEnabled = false;
                cbResolutions.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
                txtResolutionWidth.IsEnabled = true;
                txtResolutionHeight.IsEnabled = true;
            }
        }
        /// <summary>
        /// Shows the validation message as a tooltip on the sending text box when an error is added
        /// and removes it when the error goes; the sender must be a PhiTextBox or the cast throws.
        /// </summary>
        private void OnResolutionValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                ((WPFHelpers.Controls.PhiTextBox)sender).ToolTip = StringTable.ValidationRules_ValidCustom;
            }
            else
            {
                ((WPFHelpers.Controls.PhiTextBox)sender).ToolTip = null;
            }
        }


        #endregion

        /// <summary>
        /// The value is stored in isReady and notified before any control is touched.
        /// </summary>
        public bool UseDiferentResolution
        {
            get { return isReady; }
            set
            {
                isReady = value;
                SetChanged("UseDiferentResolution");

                // When neither radio button is checked, the second is checked, so custom entry
                // becomes the default mode.
                bool? check = FirstRadioButton.IsChecked;
                if (!check.Value)
                {
                    check = SecondRadioButton.IsChecked;
                    if (!check.Value)
                    {
                        SecondRadioButton.IsChecked = true;
                    }
                }

                // Turning the option off resets the auxiliary scaling width and height to 0 and
                // greys the list text.
                if(!value)
                {
                    ProjectSettingsHandler.AuxScalingModifierWidth = 0;
                    ProjectSettingsHandler.AuxScalingModifierHeight = 0;

                }

                if (value)
                {
                    if (FirstRadioButton != null && SecondRadioButton != null)
                    {
                        // The first radio button selects list mode, which also copies the current
                        // selection into Resolution; otherwise custom text entry is enabled.
                        check = FirstRadioButton.IsChecked;
                        if (check.Value)
                        {
                            OnResolutionSelectionChanged(null, null);
                        }
                        else
                        {
                            UpdateResolutionInputState(null, null);
                        }
                    }
                }
                else
                {
                    if (cbResolutions != null)
                    {
                        cbResolutions.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
                    }
                }
            }
        }

        private string GetPendingText()
        {
            return ipText;
        }

        private void SetPendingText(string value)
        {
            ipText = value;
        }

        /// <summary>
        /// Returns an empty string in place of a null ipText, so callers never get null.
        /// </summary>
        private string ReadPendingText()
        {
            return GetPendingText() ?? "";
        }
    }
}
