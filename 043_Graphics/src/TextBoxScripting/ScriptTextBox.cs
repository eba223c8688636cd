/*
 * Lets scripts read and change a graphics text box's text, font color, focus and selection, and
 * read its limit status. Text goes through the box's expression when it has one. Otherwise it goes
 * into each TextBox or PasswordBox child of a Grid component. A write can first require an
 * electronic signature, and it can trigger a limit recheck. Most members catch every exception
 * inside the dispatched work, so a failure leaves the control unchanged or yields an empty result.
 */
namespace TextBoxScripting;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;

using Graphics.Helpers;
using DynamicExpresso;
using DynamicExpresso.Exceptions;
using ConfigSuite;
using Editors;

/// <summary>
/// Script-facing wrapper over a GTextBox. Every member except LimitStatus
/// marshals onto the control's dispatcher thread, because WPF controls may only be touched from the
/// thread that owns them.
/// </summary>
internal class ScriptTextBox : ScriptRotatableObject, ITextBox, IAbstractGObjectRotatable, IAbstractGObject
{
    /// <summary>
    /// Holds the same GTextBox passed to the constructor; members cast it back to GTextBox to reach
    /// text-box specific state.
    /// </summary>
    private AbstractGObject gObject;

    public ScriptTextBox(GTextBox a) : base(a)
    {
        gObject = a;
    }

    #region ITextBox Members

    public string Text
    {
        get
        {
            // Starts empty so a thrown exception returns empty. When Expression is null, the
            // null-conditional sets b to null, so the getter returns null rather than empty.
            string b = string.Empty;
            gObject.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    b = ((GTextBox)gObject).Expression?.Expression;
                }
                catch (Exception)
                {
                }
            });
            return b;
        }
        set
        {
            gObject.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Only when auditing is enabled and the box carries an e-signature does the
                    // signature window appear. A refused signature returns from the lambda before
                    // any value is written.
                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled)
                    {
                        if (((GTextBox)gObject).HasEsign())
                        {
                            if (!Graphics.Helpers.EsignHelper.ShowEsignWindow(gObject, ""))
                                return;
                        }
                    }

                    if (((GTextBox)gObject).Expression != null)
                    {
                        var v = ((GTextBox)gObject).ValueLimits;
                        var e = ((GTextBox)gObject).Expression;

                        // Before subscription the value is stored as OnOpenValue; once subscribed
                        // it replaces Expression directly.
                        if (!((GTextBox)gObject).IsSubscribed)
                        {
                            ((GTextBox)gObject).Expression.OnOpenValue = value;
                        }
                        else
                        {
                            ((GTextBox)gObject).Expression.Expression = value;
                        }
                        // Limits were read before the write, but the status recheck runs after it,
                        // so LimitStatus reflects the new value only when limits are enabled.
                        if (v.Enabled)
                        {
                            ((GTextBox)gObject).UpdateLimitStatus();
                        }
                    }
                    else if (gObject.Component is System.Windows.Controls.Grid)
                    {
                        // Reached only without an expression. The value goes to every TextBox and
                        // PasswordBox child, so a Grid holding both gets the same text in each. A
                        // non-Grid component without an expression is left unchanged.
                        foreach (System.Windows.Controls.Control ctrl in ((System.Windows.Controls.Grid)gObject.Component).Children)
                        {
                            System.Windows.Controls.TextBox t = ctrl as System.Windows.Controls.TextBox;

                            if (t != null)
                            {
                                t.Text = value;
                            }

                            System.Windows.Controls.PasswordBox p = ctrl as System.Windows.Controls.PasswordBox;

                            if (p != null)
                            {
                                p.Password = value;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }

    public bool LimitStatus
    {
        // Returns whatever GTextBox last computed, for example after the Text setter's recheck.
        get { return ((GTextBox)gObject).LimitStatus; }
    }

    public void ResetPasswordBox()
    {
        gObject.Component.Dispatcher.Invoke(() =>
        {
            // Casts the component to Grid without checking and has no catch, so a non-Grid
            // component makes this call throw through Invoke to the caller.
            foreach (System.Windows.Controls.Control ctrl in ((System.Windows.Controls.Grid)gObject.Component).Children)
            {
                System.Windows.Controls.PasswordBox p = ctrl as System.Windows.Controls.PasswordBox;

                if (p != null)
                {
                    p.Password = "";
                }
            }
        });
    }

    public string FontColor
    {
        get
        {
            return gObject.Component.Dispatcher.Invoke(() =>
            {
            try
            {
                string c;
                // A Format control that is not a TextBox is cast to PasswordBox. If that cast
                // fails, the catch returns "".
                if (((GTextBox)gObject).Format.Control is System.Windows.Controls.TextBox)
                {
                    c = new BrushConverter().ConvertToString(((System.Windows.Controls.TextBox)((GTextBox)gObject).Format.Control).Foreground);
                }
                else
                {
                    c = (new BrushConverter()).ConvertToString(((System.Windows.Controls.PasswordBox)((GTextBox)gObject).Format.Control).Foreground);
                }
                // For a solid brush the converter gives "#AARRGGBB". For example, "#FF0000FF"
                // becomes "#" + "0000FF" = "#0000FF", dropping the alpha. Strings of three
                // characters or fewer are returned as they are.
                if (c.Length > 3)
                {
                    c = "#" + c.Substring(3);
                }
                return c;
            }
            catch (Exception)
            {
            }
            return "";
            });
        }
        set
        {
            gObject.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    // Accepts color names such as "Red" or hex strings. A brush that is not a
                    // SolidColorBrush becomes null through "as". A string that cannot be parsed
                    // throws, is swallowed, and leaves the color unchanged.
                    SolidColorBrush b = new BrushConverter().ConvertFromString(value) as SolidColorBrush;
                    ((GTextBox)gObject).Foreground.SelectedBrush = b;
                }
                catch (Exception)
                {
                }
            });
        }
    }

    public void GetFocus()
    {
        gObject.Component.Dispatcher.Invoke(() =>
        {
            try
            {
                if (gObject.Component is System.Windows.Controls.Grid)
                {
                    System.Windows.Controls.PasswordBox pb = null;

                    // Each TextBox and PasswordBox child is focused in child order, so the last
                    // such child ends up holding the focus.
                    foreach (System.Windows.Controls.Control ctrl in ((System.Windows.Controls.Grid)gObject.Component).Children)
                    {
                        System.Windows.Controls.TextBox t = ctrl as System.Windows.Controls.TextBox;

                        if (t != null)
                        {
                            t.Focus();
                        }
                        pb = ctrl as System.Windows.Controls.PasswordBox;

                        if (pb != null)
                        {
                            pb.Focus();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        });
    }

    public void SelectAll()
    {
        gObject.Component.Dispatcher.Invoke(() =>
        {
            try
            {
                System.Windows.Controls.PasswordBox pb = null;

                if (gObject.Component is System.Windows.Controls.Grid)
                {
                    foreach (System.Windows.Controls.Control ctrl in ((System.Windows.Controls.Grid)gObject.Component).Children)
                    {
                        System.Windows.Controls.TextBox t = ctrl as System.Windows.Controls.TextBox;

                        if (t != null)
                        {
                            // Each matching child is focused and then has its whole content
                            // selected. The last matching child keeps the focus.
                            t.Focus();
                            t.SelectAll();
                        }
                        pb = ctrl as System.Windows.Controls.PasswordBox;

                        if (pb != null)
                        {
                            pb.Focus();
                            pb.SelectAll();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        });
    }
    #endregion
}
