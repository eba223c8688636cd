/*
 * Provides the setup, engine wiring and cloning for a tab control object. SetObjectInitValues
 * raises layoutPending while it refreshes item states, selects the first tab and applies the
 * initial foreground, and ResetingCache exposes that flag. Subscribe and GetLogics call the base
 * class first and then pass the same engine or list on to formatFont. When the tab collection
 * changes, the object is marked changed and its tabs are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Markup;
using System.Windows.Controls;
using Kernel.Engine;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        /// <summary>
        /// Only headers that are TextBlock get the new brush; other header kinds keep their color,
        /// and nothing happens while m_oTab is null.
        /// </summary>
        public void SetForeground(Brush newColor)
        {
            if (m_oTab != null)
                foreach (TabItem oItem in m_oTab.Items)
                    if (oItem.Header is TextBlock)
                        (oItem.Header as TextBlock).Foreground = newColor;
        }

        [Browsable(false)]
        public bool ResetingCache { get { return layoutPending; } }

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            var isenable = this.cache.IsEnable.Value;
        }

        public override void SetObjectInitValues()
        {
            // The flag stays true during the item update and selection, so ResetingCache reports
            // true while they run; it is cleared before the base initialization.
            layoutPending = true;

            {
                this.UpdateItemStates();
                // Index 0 selects the first tab; unlike SetForeground, this line does not check
                // m_oTab for null.
                m_oTab.SelectedIndex = 0;
            }
            SetForeground(foregroundBrush.InitialValue);
            layoutPending = false;
            base.SetObjectInitValues();
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            formatFont.Subscribe(e, activate);
        }

        /// <summary>
        /// Returns the zero-based position of the first tab whose Tag string equals name; if none
        /// match, it returns the tab count, e.g. 3 for three tabs.
        /// </summary>
        int FindTabIndex(string name)
        {
            int pos = 0;
            foreach (TabItem i in tabItems)
            {
                if (i.Tag as string == name)
                    return pos;
                pos++;
            }
            return pos;
        }

        void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.SetChanged("ColumnsFileds");

            BuildTabs();
        }

        public override Size getDefaultSize()
        {
            return new Size(250, 250);
        }

        public override Type getScriptWrapper()
        {
            return typeof(ITab);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new TabScripting.ScriptTab(this);
        }

        public override void GetLogics(IList<Kernel.Logic.ILogicalUnit> units)
        {
            base.GetLogics(units);
            formatFont.GetLogics(units);
        }

        public override object Clone()
        {
            // Each property reference on the base clone is replaced by that property's own Clone
            // result cast back to its type; a failed cast leaves null.
            GTab Clone = (GTab)base.Clone();
            Clone.TabConfig = (this.TabConfig.Clone() as Graphics.Objects.Properties.GTabConfig);
            Clone.Orientation = (this.Orientation.Clone() as Graphics.Objects.Properties.GPropCombo);
            Clone.HorizontalScroll = (this.HorizontalScroll.Clone() as Graphics.Objects.Properties.GPropBool);
            Clone.VerticalScroll = (this.VerticalScroll.Clone() as Graphics.Objects.Properties.GPropBool);
            Clone.Foreground = (this.Foreground.Clone() as GPropBrush);
            Clone.Background = (this.Background.Clone() as GPropBrush);
            Clone.BackgroundHeader = (this.BackgroundHeader.Clone() as GPropBrush);
            Clone.CornerRadius = (this.CornerRadius.Clone() as GCornerRadius);
            Clone.Spacing = (this.Spacing.Clone() as GCornerRadius);
            Clone.Format = (this.Format.Clone() as GFont);
            Clone.Cache = (this.Cache.Clone() as GPropCache);
            return Clone;
        }
    }
}
