/*
 * Maps a vertical-alignment choice onto the hosted button, fills the option lists for text
 * wrapping and alignment, and turns Enter and Space key presses into the mouse-down, mouse-while
 * and mouse-up logic of a script button. The key handlers keep one flag per key: downHandled for
 * Enter and isPressed for Space. Key-down sets the flag and key-up clears it, so the first
 * key-down runs MouseDown, and any further key-down before the key-up runs MouseWhile. The
 * overrides collect the logical units this button contributes, re-apply the pressed look of a
 * checked toggle once cache functions are initialised, and pass validation events on to a clone's
 * expression.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.XPath;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        private void ApplyVerticalAlignment()
        {
            // Nothing is changed while the alignment selector does not exist yet.
            if (textVerticalAlign == null)
                return;

            // Index 0 means Top, 1 Center and 2 Bottom, in the order PopulateTextAlignOptions adds
            // the entries. Any other index, such as -1 when nothing is selected, leaves the
            // current alignment as it is.
            switch (textVerticalAlign.SelectedIndex)
            {
                case 0:
                {
                    // buttonElement may be a Button or a ToggleButton, and each case tests both
                    // types so either kind receives the value. Both types derive from ButtonBase
                    // separately, so at most one test matches.
                    if (buttonElement is Button button)
                    {
                        button.VerticalContentAlignment = VerticalAlignment.Top;
                    }

                    if (buttonElement is ToggleButton toggleButton)
                    {
                        toggleButton.VerticalContentAlignment = VerticalAlignment.Top;
                    }

                    break;
                }
                case 1:
                {
                    if (buttonElement is Button button)
                    {
                        button.VerticalContentAlignment = VerticalAlignment.Center;
                    }

                    if (buttonElement is ToggleButton toggleButton)
                    {
                        toggleButton.VerticalContentAlignment = VerticalAlignment.Center;
                    }

                    break;
                }
                case 2:
                {
                    if (buttonElement is Button button)
                    {
                        button.VerticalContentAlignment = VerticalAlignment.Bottom;
                    }

                    if (buttonElement is ToggleButton toggleButton)
                    {
                        toggleButton.VerticalContentAlignment = VerticalAlignment.Bottom;
                    }

                    break;
                }
            }
        }

        private void PopulateTextWrappingOptions()
        {
            var items = new System.Collections.Generic.List<string>();
            // The order of these adds fixes the index each wrapping option gets.
            items.Add(StringTable.TextWrappingWrap);
            items.Add(StringTable.TextWrappingNoWrap);
            items.Add(StringTable.TextWrappingWrapWithOverflow);

            textWrapping.Options = items;
        }

        private void PopulateTextAlignOptions()
        {
            var items = new System.Collections.Generic.List<string>();
            // This order must match the switch in ApplyVerticalAlignment: Top is 0, Center is 1
            // and Bottom is 2.
            items.Add(StringTable.TextAlignTop);
            items.Add(StringTable.TextAlignCenter);
            items.Add(StringTable.TextAlignBottom);

            textVerticalAlign.Options = items;
        }

        private void HandleKeyDown(object sender, KeyEventArgs args)
        {
            // Keys do nothing unless the user may run actions on this object and the button type
            // is "Script".
            if (PermissionHandler.CanEditDoAction(this) == false || ButtonAction.ButtonType.SelectedValue.Equals("Script") == false)
                return;

            if (args.Key == Key.Enter)
            {
                // Example: on the first Enter down, downHandled is false, so only MouseDown runs.
                // The flag then becomes true, so a repeated down raised while the key is held runs
                // only MouseWhile.
                if (MouseWhile != null)
                {
                    if (MouseWhile.LogicalUnit != null && downHandled)
                    {
                        if (MouseWhile.LogicalUnit.IsSubscribed == false)
                        {
                            // An unsubscribed unit is registered with the engine under this
                            // object's logic id before it is executed.
                            MouseWhile.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseWhile.LogicalUnit), true);
                        }

                        MouseWhile.LogicalUnit.Execute(new object[] { MouseWhile.LogicalUnit });
                    }
                }

                if (MouseDown != null)
                {
                    if (MouseDown.LogicalUnit != null && downHandled == false)
                    {
                        if (MouseDown.LogicalUnit.IsSubscribed == false)
                        {
                            MouseDown.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseDown.LogicalUnit), true);
                        }

                        MouseDown.LogicalUnit.Execute(new object[] { MouseDown.LogicalUnit });
                    }
                }

                // The pressed visual is applied on every key-down, repeats included, with no mouse
                // arguments.
                OnMousePressed(sender, null);
                downHandled = true;
            }
            else if (args.Key == Key.Space)
            {
                // Space follows the same steps as Enter but keeps its own isPressed flag, so the
                // two keys are tracked independently.
                if (MouseWhile != null)
                {
                    if (MouseWhile.LogicalUnit != null && isPressed)
                    {
                        if (MouseWhile.LogicalUnit.IsSubscribed == false)
                        {
                            MouseWhile.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseWhile.LogicalUnit), true);
                        }

                        MouseWhile.LogicalUnit.Execute(new object[] { MouseWhile.LogicalUnit });
                    }
                }

                if (MouseDown != null)
                {
                    if (MouseDown.LogicalUnit != null && isPressed == false)
                    {
                        if (MouseDown.LogicalUnit.IsSubscribed == false)
                        {
                            MouseDown.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseDown.LogicalUnit), true);
                        }

                        MouseDown.LogicalUnit.Execute(new object[] { MouseDown.LogicalUnit });
                    }
                }

                OnMousePressed(sender, null);
                isPressed = true;
            }
        }

        private void HandleKeyUp(object sender, KeyEventArgs args)
        {
            // The same permission and "Script" gate as key-down. Releases are ignored when it
            // fails.
            if (PermissionHandler.CanEditDoAction(this) == false || ButtonAction.ButtonType.SelectedValue.Equals("Script") == false)
                return;

            if (args.Key == Key.Enter)
            {
                if (MouseUp != null)
                {
                    // For Enter, MouseUp runs only if a down was handled first. The Space branch
                    // below runs MouseUp without checking isPressed.
                    if (MouseUp.LogicalUnit != null && downHandled)
                    {
                        if (MouseUp.LogicalUnit.IsSubscribed == false)
                        {
                            MouseUp.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseUp.LogicalUnit), true);
                        }

                        MouseUp.LogicalUnit.Execute(new object[] { MouseUp.LogicalUnit });
                    }
                }

                // The visual state is refreshed and the flag cleared, so the next Enter down
                // starts again with MouseDown.
                RefreshVisualState(sender, null);
                downHandled = false;
            }
            else if (args.Key == Key.Space)
            {
                if (MouseUp != null)
                {
                    if (MouseUp.LogicalUnit != null)
                    {
                        if (MouseUp.LogicalUnit.IsSubscribed == false)
                        {
                            MouseUp.LogicalUnit.Subscribe(_engine, this, GetLogicID(MouseUp.LogicalUnit), true);
                        }

                        MouseUp.LogicalUnit.Execute(new object[] { MouseUp.LogicalUnit });
                    }
                }

                RefreshVisualState(sender, null);
                isPressed = false;
            }
        }

        #region Overrides of AbstractGObjectWithActionRotatable

        public override void GetLogics(System.Collections.Generic.IList<ILogicalUnit> units)
        {
            base.GetLogics(units);

            // For "Action" buttons, GLogicalUnit entries are dropped when the part of FunctionName
            // before the first '_' equals the object name. For example, "Btn1_Click" is removed
            // when Name is "Btn1".
            if (ButtonAction.ButtonType.SelectedValue.Equals("Action"))
            {
                for (int i = 0; i < units.Count; i++)
                {
                    if (units[i] is GLogicalUnit)
                    {
                        if (units[i].FunctionName.Split('_')[0].Equals(Name.Text))
                        {
                            units.RemoveAt(i);
                            // Stepping back after RemoveAt re-checks the element that shifted into
                            // index i, so it is not skipped.
                            i--;
                        }
                    }
                }
            }

            // The font format's units are added after the filtering, so the removal above never
            // touches them.
            fontFormat.GetLogics(units);

            if (setTags != null)
            {
                foreach (TagToSet tag in setTags.TagsAndValues)
                {
                    // Only tags with a non-empty name contribute units. The Contains check keeps a
                    // unit shared by several tags from being added twice.
                    if (string.IsNullOrEmpty(tag.Tag) == false)
                    {
                        if (units.Contains(tag.Logic.LogicalUnit) == false)
                        {
                            units.Add(tag.Logic.LogicalUnit);
                        }
                    }
                }
            }
        }

        #endregion

        #region Overrides of AbstractGObject

        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();
            if (buttonElement is ToggleButton toggleButton)
            {
                var isChecked = toggleButton.IsChecked;
                // A null IsChecked (indeterminate) or false leaves the appearance unchanged. Only
                // true re-applies the checked appearance after the base initialisation.
                if (isChecked.HasValue)
                {
                    if (isChecked.Value)
                    {
                        RefreshAppearance(true);
                    }
                }
            }
        }

        public override void CloneValidationEvents(object target)
        {
            base.CloneValidationEvents(target);

            GButton button = target as GButton;

            // The copy is skipped when the target is not a GButton or this button has no
            // expression. Otherwise this expression's validation events are cloned onto the
            // target's Expression.
            if (button != null && expression != null)
            {
                expression.CloneValidationEvents(button.Expression);
            }
        }

        #endregion
    }
}
