/*
 * Builds and refreshes the WPF list box behind this graphic object. LoadContainer links the brush,
 * highlight, selection and item expressions to this object as their container, and CleanContainer
 * undoes most of those links. LoadComponentData runs after the base viability check. It applies
 * non-dynamic foreground and background brushes to the ListBox, which sits as the first child of a
 * Grid. It then consumes any pending on-open selection values and refreshes style, image sources
 * and content alignment. GetLogics gathers logical units from the base and from each item text.
 */
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        /// <summary>
        /// Returns null when there is no highlight setting, leaving items with default styling.
        /// </summary>
        public Style CreateListBoxItemStyle()
        {
            if (_highlightItem == null)
                return null;

            var style = new Style(typeof(ListBoxItem));

            // The template's whole visual tree is a zero-padding Border around a ContentPresenter.
            // The trigger finds the border by the name "_Border", so the two names must match or
            // the selected background is lost.
            var template = new ControlTemplate(typeof(ListBoxItem));

            var border = new FrameworkElementFactory(typeof(Border));
            border.Name = "_Border";
            border.SetValue(Border.PaddingProperty, new Thickness(0));
            border.SetValue(FrameworkElement.SnapsToDevicePixelsProperty, true);

            var contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
            border.AppendChild(contentPresenter);

            template.VisualTree = border;

            // While an item is selected, its border background is the highlight brush. When
            // selection clears, the trigger's setter no longer applies.
            var trigger = new Trigger();
            trigger.Property = ListBoxItem.IsSelectedProperty;
            trigger.Value = true;
            trigger.Setters.Add(new Setter()
            {
                TargetName = "_Border",
                Property = Border.BackgroundProperty,
                Value = _highlightItem.SelectedBrush
            });
            template.Triggers.Add(trigger);

            style.Setters.Add(new Setter()
            {
                Property = ListBoxItem.TemplateProperty,
                Value = template
            });

            return style;
        }

        public override void LoadContainer()
        {
            // On the thread named "SaveHTMLThread" nothing is wired, so the expressions keep
            // whatever container they already had.
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            base.LoadContainer();
            _foreground.Expression.Container = this;
            _background.Expression.Container = this;
            _highlightItem.Expression.Container = this;

            // The selection expressions get this container outside runtime, when the index
            // expression is blank, or when the two trimmed expressions differ. At runtime with
            // identical non-empty expressions, both are left unwired.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime
                || string.IsNullOrEmpty(m_exprSelectedIndex.Expression.Trim())
                || m_exprSelectedIndex.Expression.Trim() != m_exprSelectedText.Expression.Trim())
            {
                m_exprSelectedText.Container = this;
                m_exprSelectedIndex.Container = this;
            }

            // Fill LB through expressions, if present
            foreach (GText item in _items)
            {
                item.LoadContainer(this);
            }

            foreach (GItem item in _gtItems.Items)
            {
                item.Header.Container = this;
            }
        }

        /// <summary>
        /// Clears the brush, highlight and selection containers and each item text's container
        /// after the base cleanup.
        /// </summary>
        public override void CleanContainer()
        {
            base.CleanContainer();

            _foreground.Expression.Container = null;
            _background.Expression.Container = null;
            _highlightItem.Expression.Container = null;
            m_exprSelectedText.Container = null;
            m_exprSelectedIndex.Container = null;

            foreach (GText item in _items)
            {
                item.CleanContainer();
            }
        }

        protected override void LoadComponentData()
        {
            // The dictionary is created before the viability check, so it exists even when loading
            // stops early.
            if (_itemTextDictionary == null)
                _itemTextDictionary = new Dictionary<ListBoxItem, string>();

            if (!base.CheckViability())
                return;

            // Reserved words are enabled for the selected-text expression before base loading
            // evaluates anything.
            m_exprSelectedText.AcceptReservedWords = true;

            base.LoadComponentData();

            // When subscribed, a brush whose value is driven dynamically is left alone. Otherwise
            // its selected brush goes to the ListBox inside ContentControlComponent's Grid if
            // present, else inside Component's Grid. Both paths cast Children[0], so the ListBox
            // must stay first in the Grid.
            if (IsSubscribed)
            {
                // Update appearance - Foreground and Background
                if (!_foreground.DynamicChanged)
                {
                    if (ContentControlComponent != null)
                    {
                        ((ListBox)((Grid)ContentControlComponent).Children[0]).Foreground = _foreground.SelectedBrush;
                    }
                    else
                    {
                        ((ListBox)((Grid)Component).Children[0]).Foreground = _foreground.SelectedBrush;
                    }
                }

                if (!_background.DynamicChanged)
                {
                    if (ContentControlComponent != null)
                    {
                        ((ListBox)((Grid)ContentControlComponent).Children[0]).Background = _background.SelectedBrush;
                        // The animated-GIF background is built on the same ListBox right after its
                        // brush is set.
                        _background.CreateGifBackground((ListBox)((Grid)ContentControlComponent).Children[0]);
                    }
                    else
                    {
                        ((ListBox)((Grid)Component).Children[0]).Background = _background.SelectedBrush;
                        _background.CreateGifBackground((ListBox)((Grid)Component).Children[0]);
                    }
                }

                OnOpenUpdated = false;
            }
            else if (ContentControlComponent != null)
            {
                // When not subscribed, brushes are applied only through ContentControlComponent;
                // Component alone is not touched.
                if (!_foreground.DynamicChanged)
                {
                    ((ListBox)((Grid)ContentControlComponent).Children[0]).Foreground = _foreground.SelectedBrush;
                }

                if (!_background.DynamicChanged)
                {
                    ((ListBox)((Grid)ContentControlComponent).Children[0]).Background = _background.SelectedBrush;
                    _background.CreateGifBackground((ListBox)((Grid)ContentControlComponent).Children[0]);
                }
            }

            if (IsSubscribed)
            {
                // On-open values are consumed once: copied into the expression, then nulled so a
                // later load does not reapply them. The text value is also assigned as the
                // ListBox's selected item.
                if (SelectedIndex.OnOpenValue != null)
                {
                    SelectedIndex.Expression = SelectedIndex.OnOpenValue;
                    SelectedIndex.OnOpenValue = null;
                }
                if (SelectedText.OnOpenValue != null)
                {
                    m_oListBox.SelectedItem = SelectedText.Expression = SelectedText.OnOpenValue;
                    SelectedText.OnOpenValue = null;
                }
            }

            // These refreshes run whether or not the object is subscribed.
            UpdateListBoxStyle();
            Background.UpdateImageSource();
            Foreground.UpdateImageSource();

            // Set Alignments for items of ListBox
            UpdateAlignment();
        }


        /// <summary>
        /// Horizontal indices 0, 1, 2 map to Left, Center, Right. Vertical indices use a different
        /// order, Center, Bottom, Top; for example, SelectedIndexVertical 1 gives Bottom. Any other
        /// index leaves that alignment unchanged.
        /// </summary>
        public void UpdateAlignment()
        {
            switch (ItemsList.SelectedIndexHorizontal)
            {
                case 0:
                    m_oListBox.HorizontalContentAlignment = HorizontalAlignment.Left;
                    break;
                case 1:
                    m_oListBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                    break;
                case 2:
                    m_oListBox.HorizontalContentAlignment = HorizontalAlignment.Right;
                    break;
            }
            switch (ItemsList.SelectedIndexVertical)
            {
                case 0:
                    m_oListBox.VerticalContentAlignment = VerticalAlignment.Center;
                    break;
                case 1:
                    m_oListBox.VerticalContentAlignment = VerticalAlignment.Bottom;
                    break;
                case 2:
                    m_oListBox.VerticalContentAlignment = VerticalAlignment.Top;
                    break;
            }
        }

        public override System.Windows.Size getDefaultSize()
        {
            // The default size is 100 units wide by 125 units high, in WPF device-independent
            // units.
            return new System.Windows.Size(100, 125);
        }

        public override void GetLogics(IList<ILogicalUnit> units)
        {
            // Base units are added first, then each item text's units in list order.
            base.GetLogics(units);

            foreach (GText itemText in _items)
            {
                itemText.GetLogics(units);
            }
        }
    }
}
