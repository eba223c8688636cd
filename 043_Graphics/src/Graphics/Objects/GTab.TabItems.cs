/*
 * Lazily creates a tab control, fills it with tab items styled from this object's brush,
 * corner-radius and spacing settings, and connects or disconnects its brush expressions and column
 * fields to this container. CreateComponent builds the control only once, then rebuilds the tabs
 * on every call. AddTab does nothing until that control exists. LoadContainer and CleanContainer
 * are mirror images: one sets the three brush expressions' Container to this object and loads each
 * column field, the other sets them back to null and cleans each field.
 */
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        protected override FrameworkElement CreateComponent()
        {
            // Once disposed, no control is produced, and callers receive null.
            if (disposed)
                return null;

            if (m_oTab == null)
            {
                m_oTab = new TabControlSV()
                {
                    Width = 200,
                    Height = 200,
                    TabStripPlacement = Dock.Top
                };

                var graphicFiles = new List<string>();
                Paths.GetDocumentsWithSubFolders(Paths.GraphicsPath, graphicFiles, "*.gra", "");

                Background.UpdateImageSource();
                Foreground.UpdateImageSource();
                BackgroundHeader.UpdateImageSource();
            }
            // Runs on every call, not just the first, so the tabs are rebuilt even when the
            // control is reused.
            BuildTabs();
            return m_oTab;
        }

        public void AddTab(string header, string path, bool enabled = true, Visibility visibility = Visibility.Visible)
        {
            if (m_oTab == null)
                return;

            var oTab = new TabItemSV();
            // An index of -1 (nothing selected) counts as horizontal, as does 0.
            var isHorizontal = Orientation.SelectedIndex <= 0;
            // Horizontal tabs round their top-left and top-right corners; vertical tabs round
            // top-left and bottom-left.
            oTab.TabItemCornerRadius = isHorizontal ? new CornerRadius(buttonCornerRadius.CornerRadius, buttonCornerRadius.CornerRadius, 0, 0) : new CornerRadius(buttonCornerRadius.CornerRadius, 0, 0, buttonCornerRadius.CornerRadius);
            // The spacing value goes after each tab: to the right for horizontal tabs, below for
            // vertical ones.
            oTab.TabItemMargin = isHorizontal ? new Thickness(0,0,spacing.CornerRadius, 0) : new Thickness(0,0,0, spacing.CornerRadius);
            oTab.TabItemHeaderBackground = backgroundHeaderBrush.SelectedBrush;
            oTab.IsEnabled = enabled;
            oTab.Visibility = visibility;
            oTab.Foreground = m_oTab.Foreground;
            oTab.Background = Background.SelectedBrush;
            Background.CreateGifBackground(oTab);
            if (LanguageHelper.IsLanguageEnabled)
                oTab.Header = LanguageHelper.GetLanguageValue(header);
            else
                oTab.Header = header;
            // The path is kept in Tag, not shown in the header.
            oTab.Tag = path;
            oTab.Style = BuildStyle(false);
            // The tab is only collected in tabItems here, not added to the control directly.
            tabItems.Add(oTab);
        }

        public override void LoadContainer()
        {
            // On this thread the method returns before the base load, so nothing is connected.
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }
            base.LoadContainer();
            foregroundBrush.Expression.Container = this;
            backgroundBrush.Expression.Container = this;
            backgroundHeaderBrush.Expression.Container = this;
            LoadTabItems();
        }
        private void LoadTabItems()
        {
            foreach (var item in config.ColumnsFields)
            {
                item.LoadComponentData(this);
            }
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            foregroundBrush.Expression.Container = null;
            backgroundBrush.Expression.Container = null;
            backgroundHeaderBrush.Expression.Container = null;
            CleanTabItems();
        }

        private void CleanTabItems()
        {
            foreach (var item in config.ColumnsFields)
            {
                item.CleanContainer();
            }
        }
    }
}
