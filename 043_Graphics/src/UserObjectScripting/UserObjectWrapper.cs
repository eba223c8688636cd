/*
 * Exposes a GUserObject to scripts as a rotatable object whose width, height and child objects can
 * be read and changed. The constructor stores the object both in the base class and in a field
 * typed as object, so each member casts it back to AbstractGObject or GUserObject. Setting a size
 * on a Canvas component rescales that axis of every child by the ratio of new to old size, on the
 * component's dispatcher thread. The size getters return 0 when reading the component throws.
 */
using ConfigSuite.Internationalization;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Messages;
using RotatableScripts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UserObjectScripting
{
    internal class UserObjectWrapper : ScriptRotatableObject, IUserObject
    {
        /// <summary>
        /// Held as object, so each access below needs an explicit cast.
        /// </summary>
        private object userObject;
        public UserObjectWrapper(GUserObject userObject) : base(userObject)
        {
            this.userObject = userObject;
        }

        public double Width
        {
            get
            {
                try
                {
                    // Any exception here, such as from a null Component, makes the getter return 0
                    // instead of failing the script.
                    return (double)((AbstractGObject)userObject).Component.Width;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                var newWidth = value;
                // A negative width logs an error naming the parent document (empty when there is
                // none) and the object, then sets the component width to 0; the setter does not
                // return here, so the code below still runs with the same value.
                if (newWidth < 0)
                {
                    string text;
                    if (((AbstractGObject)userObject).ParentDocument == null)
                    {
                        text = "";
                    }
                    else
                    {
                        text = ((AbstractGObject)userObject).ParentDocument.Name;
                    }

                    string runtimeMessage = string.Format(StringTable.InvalidGraphicObjectMinWidthException_Number, text, ((AbstractGObject)userObject).Name.Text, "1");
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, runtimeMessage);
                    ((AbstractGObject)userObject).Component.Width = 0;
                }

                if (((AbstractGObject)userObject).Component == null)
                {
                    return;
                }

                // Only Canvas components are resized; for any other component the setter does
                // nothing further.
                if (!(((AbstractGObject)userObject).Component is Canvas))
                {
                    return;
                }

                ((AbstractGObject)userObject).Component.Dispatcher.Invoke(() =>
                {
                    // Exceptions inside are swallowed, so a child that is not a FrameworkElement
                    // stops the loop and leaves earlier children already rescaled.
                    try
                    {
                        // The ratio is taken before the new width is assigned, so it divides by
                        // the old width; for example, 200 to 300 gives 1.5.
                        double ratio = newWidth / ((AbstractGObject)userObject).Component.Width;
                        ((AbstractGObject)userObject).Component.Width = newWidth;

                        foreach (var child in ((Canvas)(object)((AbstractGObject)userObject).Component).Children)
                        {
                            var element = (FrameworkElement)child;
                            // With ratio 1.5, a child 40 wide at left 20 becomes 60 wide at left
                            // 30, each rounded to two decimals.
                            element.Width = Math.Round(element.Width * ratio, 2);
                            // Canvas.GetLeft yields NaN for a child with no Left set, and the
                            // scaled result stays NaN.
                            Canvas.SetLeft((UIElement)element, Math.Round(Canvas.GetLeft((UIElement)element) * ratio, 2));
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        public double Height
        {
            get
            {
                try
                {
                    return (double)((AbstractGObject)userObject).Component.Height;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                var newHeight = value;
                // Mirrors the width setter: a negative height is logged and the component height
                // set to 0, and processing continues.
                if (newHeight < 0)
                {
                    string text;
                    if (((AbstractGObject)userObject).ParentDocument == null)
                    {
                        text = "";
                    }
                    else
                    {
                        text = ((AbstractGObject)userObject).ParentDocument.Name;
                    }

                    string runtimeMessage = string.Format(StringTable.InvalidGraphicObjectMinHeightException_Number, text, ((AbstractGObject)userObject).Name.Text, "1");
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.System, runtimeMessage);
                    ((AbstractGObject)userObject).Component.Height = 0;
                }

                if (((AbstractGObject)userObject).Component == null)
                {
                    return;
                }

                if (!(((AbstractGObject)userObject).Component is Canvas))
                {
                    return;
                }

                ((AbstractGObject)userObject).Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The ratio uses the old height, read before the assignment below, and
                        // scales each child's height and Top.
                        double ratio = newHeight / ((AbstractGObject)userObject).Component.Height;
                        ((AbstractGObject)userObject).Component.Height = newHeight;

                        foreach (var child in ((Canvas)(object)((AbstractGObject)userObject).Component).Children)
                        {
                            var element = (FrameworkElement)child;
                            element.Height = Math.Round(element.Height * ratio, 2);
                            Canvas.SetTop((UIElement)element, Math.Round(Canvas.GetTop((UIElement)element) * ratio, 2));
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        public List<IAbstractGObject> Children
        {
            get
            {
                // A new list is built on every read, so adding or removing entries does not change
                // the object's children.
                var wrappers = new List<IAbstractGObject>();
                foreach (var child in ((GUserObject)userObject).Children)
                {
                    // Each child supplies its own script wrapper, so the list holds wrappers
                    // rather than the graphic objects.
                    wrappers.Add(child.getScriptWrapperObject());
                }

                return wrappers;
            }
        }
    }
}
