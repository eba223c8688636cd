/*
 * Wraps a grouping graphics object for scripts and forwards size, enabled and visibility reads and
 * writes to its UI component through the component's dispatcher. Width and Height can be read but
 * not changed: their getters run on the dispatcher thread and return 0 on any exception, and their
 * setters only log a warning. The IsEnabled and IsVisible setters apply the value to the group's
 * component and then to each child's component within one dispatcher call. Children are returned
 * as their script wrapper objects.
 */
using ConfigSuite.ProjectSettings.LogLevel;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Messages;
using RotatableScripts;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace App.GroupingWrappers
{
    internal class GroupingWrapper : ScriptRotatableObject, IGrouping, IAbstractGObjectRotatable
    {
        private readonly GGrouping myGObject;

        /// <summary>
        /// The same object goes to the base class and to myGObject, so the inherited rotatable
        /// members and the grouping members here act on one instance.
        /// </summary>
        public GroupingWrapper(GGrouping a) : base(a)
        {
            myGObject = a;
        }

        public double Width
        {
            get
            {
                try
                {
                    // Dispatcher.Invoke runs the read on the component's thread and blocks until
                    // it finishes, so callers on other threads can read the size.
                    return myGObject.Component.Dispatcher.Invoke(() => myGObject.Component.Width);
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
            set
            {
                // Assigning a size changes nothing and only logs a warning.
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, ConfigSuite.Internationalization.StringTable.Description_Set_Grouping);
            }
        }

        public double Height
        {
            get
            {
                try
                {
                    return myGObject.Component.Dispatcher.Invoke(() => myGObject.Component.Height);
                }
                catch (System.Exception)
                {
                    return 0;
                }
            }
            set
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, ConfigSuite.Internationalization.StringTable.Description_Set_Grouping);
            }
        }

        public List<IAbstractGObject> Children
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the returned
                // list does not change the group's children.
                List<IAbstractGObject> children = new List<IAbstractGObject>();
                foreach (var child in myGObject.Children)
                {
                    children.Add(child.getScriptWrapperObject());
                }
                return children;
            }
        }

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set
            {
                // The group and all its children are updated in a single dispatcher call. If an
                // exception occurs partway through, the loop stops, the children already updated
                // keep the new value, and nothing is reported.
                myGObject.Component.Dispatcher.Invoke(()=>
                {
                    try
                    {
                        myGObject.Component.IsEnabled = value;
                        foreach (var child in myGObject.Children)
                        {
                            child.Component.IsEnabled = value;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        public override bool IsVisible
        {
            get
            {
                // This getter has no try/catch, unlike the size getters, so a dispatcher exception
                // reaches the caller. Only Visible reads as true; Hidden and Collapsed both read
                // as false.
                return myGObject.Component.Dispatcher.Invoke(() => myGObject.Component.Visibility == System.Windows.Visibility.Visible);
            }
            set
            {
                myGObject.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (value)
                        {
                            myGObject.Component.Visibility = System.Windows.Visibility.Visible;
                        foreach (var child in myGObject.Children)
                        {
                                child.Component.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                        else
                        {
                            // Collapsed is used rather than Hidden, so the group and its children
                            // take up no layout space while they are invisible.
                            myGObject.Component.Visibility = System.Windows.Visibility.Collapsed;
                        foreach (var child in myGObject.Children)
                        {
                                child.Component.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

    }
}
