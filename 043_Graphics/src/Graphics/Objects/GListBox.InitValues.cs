/*
 * Restores a list box's selection and item colors, either when its cached functions are rebuilt or
 * when its initial values are reapplied. Both methods set _resetingCache while they change the
 * selection and clear it at the end.
 */
using System;
using System.Windows.Controls;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Functions

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            // The current selection is kept as a fallback and is replaced only when a tag-bound
            // index or text expression supplies a value.
            int nPrevValue = m_oListBox.SelectedIndex;
            _resetingCache = true;
            UpdateGListBox();

            if (m_exprSelectedIndex.LogicalExpr != null && m_exprSelectedIndex.LogicalExpr.HasTagExpression)
            {
                // A non-numeric index expression, for example "abc", gives -1, which clears the
                // selection.
                if (!int.TryParse(m_exprSelectedIndex.Expression, out nPrevValue))
                    nPrevValue = -1; //deselect all
            }
            else if (m_exprSelectedText.LogicalExpr != null && m_exprSelectedText.LogicalExpr.HasTagExpression)
            {
                // The first item whose content text equals the text expression is selected; if no
                // item matches, the earlier selection stays.
                for (int n = 0; n < m_oListBox.Items.Count; n++)
                {
                    ListBoxItem item = m_oListBox.Items[n] as ListBoxItem;
                    if (item != null && item.Content != null && item.Content.ToString() == m_exprSelectedText.Expression)
                    {
                        nPrevValue = n;
                        break;
                    }
                }
            }

            m_oListBox.SelectedIndex = nPrevValue;
            _resetingCache = false;

            // The selection handler runs only after the flag is cleared, and only when an item is
            // selected.
            if (m_oListBox.SelectedIndex >= 0)
                ExecuteSelecionChanged();
        }

        public override void SetObjectInitValues()
        {
            _resetingCache = true;
            base.SetObjectInitValues();

            // Items that were changed from script are removed before the initial state is
            // restored.
            if (hasChanhedItemsFromScript)
            {
                RemoveAllItems();
                _removedItems.Clear();
            }
            hasChanhedItemsFromScript = false;

            if (m_exprSelectedIndex != null && m_exprSelectedText != null)
            {
                bool indexHasTag = m_exprSelectedIndex.LogicalExpr != null && m_exprSelectedIndex.LogicalExpr.HasTagExpression;
                bool textHasTag = m_exprSelectedText.LogicalExpr != null && m_exprSelectedText.LogicalExpr.HasTagExpression;

                // Initial values are reapplied only when neither expression is tag-bound;
                // tag-bound expressions keep their current values here.
                if (!indexHasTag && !textHasTag)
                {
                    m_exprSelectedIndex.Expression = m_exprSelectedIndex.InitialValue;
                    m_exprSelectedText.Expression = m_exprSelectedText.InitialValue;

                    if (int.TryParse(m_exprSelectedIndex.InitialValue, out int value))
                        m_oListBox.SelectedIndex = value;
                    else
                        m_oListBox.SelectedIndex = -1; //deselect all
                }
            }

            // Every item's foreground and the selected brush go back to the initial brush.
            foreach (ListBoxItem item in m_oListBox.Items)
            {
                item.Foreground = _foreground.InitialValue;
            }

            _foreground.SelectedBrush = _foreground.InitialValue;
            _resetingCache = false;
        }

        #endregion
    }
}
