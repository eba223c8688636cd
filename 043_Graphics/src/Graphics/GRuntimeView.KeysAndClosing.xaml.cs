/*
 * Handles hot keys for the runtime window and saves its position when it closes. Key down builds a
 * GHotKeys from the event, swaps some OEM key names for single characters, finds the graphic
 * objects bound to that shortcut and runs their hot key action. The first press sends KeyDown and
 * repeats send KeyWhile, told apart by the pressedKeys list. Key up sends KeyUp for keys recorded
 * in that list, with activeHotKey as the fallback shortcut. Deactivation empties the list, and
 * closing writes Left and Top into the document's window location tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Microsoft.Win32;

namespace Graphics
{
    public partial class GRuntimeView : Window, IGWindow, IRuntimeView, INotifyPropertyChanged, IDisposable
    {
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            ViewerTagManager.LastUserInteraction = DateTime.Now;

            GHotKeys hk = new GHotKeys(e);
            string hkstr = hk.HKKey;
            // For these OEM keys the shortcut used for the lookup below carries the listed
            // character in place of the key name.
            if (hkstr == "OemMinus")
            {
                hk.HKKey = "-";
            }
            else if (hkstr == "OemOpenBrackets")
            {
                hk.HKKey = "´";
            }
            else if (hkstr == "Oem6")
            {
                hk.HKKey = "[";
            }
            else if (hkstr == "OemPlus")
            {
                hk.HKKey = "=";
            }
            else if (hkstr == "Oem3")
            {
                hk.HKKey = "'";
            }
            else if (hkstr == "Oem5")
            {
                hk.HKKey = "]";
            }
            else if (hkstr == "OemQuestion")
            {
                hk.HKKey = ";";
            }
            else if (hkstr == "OemComma")
            {
                hk.HKKey = ",";
            }
            else if (hkstr == "OemPeriod")
            {
                hk.HKKey = ".";
            }
            else if (hkstr == "OemQuotes")
            {
                hk.HKKey = "~";
            }
            else if (hkstr == "AbntC1")
            {
                hk.HKKey = "/";
            }

            if (hotKeyBindings.ContainsKey(hk))
            {
                List<IGraphicObject> tags = hotKeyBindings[hk];
                if (tags != null)
                {
                    // Read once before the loop, so on a first press every bound object gets
                    // KeyDown, even though the key is added to pressedKeys after the first object.
                    // Auto-repeat key down events then find the key and send KeyWhile.
                    bool keyHeld = pressedKeys.Contains(e.Key);

                    foreach (IGraphicObject tag in tags)
                    {
                        if (keyHeld)
                        {
                            // While a TextBox has focus, no action runs and the event stays
                            // unhandled, so the typing reaches the text box.
                            if (!(Keyboard.PrimaryDevice.FocusedElement is TextBox))
                            {
                                tag.ExecuteHotKey(hk, HotKeyExecuteAction.KeyWhile);
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            if (!(Keyboard.PrimaryDevice.FocusedElement is TextBox))
                            {
                                tag.ExecuteHotKey(hk, HotKeyExecuteAction.KeyDown);
                                e.Handled = true;
                            }

                            // Recorded even while a TextBox has focus. With an empty binding list
                            // the key is never recorded, so no KeyUp is sent for it.
                            if (!pressedKeys.Contains(e.Key))
                                pressedKeys.Add(e.Key);
                        }
                    }
                }

                // Remembered for HandleKeyUp, which falls back to it. This is set whenever a
                // binding exists, even a null one.
                activeHotKey = hk;
            }
        }

        private void HandleKeyUp(object sender, KeyEventArgs e)
        {
            GHotKeys hk = new GHotKeys(e);

            // Only keys recorded by HandleKeyDown produce KeyUp.
            if (!pressedKeys.Contains(e.Key))
                return;

            // A modifier released before the main key changes the shortcut built from this
            // event, so the bindings of the last matched shortcut are used instead.
            if (!hotKeyBindings.ContainsKey(hk))
                hk = activeHotKey;

            if (hotKeyBindings.ContainsKey(hk))
            {
                foreach (IGraphicObject tag in hotKeyBindings[hk])
                {
                    if (!(Keyboard.PrimaryDevice.FocusedElement is TextBox))
                    {
                        // Every object receives the last matched shortcut, not the one built from
                        // this event.
                        tag.ExecuteHotKey(activeHotKey, HotKeyExecuteAction.KeyUp);
                        e.Handled = true;
                    }
                }

                // If neither shortcut is bound, the key stays in pressedKeys until
                // HandleDeactivated clears it.
                pressedKeys.Remove(e.Key);
            }
        }

        private void HandleDeactivated(object sender, EventArgs e)
        {
            // Key up events sent while another window has focus never reach this window. Emptying
            // the list makes the next press start with KeyDown again.
            if (pressedKeys == null)
                pressedKeys = new List<Key>();
            else
                pressedKeys.Clear();
        }

        private void GDRuntimeView_Closed(object sender, EventArgs e)
        {
            GDocument doc = Document as GDocument;

            if (doc != null)
            {
                // The current position is stored only where the tag has no tag expression, so
                // positions driven by tags are kept.
                if (!doc.WindowLocation._LeftTag.LogicalExpr.HasTagExpression)
                    doc.WindowLocation._LeftTag.Expression = this.Left.ToString();

                if (!doc.WindowLocation._TopTag.LogicalExpr.HasTagExpression)
                    doc.WindowLocation._TopTag.Expression = this.Top.ToString();
            }
        }

        private void GDRuntimeView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        public void Dispose()
        {
            // The finalizer is suppressed only after Dispose(true) returns, so it cannot run again
            // for an object that is already disposed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
