/*
 * Handles the viewer grid's row input events and rebuilds its colours and column header styles.
 * Focus, double-click and mouse-up handlers first check PermissionHandler.CanEditDoAction, then
 * forward to the MultiTagViewerRowItemWrapper kept in the element's Tag, or select its text.
 * ResetRowColor copies the configured brushes onto the grid and restyles headers through
 * ApplyColumnHeaderStyle and CreateHeaderStyle. The move buttons pass the selected row's index on
 * to MoveUp and MoveDown. The focus handler depends on the shared focusSelectPending flag being
 * set before focus arrives.
 */
#region Using Directives

using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using Graphics.Helpers;
using Kernel;
using Kernel.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using Graphics.Controls;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Controls;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using Size = System.Windows.Size;
using System.Windows.Input;

#endregion

namespace Graphics.Objects
{
    // ############################################################################
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region private methods

        /// <summary>
        /// Selects all text in the focused row editor at most once per pending request, and only
        /// when the row's item has SelectTextOnFocus set.
        /// </summary>
        private void OnKeyboardFocusChanged(object sender,
            KeyboardFocusChangedEventArgs e)
        {
            if (!PermissionHandler.CanEditDoAction(this))
            {
                return;
            }

            if (!focusSelectPending)
            {
                return;
            }

            // The flag is cleared before the remaining checks, so a focus change that fails any
            // later check still uses up the pending request.
            focusSelectPending = false;

            var member = sender as FrameworkElement;

            if (member?.Tag == null)
            {
                return;
            }

            // Tag is cast directly to MultiTagViewerRowItemWrapper, not with as, unlike in the
            // mouse handlers below.
            if (!((MultiTagViewerRowItemWrapper)member.Tag).MultiTagItem
                .SelectTextOnFocus)
            {
                return;
            }

            if (sender == null)
            {
                return;
            }

            if (!(sender is Control))
            {
                return;
            }

            // The selection is applied to e.OriginalSource rather than to sender.
            if (sender is PasswordBox)
            {
                ((PasswordBox)e.OriginalSource).SelectAll();
                return;
            }

            if (sender is TextBox)
            {
                ((TextBox)e.OriginalSource).SelectAll();
            }
        }

        /// <summary>
        /// Forwards the double-click to the row wrapper held in the sender's Tag; if Tag holds
        /// anything else, the event is ignored.
        /// </summary>
        private void OnRowMouseDoubleClick(object sender,
            MouseEventArgs e)
        {
            if (!PermissionHandler.CanEditDoAction(this))
            {
                return;
            }

            if (!(sender is FrameworkElement mddf))
            {
                return;
            }

            var mdd = mddf.Tag as MultiTagViewerRowItemWrapper;

            if (mdd != null)
            {
                mdd.MouseDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// Works the same way as the double-click handler, forwarding mouse-up to the row wrapper.
        /// </summary>
        private void OnRowMouseUp(object sender, MouseEventArgs e)
        {
            if (!PermissionHandler.CanEditDoAction(this))
            {
                return;
            }

            if (!(sender is FrameworkElement mddf))
            {
                return;
            }

            var mdd = mddf.Tag as MultiTagViewerRowItemWrapper;

            if (mdd != null)
            {
                mdd.MouseUp(sender, e);
            }
        }

        /// <summary>
        /// Each brush is applied only when its SelectedBrush is non-null, so an unset brush leaves
        /// the grid's current value in place. An exception is logged only at runtime; otherwise it
        /// is swallowed.
        /// </summary>
        private void ResetRowColor()
        {
            try
            {
                if (!disposed)
                {
                    if (alternatedLineStyleBrush.SelectedBrush != null)
                    {
                        dataGrid.AlternatingRowBackground =
                            alternatedLineStyleBrush.SelectedBrush;
                    }

                    if (lineStyleBrush.SelectedBrush != null)
                    {
                        dataGrid.RowBackground = lineStyleBrush.SelectedBrush;
                    }

                    if (backgroundBrush.SelectedBrush != null)
                    {
                        dataGrid.Background = backgroundBrush.SelectedBrush;

                        // The GIF background is created after Background is assigned, so it is set
                        // up on the grid that already holds the new brush.
                        backgroundBrush.CreateGifBackground(dataGrid);
                    }

                    if (borderColorBrush.SelectedBrush != null)
                    {
                        dataGrid.BorderBrush = borderColorBrush.SelectedBrush;
                    }

                    if (selectedLineStyleBrush.SelectedBrush != null)
                    {
                        // ResourceDictionary.Add throws on a duplicate key, so the old highlight
                        // entry is removed before the new one is added.
                        if (dataGrid.Resources.Contains(
                            SystemColors.HighlightBrushKey))
                        {
                            dataGrid.Resources.Remove(
                                SystemColors.HighlightBrushKey);
                        }

                        dataGrid.Resources.Add(
                            SystemColors.HighlightBrushKey,
                            selectedLineStyleBrush.SelectedBrush);

                        if (dataGrid.Resources.Contains(
                            SystemColors.HighlightTextBrushKey))
                        {
                            dataGrid.Resources.Remove(
                                SystemColors.HighlightTextBrushKey);
                        }

                        // The highlight text colour reuses the header foreground brush and is set
                        // only when a selected-line brush exists.
                        dataGrid.Resources.Add(
                            SystemColors.HighlightTextBrushKey,
                            headerForegroundBrush.SelectedBrush);
                    }

                    // Despite its name, this counts columns. With 5 grid columns and 3 configured
                    // fields, only the first 3 headers are restyled and the other 2 keep their
                    // style.
                    int rowsToChange =
                        Math.Min(dataGrid.Columns.Count,
                            Config.ColumnsFields.Count);
                    int a;
                    for (a = 0; a < rowsToChange; a++)
                    {
                        // Passing null makes CreateHeaderStyle take the background from
                        // HeaderBackground.
                        ApplyColumnHeaderStyle(dataGrid.Columns[a],
                            Config.ColumnsFields[a], null);
                    }
                }
            }
            catch (Exception ex)
            {
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                        RuntimeSource.System, ex);
                }
            }
        }

        /// <summary>
        /// Replaces the column's whole HeaderStyle with a newly built style rather than editing the
        /// existing one.
        /// </summary>
        private void ApplyColumnHeaderStyle(DataGridColumn column,
            MultiTagViewerItem mi, Brush brush = null)
        {
            var newStyle = CreateHeaderStyle(mi,
                brush);
            column.HeaderStyle = newStyle;
        }

        /// <summary>
        /// Returns the DataGridColumn style for this field for the Header object
        /// </summary>
        /// <param name="mi">The Multitagitem object.</param>
        /// <param name="headerBackground">set a new background for the header</param>
        /// <returns>the style for the DG column</returns>
        private Style CreateHeaderStyle(MultiTagViewerItem mi, Brush headerBackground = null)
        {
            // The style has no TargetType, so its setters name Control properties explicitly.
            var style = new Style();

            // ADD BACKGROUND STYLE
            if (headerBackground != null)
            {
                var bgSetter = new Setter(Control.BackgroundProperty, headerBackground);
                style.Setters.Add(bgSetter);
            }

            else
            {
                // With no explicit brush, HeaderBackground.SelectedBrush is used even if it is
                // null.
                headerBackground = HeaderBackground.SelectedBrush;

                var bgSetter = new Setter(Control.BackgroundProperty, headerBackground);
                style.Setters.Add(bgSetter);
            }

            // ADD BORDER STYLE
            var borderSetter = new Setter(Control.BorderBrushProperty, Brushes.LightGray);
           // The light gray border is fixed and does not follow borderColorBrush.
           style.Setters.Add(borderSetter);


           var thickessSetter = new Setter(Control.BorderThicknessProperty, new Thickness(0.5));
           style.Setters.Add(thickessSetter);

            // ADD HEADER COLOR STYLE
            var foreSetter = new Setter(Control.ForegroundProperty,
                HeaderForeground.SelectedBrush);
            style.Setters.Add(foreSetter);

           var alignSetter =
               new Setter(Control.HorizontalContentAlignmentProperty, mi?.HeaderAlign ?? HorizontalAlignment.Left);
            style.Setters.Add(alignSetter);


            return style;
        }


        /// <summary>
        ///     Moves up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnMoveUpClicked(object sender,
            RoutedEventArgs e)
        {
            // IndexOf returns -1 when no row is selected, and that value is passed to MoveUp
            // unchanged.
            MoveUp(dataGrid.Items.IndexOf(dataGrid.SelectedItem));
        }

        /// <summary>
        ///     Moves down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnMoveDownClicked(object sender,
            RoutedEventArgs e)
        {
            // As with moving up, -1 reaches MoveDown when nothing is selected.
            MoveDown(dataGrid.Items.IndexOf(dataGrid.SelectedItem));
        }

        #endregion
    }
}
