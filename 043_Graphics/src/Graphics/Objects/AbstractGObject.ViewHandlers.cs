using ConfigSuite.Security;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using Kernel.Logic;
using TagsGroupEditor;

namespace Graphics.Objects
{
    /// <summary>
    /// This is a base-class for GObjects. It contains an implementation of Size g.object.
    /// </summary>
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject
    {
        #region View - GraphicObjects intefrace implementations.

        /// <summary>
        /// Register a handler method for a AcceptGraphicObjectName event.
        /// </summary>
        /// <param name="handler">The handler method.</param>
        public virtual void RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler)
        {
            bool found = false;

            //Verify if the handler is already registered.
            if (acceptNameHandler != null)
            {
                // GetInvocationList returns a copy, so the scan is not affected by the list
                // changing afterwards.
                Delegate[] invocationList = acceptNameHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Equals on delegates compares both target and method. Unlike the Method-only
                    // checks below, a handler of the same method on a different instance counts as
                    // new here and gets added.
                    if (invocationList[i].Equals(handler))
                    {
                        found = true;

                        break;
                    }
                }
            }

            //If it is not registered, register the handler.
            if (!found)
            {
                AcceptGraphicObjectNameEvent += handler;
            }
        }

        /// <summary>
        /// UnRegister a handler method for a AcceptGraphycObjectName event.
        /// </summary>
        /// <param name="handler">The handler method.</param>
        public virtual void UnregisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler)
        {
            //Verify if the handler is already registered.
            if (acceptNameHandler != null)
            {
                Delegate[] invocationList = acceptNameHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Each matching entry in the snapshot triggers one removal. If the same
                    // handler was added twice, both copies are removed.
                    if (invocationList[i].Equals(handler))
                    {
                        AcceptGraphicObjectNameEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Enables/disables the User's capability to write the object size.
        /// </summary>
        /// <param name="enable">TRUE, if the user can write the object size.</param>
        public void EnableSize(bool enable)
        {

            // Objects defined by points never allow width and height editing, whatever the caller
            // asks for.
            if (this is AbstractGObjectWithPoints)
            {
                enable = false;
            }

            // Either tag may be absent, so each one is set independently.
            if (this.Size != null)
            {
                if (this.Size.DisplayWidthTag != null)
                {
                    this.Size.DisplayWidthTag.IsEnabled = enable;
                }

                if (this.Size.DisplayHeightTag != null)
                {
                    this.Size.DisplayHeightTag.IsEnabled = enable;
                }
            }
        }

        #endregion View - GraphicObjects intefrace implementations.

        /// <summary>
        /// It returns the default size of a Graphic Object.
        /// </summary>
        /// <returns></returns>
        public virtual Size getDefaultSize()
        {
            // This is the default size in WPF device-independent units, 80 by 80. Subclasses
            // override it.
            return new Size(80, 80);
        }

        /// <summary>
        /// It returns the minimum size of a Graphic Object.
        /// </summary>
        /// <returns></returns>
        public virtual Size getMinimumSize()
        {
            // At 1 by 1, the minimum keeps both dimensions positive.
            return new Size(1, 1);
        }

        /// <summary>
        /// It returns the string that represents the next audit. The value will be appended to a value that indicates when the audit
        /// was changed/created.
        /// </summary>
        /// <returns></returns>
        public virtual string GetAuditMessage()
        {
            // The base class contributes no audit text. Subclasses override it to append their
            // own.
            return "";
        }

        #region Object Style

        public event GetObjectStyleHandler GetObjectStyleEvent
        {
            add
            {
                GetObjectStyleHandler old;
                GetObjectStyleHandler current = this.getStyleHandler;
                GetObjectStyleHandler updated;
                do
                {
                    old = current;
                    // Lock-free add. Combine builds a new delegate from the snapshot, and
                    // CompareExchange stores it only if the field still holds that snapshot. If
                    // another thread changed the field in between, the loop retries with the newer
                    // value, so no concurrent subscription is lost.
                    updated = (GetObjectStyleHandler)Delegate.Combine(old, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.getStyleHandler, updated, old);
                } while (old != current);
            }
            remove
            {
                GetObjectStyleHandler old;
                GetObjectStyleHandler current = this.getStyleHandler;
                GetObjectStyleHandler updated;
                do
                {
                    old = current;
                    // Same retry loop as the add accessor. Delegate.Remove yields null when the
                    // last handler goes, which leaves the field null again.
                    updated = (GetObjectStyleHandler)Delegate.Remove(old, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.getStyleHandler, updated, old);
                } while (old != current);
            }
        }

        /// <summary>
        /// Invokes the GetObjectStyle event.
        /// </summary>
        /// <param name="styleName">The name of the style.</param>
        /// <returns>The Style.</returns>
        public Style GetObjectStyle(string styleName)
        {
            if (getStyleHandler != null)
            {
                return getStyleHandler(styleName);
            }
            else
            {
                // With no subscriber, a fresh GView answers the lookup, so a style is still
                // returned without any view being registered.
                GView view = new GView();
                return view.Gobj_GetObjectStyleEvent(styleName);
            }
        }

        /// <summary>
        /// Registers a handler method for a GetObjectStyle event.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterGetObjectStyle(GetObjectStyleHandler handler)
        {
            // While the application is being validated, no style handler is attached at all, and
            // GetObjectStyle falls back to a new GView.
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                if (getStyleHandler != null)
                {
                    // This clears any handler sharing the method before adding, so calling
                    // Register twice still leaves a single subscription.
                    UnregisterGetObjectStyle(handler); //Verify if the handler is already registered.
                }
                GetObjectStyleEvent += handler;
            }
        }

        /// <summary>
        /// UnRegisters a handler method for a GetObjectStyle event.
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterGetObjectStyle(GetObjectStyleHandler handler)
        {
            //Verify if the handler is already registered.
            if (getStyleHandler != null)
            {
                Delegate[] invocationList = getStyleHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // The match is on Method only, not on target. A handler with the same method
                    // on another instance is also removed, so at most one handler per method
                    // survives a later Register.
                    if (invocationList[i].Method == handler.Method)
                    {
                        GetObjectStyleEvent -= (GetObjectStyleHandler)invocationList[i];
                    }
                }
            }
        }
        #endregion

        #region scriptView

        /// <summary>
        /// This event is caused when a ObjectItem must be updated in the ScriptView.
        /// </summary>
        public event EventHandler RenameScriptViewGraphicObjectItem
        {
            add
            {
                EventHandler old;
                EventHandler current = this.renameViewItemHandler;
                EventHandler updated;
                do
                {
                    old = current;
                    // Lock-free add with the same compare-and-retry pattern as the style event, so
                    // concurrent subscribers are not dropped.
                    updated = (EventHandler)Delegate.Combine(old, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.renameViewItemHandler, updated, old);
                } while (old != current);
            }
            remove
            {
                EventHandler old;
                EventHandler current = this.renameViewItemHandler;
                EventHandler updated;
                do
                {
                    old = current;
                    // Lock-free remove. When the list empties, the field becomes null, and the
                    // null checks below then skip the scan.
                    updated = (EventHandler)Delegate.Remove(old, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.renameViewItemHandler, updated, old);
                } while (old != current);
            }
        }

        /// <summary>
        /// Register a handler method for a RenameScriptViewGraphicObjectItem event.
        /// </summary>
        /// <param name="handler">The handler method.</param>
        public void RegisterRenameScriptViewGraphicObjectItem(EventHandler handler)
        {
            //Verify if the handler is already registered.
            if (renameViewItemHandler != null)
            {
                Delegate[] invocationList = renameViewItemHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Any entry with the same method, whatever its target, is removed before the
                    // new handler is added. This keeps one subscription per method.
                    if (invocationList[i].Method == handler.Method)
                    {
                        RenameScriptViewGraphicObjectItem -= (EventHandler)invocationList[i];
                    }
                }
            }
            RenameScriptViewGraphicObjectItem += handler;
        }

        /// <summary>
        /// Verify if an handler is already registered.
        /// </summary>
        /// <param name="handler">The method handler.</param>
        public bool IsRenameScriptViewGraphicObjectItemRegistered(EventHandler handler)
        {
            bool found = false;

            //Verify if the handler is already registered.
            if (renameViewItemHandler != null)
            {
                Delegate[] invocationList = renameViewItemHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Only the method is compared, so a handler on another instance with the same
                    // method reports true.
                    if (invocationList[i].Method == handler.Method)
                    {
                        found = true;

                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Verify if an handler is already registered.
        /// </summary>
        /// <param name="handler">The method handler.</param>
        public bool IsAcceptGraphicObjectNameEventRegistered(AcceptGraphicObjectNameHandler handler)
        {
            bool found = false;

            //Verify if the handler is already registered.
            if (acceptNameHandler != null)
            {
                Delegate[] invocationList = acceptNameHandler.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // The match is by Method only, unlike RegisterAcceptGraphicObjectNameHandler,
                    // which compares with Equals. A handler can be reported as registered even
                    // though Register would still add it.
                    if (invocationList[i].Method == handler.Method)
                    {
                        found = true;

                        break;
                    }
                }
            }

            return found;
        }

        #endregion

        /// <summary>
        /// Method invoked to verify if a PropertyChanged event was subscribed.
        /// </summary>
        public bool IsPropertyChangedRegistered(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            bool found = false;

            //Verify if the handler is already registered.
            if (propertyChanged != null)
            {
                Delegate[] invocationList = propertyChanged.GetInvocationList();

                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Only the method is compared, so the target instance is ignored.
                    if (((PropertyChangedEventHandler)invocationList[i]).Method == handler.Method)
                    {
                        found = true;

                        break;
                    }
                }
            }

            return found;
        }
    }
}
