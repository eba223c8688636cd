/*
 * Routes change notifications from the list box's sub-properties to the right reaction. Most
 * branches record a named change through SetChanged. Some also push a new brush or style onto the
 * inner WPF ListBox. At runtime, selection expressions are applied to the live control, or queued
 * until it loads. The else-if chain is ordered: the first matching sender wins and returns, and
 * only unmatched notifications reach the base class handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        private void ExecuteProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Notifications that arrive before the component exists, bookkeeping names such as
            // "IsCommonPropertyEqual" and "Error", and null senders are dropped here and never
            // reach the base handler.
            if (_component == null || e.PropertyName == "IsCommonPropertyEqual" || e.PropertyName == "Error" || obj == null)
                return;

            if (obj == _items)
            {
                SetChanged("CBItems");
                return;
            }
            else if (obj == _selectionChanged)
            {
                // While the selection-changed action is compiling, its notifications are not
                // recorded as changes.
                if (_selectionChanged.IsCompiling)
                    return;

                SetChanged(SelectionChangedSuffix);
                return;
            }
            else if (obj == _esign)
            {
                SetChanged("Esign");
                return;
            }
            else if (obj == m_exprSelectedIndex)
            {
                // At runtime the new index is applied to the live control. If the ListBox has not
                // loaded yet, the work is queued under the PROCESS_SELECTED_INDEX key so it runs
                // on open. In design mode the change is only recorded.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (m_oListBox.IsLoaded)
                        ProcessSelectedIndexChanged();
                    else
                        AddOnOpenActionToExecute(PROCESS_SELECTED_INDEX, () => ProcessSelectedIndexChanged());
                }
                else
                {
                    SetChanged("SelectedIndex");
                }
                return;
            }
            else if (obj == m_exprSelectedText && e.PropertyName != "AcceptReservedWords" && e.PropertyName != "IsEnabled")
            {
                // Notifications about AcceptReservedWords or IsEnabled on the selected-text
                // expression do not enter this branch and continue down the chain instead.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (m_oListBox.IsLoaded)
                        ProcessSelectedTextChanged();
                    else
                        AddOnOpenActionToExecute(PROCESS_SELECTED_TEXT, () => ProcessSelectedTextChanged());
                }
                else
                {
                    SetChanged("SelectedText");
                }
                return;
            }
            else if (obj == _cornerRadius)
            {
                if (m_oListBox != null)
                    UpdateListBoxStyle();
                SetChanged("CornerRadius");
                return;
            }
            else if (obj == _foreground)
            {
                // The ListBox is expected as the first child of a Grid. That Grid is taken from
                // ContentControlComponent when present, otherwise from Component.
                if (ContentControlComponent != null)
                    ((this.ContentControlComponent as Grid).Children[0] as ListBox).Foreground = _foreground.SelectedBrush;
                else
                    ((this.Component as Grid).Children[0] as ListBox).Foreground = _foreground.SelectedBrush;

                SetChanged("Foreground");
                return;
            }
            else if (obj == _foreground.Expression)
            {
                if (_foreground.IsDynamic)
                {
                    // Only a dynamic expression is evaluated to a brush. A null result leaves the
                    // current foreground and DynamicChanged as they were, but the change is still
                    // recorded below.
                    Brush brush = _foreground.ConvertToBrush(true);
                    if (brush != null)
                    {
                        if (ContentControlComponent != null)
                            ((this.ContentControlComponent as Grid).Children[0] as ListBox).Foreground = brush;
                        else
                            ((this.Component as Grid).Children[0] as ListBox).Foreground = brush;
                        _foreground.DynamicChanged = true;
                    }
                }
                SetChanged("Foreground.Expression");
                return;
            }
            else if (obj == _background)
            {
                if (ContentControlComponent != null)
                {
                    ListBox listBox = (this.ContentControlComponent as Grid).Children[0] as ListBox;
                    UpdateListBoxBackground(listBox, _background.SelectedBrush);
                    // The GIF background is created on the same ListBox after its brush has been
                    // applied.
                    _background.CreateGifBackground(listBox);
                }
                else
                {
                    ListBox listBox = (this.Component as Grid).Children[0] as ListBox;
                    UpdateListBoxBackground(listBox, _background.SelectedBrush);
                    _background.CreateGifBackground(listBox);
                }
                SetChanged("Background");
                return;
            }
            else if (obj == _background.Expression)
            {
                if (_background.IsDynamic)
                {
                    // This mirrors the static background branch, but with the evaluated brush, and
                    // it sets DynamicChanged only when a brush was produced.
                    Brush brush = _background.ConvertToBrush(true);
                    if (brush != null)
                    {
                        if (ContentControlComponent != null)
                        {
                            ListBox listBox = (this.ContentControlComponent as Grid).Children[0] as ListBox;
                            UpdateListBoxBackground(listBox, brush);
                            _background.CreateGifBackground(listBox);
                        }
                        else
                        {
                            ListBox listBox = (this.Component as Grid).Children[0] as ListBox;
                            UpdateListBoxBackground(listBox, brush);
                            _background.CreateGifBackground(listBox);
                        }
                        _background.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
                return;
            }
            else if (obj == _highlightItem)
            {
                SetChanged("HighlightItem");
                return;
            }
            else if (obj == _highlightItem.Expression)
            {
                if (_highlightItem.IsDynamic)
                {
                    // A dynamic highlight is applied by rebuilding the whole list box style, not
                    // by setting a single property.
                    UpdateListBoxStyle();
                    _highlightItem.DynamicChanged = true;
                }
                SetChanged("HighlightItem.Expression");
                return;
            }
            else if (obj is GText item && _items.Contains(item))
            {
                // Changes inside a GText item that belongs to _items are swallowed, so they
                // neither mark anything changed nor reach the base handler. Changes to the
                // collection itself are handled by the first branch.
                return;
            }
            else if (obj == _gtItems && e.PropertyName == "Items")
            {
                SetChanged("ItemsList");
                // After the change is recorded, the items' text expression is refreshed.
                _gtItems.UpdateTextExpression();
                return;
            }
            else if (obj == _numberOfDecimals)
            {
                SetChanged("NumberOfDecimals");
                return;
            }
            // Senders and property names not matched above are handled by the base class.
            base.ProcessPropertyChanged(obj, e);
        }
        /// <summary>
        /// Returns the first child of ContentControlComponent's Grid as a ListBox.
        /// </summary>
        public ListBox GetPreviewObject()
        {
            return (this.ContentControlComponent as Grid).Children[0] as ListBox;
        }
    }
}
