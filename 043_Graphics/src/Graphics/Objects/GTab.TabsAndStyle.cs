/*
 * Turns the configured tab list into the tab items of a tab control and applies styles that depend
 * on orientation. BuildTabs first sets the strip placement. When the control is subscribed outside
 * runtime, it only updates visibility and enablement of the existing tabs and stops there.
 * Otherwise it replaces tabItems, adds tabs through AddTab, styles each one with BuildStyle, and
 * binds the collection and a control style to m_oTab. ProcessPropertyChanged handles changes
 * directly at design time and queues them on the dispatcher at runtime.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        #region Events

        private void BuildTabs()
        {
            if (m_oTab != null)
            {
                // A selected index of 0, or -1 when nothing is selected, keeps the strip on top.
                // Any later index moves it to the left.
                if (orientationCombo != null && orientationCombo.SelectedIndex > 0)
                {
                    m_oTab.TabStripPlacement = System.Windows.Controls.Dock.Left;
                }
                else
                {
                    m_oTab.TabStripPlacement = System.Windows.Controls.Dock.Top;
                }
            }

            if (IsSubscribed && !Program.IsRuntime)
            {
                foreach (GTabItem item in config.ColumnsFields)
                {
                    // IndexOf returns the first match, so if the same item appears twice, both
                    // passes update the first position.
                    int i = config.ColumnsFields.IndexOf(item);

                    // The state is changed only when a logical expression exists. Otherwise the
                    // tab keeps its current setting.
                    if (item.IsVisible.LogicalExpr != null)
                    {
                        setVisibility(i, item.IsVisible.ExpressionBool);
                    }

                    if (item.IsEnabled.LogicalExpr != null)
                    {
                        setIsEnabled(i, item.IsEnabled.ExpressionBool);
                    }
                }

                SetTabControlVisibility();
                // Returning here leaves tabItems and the applied styles untouched.
                return;
            }

            // The collection is replaced before AddTab runs, so tabs from an earlier build are not
            // kept.
            tabItems = new ObservableCollection<TabItem>();

            if (config != null && m_oTab != null)
            {
                if (config.ColumnsFields.Count == 0)
                {
                    // With no configured tabs, one enabled and visible sample tab is shown.
                    AddTab(StringTable.GTab_SampleTabTitle, StringTable.GTab_SampleTabTitle, true, System.Windows.Visibility.Visible);
                }
                else
                {
                    foreach (GTabItem tab in config.ColumnsFields)
                    {
                        bool isEnabled = true;
                        // bool.TryParse accepts only a literal true or false. An expression such
                        // as "x > 1" fails to parse and leaves the default of true.
                        if (tab.IsEnabled != null && !string.IsNullOrEmpty(tab.IsEnabled.Expression) && bool.TryParse(tab.IsEnabled.Expression, out bool enabledValue))
                        {
                            isEnabled = enabledValue;
                        }

                        bool isVisible = true;
                        if (tab.IsVisible != null && !string.IsNullOrEmpty(tab.IsVisible.Expression) && bool.TryParse(tab.IsVisible.Expression, out bool visibleValue))
                        {
                            isVisible = visibleValue;
                        }

                        AddTab(tab.PHeader.Text, tab.Path, isEnabled, isVisible ? Visibility.Visible : Visibility.Collapsed);
                    }
                }
            }

            TabItem ti = tabItems.FirstOrDefault(p => p.Name.Equals("Header"));

            if (ti != null)
            {
                ti.IsSelected = true;
            }

            for (int i = 0; i < tabItems.Count; i++)
            {
                TabItem item = tabItems[i];
                // Each item gets its own Style instance built from the current orientation and
                // header brush.
                item.Style = BuildStyle(false);

                if (!Program.IsRuntime)
                {
                    item.FontFamily = formatFont.GetFontFamily();
                    formatFont.Load(item);
                }
                else
                {
                    // At runtime the header text is wrapped in a TextBlock so the foreground brush
                    // and font can be applied to it.
                    TextBlock textBlock = new TextBlock()
                    {
                        Text = item.Header.ToString(),
                        Foreground = foregroundBrush.SelectedBrush
                    };

                    formatFont.Load(textBlock);
                    item.Header = textBlock;
                }
            }

            if (m_oTab == null)
            {
                return;
            }

            // A radius of 4 gives CornerRadius(0, 4, 4, 4), which keeps the top-left corner
            // square.
            double margin = buttonCornerRadius.CornerRadius;
            m_oTab.TabCornerRadius = new System.Windows.CornerRadius(0, margin, margin, margin);
            m_oTab.ItemsSource = tabItems;
            m_oTab.Style = BuildStyle(true);
        }
        #endregion

        #region Methods

        #region Style handling

        /// <summary>
        /// Composes the resource key from the target and the orientation. For example, index 1 for
        /// an item gives "TabItemLeftStyle", and index 0 for the control gives
        /// "TabControlTopStyle". The result is a new Style based on that resource.
        /// </summary>
        private Style BuildStyle(bool isTabControl)
        {
            string key = "TopStyle";

            if (Orientation.SelectedIndex > 0)
            {
                key = "LeftStyle";
            }

            if (isTabControl)
            {
                key = "TabControl" + key;
                return new Style(typeof(TabControl), GetObjectStyle(key));
            }

            key = "TabItem" + key;

            Brush brush = backgroundHeaderBrush.IsDynamic ? backgroundHeaderBrush.ConvertToBrush(true) : backgroundHeaderBrush.SelectedBrush;

            Style res = new Style(typeof(TabItem), GetObjectStyle(key));

            // A brush string starting with "#00" has zero alpha in #AARRGGBB form, so a fully
            // transparent brush adds no setter.
            if (brush != null && !brush.ToString().StartsWith("#00"))
            {
                for (int j = 0; j < res.Setters.Count; j++)
                {
                    Setter setter = (Setter)res.Setters[j];

                    if (setter.Property.Name == "Template")
                    {
                        // Only the first trigger of the template receives the background setter,
                        // and it targets the element named "Border".
                        if (setter.Value is ControlTemplate template)
                        {
                            ((Trigger)template.Triggers[0]).Setters.Add(new Setter(Control.BackgroundProperty, brush, "Border"));
                        }
                    }
                }
            }

            return res;
        }
        #endregion
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // At design time the change is handled synchronously. At runtime it is queued with
            // BeginInvoke, and it is dropped when the dispatcher is null.
            if (!Program.IsRuntime)
            {
                HandleSourcePropertyChanged(obj, e);
                return;
            }

            ((System.Windows.Threading.Dispatcher)DispatcherObject)?.BeginInvoke(new Action(() => HandleSourcePropertyChanged(obj, e)));
        }
        #endregion
    }
}
