using Kernel;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace Editors.Controls
{
    public partial class TagPicker : UserControl, System.ComponentModel.IDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
    {
        #region Delegates
        public delegate void TagBrowserButtonClickHandler(TagPicker sender);
        public delegate void TagBrowserShow();
        public delegate void TagBrowserClose(TagPicker sender);

        /// <summary>
        /// Describes a function that validates the existence of the tag.
        /// </summary>
        /// <returns>True if the tag can be created.</returns>
        public delegate bool CanCreateNewTagHandler();

        /// <summary>
        /// Describes a function that returns the reference of the active view.
        /// </summary>
        /// <returns>Active view reference</returns>
        public delegate EditorReference GetActiveViewReferenceHandler();

        public delegate void OnValidateTag();

        /// <summary>
        /// Describes a function that allows updating RawData and ProcessedData
        /// of the tag when the Tag Picker is validated. Important for Trace/
        /// Trend control where we want to show last value on the screen.
        /// </summary>
        public delegate void UpdateScreenTagsDicHandler(System.Collections.Generic.Dictionary<string, string> screenTags);
        #endregion

        /// <summary>
        /// Static, so one handler list is shared by every TagPicker in the process. The host
        /// registers once rather than per control.
        /// </summary>
        private static GetActiveViewReferenceHandler getActiveViewReference;

        /// <summary>
        /// Private, so subscriptions go only through RegisterOnGetActiveViewReference, which keeps
        /// at most one entry per method.
        /// </summary>
        private static event GetActiveViewReferenceHandler ActiveViewReferenceRequested
        {
            add
            {
                GetActiveViewReferenceHandler current, expected;
                current = getActiveViewReference;
                do
                {
                    expected = current;
                    // Lock-free add: the combined delegate is published only if the field still
                    // holds the snapshot taken. Otherwise the loop retries with the newer value,
                    // so concurrent subscriptions are never lost.
                    current = System.Threading.Interlocked.CompareExchange(ref getActiveViewReference, (GetActiveViewReferenceHandler)System.Delegate.Combine(expected, value), expected);
                } while ((object)current != (object)expected);
            }
            remove
            {
                GetActiveViewReferenceHandler current, expected;
                current = getActiveViewReference;
                do
                {
                    expected = current;
                    // Same compare-and-swap retry as the add accessor, using Delegate.Remove.
                    // Removing a handler that is not present leaves the list unchanged.
                    current = System.Threading.Interlocked.CompareExchange(ref getActiveViewReference, (GetActiveViewReferenceHandler)System.Delegate.Remove(expected, value), expected);
                } while ((object)current != (object)expected);
            }
        }

        /// <summary>
        /// Calls the GetActiveViewReference handler
        /// </summary>
        /// <returns>Handler result, or null when no handler is registered</returns>
        private static EditorReference GetActiveViewReference() => getActiveViewReference?.Invoke();

        /// <summary>
        /// Adds a subscriber to the get active state event
        /// </summary>
        /// <param name="handler"></param>
        public static void RegisterOnGetActiveViewReference(GetActiveViewReferenceHandler handler)
        {
            if (getActiveViewReference == null)
            {
                ActiveViewReferenceRequested += handler;

            }
            else
            {
                // Any earlier handler with the same method is dropped first, so each method is
                // subscribed at most once. Registering a new instance of a method replaces the old
                // instance's binding.
                UnregisterOnGetActiveViewReference(handler);
                ActiveViewReferenceRequested += handler;
            }
        }

        /// <summary>
        /// Removes a subscriber to the get tag active state
        /// </summary>
        /// <param name="handler"></param>
        public static void UnregisterOnGetActiveViewReference(GetActiveViewReferenceHandler handler)
        {
            // A null list means no subscribers, so there is nothing to remove.
            if (getActiveViewReference != null)
            {
                var invocationList = getActiveViewReference.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    var method = invocationList[i];
                    // Matching is by MethodInfo, not by target, so every registered entry that
                    // runs the same method is removed, whichever object it was bound to.
                    if (method.Method == handler.Method)
                    {
                        // The entry taken from the invocation list is removed, rather than the
                        // argument itself, so an entry bound to a different target with the same
                        // method also goes.
                        ActiveViewReferenceRequested -= (GetActiveViewReferenceHandler)method;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if a handler whose method has the same name
        /// is already registered.
        /// </summary>
        /// <param name="prospectiveHandler"></param>
        public static bool IsGetActiveViewReferenceEventRegistered(GetActiveViewReferenceHandler prospectiveHandler)
        {
            // Returns false when nothing is registered.
            if (getActiveViewReference != null)
            {
                var invocationList = getActiveViewReference.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Only the method name is compared, so a handler with the same method name on
                    // an unrelated type also counts as registered.
                    if (((GetActiveViewReferenceHandler)invocationList[i]).Method.Name == prospectiveHandler.Method.Name)
                        return true;
                }
            }

            return false;
        }

        #region Events
        /// <summary>
        /// Static backing field shared by all pickers. It is read and written only through the
        /// atomic accessors below.
        /// </summary>
        private static CanCreateNewTagHandler canCreateNewTag;
        /// <summary>
        /// Event used to validate if the tag can be created
        /// </summary>
        public static event CanCreateNewTagHandler CanCreateNewTag
        {
           add
            {
                CanCreateNewTagHandler current,expected;
                current = canCreateNewTag;
                do
                {
                    expected = current;
                    current = System.Threading.Interlocked.CompareExchange(ref canCreateNewTag, (CanCreateNewTagHandler)System.Delegate.Combine(expected, value), expected);
                }while((object)current!=(object)expected);
            }
            remove
            {
                CanCreateNewTagHandler current,expected;
                current=canCreateNewTag;
                do
                {
                    expected=current;
                    current =System.Threading.Interlocked.CompareExchange(ref canCreateNewTag,(CanCreateNewTagHandler)System.Delegate.Remove(expected, value),expected);
                }while((object)current!=(object)expected);
            }
        }

        /// <summary>
        /// Adds a subscriber to the tag check event
        /// </summary>
        /// <param name="handler"></param>
        public static void RegisterOnCanCreateNewTag(CanCreateNewTagHandler handler)
        {
            // On the first registration there is nothing to de-duplicate, so the handler is added
            // directly.
            if (canCreateNewTag == null)
            {
                CanCreateNewTag += handler;

            }
            else
            {
                UnregisterOnCanCreateNewTag(handler);
                CanCreateNewTag += handler;
            }
        }

        /// <summary>
        /// Removes a subscriber to the tag check event
        /// </summary>
        /// <param name="handler"></param>
        public static void UnregisterOnCanCreateNewTag(CanCreateNewTagHandler handler)
        {
            if (canCreateNewTag != null)
            {
                var invocationList = canCreateNewTag.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    // Equality is by method only, but the argument delegate is what gets removed
                    // below. Delegate.Remove compares both target and method.
                    if (invocationList[i].Method == handler.Method)
                    {
                        CanCreateNewTag -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Calls CanCreateNewTag handler
        /// </summary>
        /// <returns>Handler result</returns>
        public bool OnCanCreateNewTag() => canCreateNewTag?.Invoke() ?? true;



        /// <summary>
        /// Static even though Register/Unregister for this event are instance methods, so
        /// registering through any picker affects all of them.
        /// </summary>
        private static UpdateScreenTagsDicHandler updateScreenTagsDic;
        /// <summary>
        /// Event that subscribes the entire Editor to implement it wherever
        /// an updated reading of a certain tag is needed.
        /// E.g Trace & Trend Control
        /// </summary>
        public static event UpdateScreenTagsDicHandler UpdateScreenTagsDicEvent
        {
            add
            {
                UpdateScreenTagsDicHandler current;
                UpdateScreenTagsDicHandler expected;
                current = updateScreenTagsDic;
                do
                {
                    expected = current;
                    // Same compare-and-swap loop as the other events. The field is replaced with a
                    // new immutable delegate and never mutated in place.
                    current = System.Threading.Interlocked.CompareExchange(
                        ref updateScreenTagsDic,
                        (UpdateScreenTagsDicHandler)System.Delegate.Combine(expected, value),
                        expected);
                } while ((object)current != (object)expected);
            }
            remove
            {
                UpdateScreenTagsDicHandler current;
                UpdateScreenTagsDicHandler expected;
                current = updateScreenTagsDic;
                do
                {
                    expected = current;
                    current = System.Threading.Interlocked.CompareExchange(
                        ref updateScreenTagsDic,
                        (UpdateScreenTagsDicHandler)System.Delegate.Remove(expected, value),
                        expected);
                } while ((object)current != (object)expected);
            }
        }

        /// <summary>
        /// Tells the subscribers the screen tags a screen or object now has.
        /// </summary>
        public static void RaiseEvent(System.Collections.Generic.Dictionary<string, string> screenTags) => updateScreenTagsDic?.Invoke(screenTags);

        /// <summary>
        /// Adds a subscriber to the Update Screen Tags event
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnUpdateScreenTags(UpdateScreenTagsDicHandler handler)
        {
            // With no subscribers yet, the handler is added without scanning for duplicates.
            if (updateScreenTagsDic == null)
            {
                UpdateScreenTagsDicEvent += handler;

            }
            else
            {
                // Ensures one subscription per method, as with the active-view registration.
                UnregisterOnUpdateScreenTags(handler);
                UpdateScreenTagsDicEvent += handler;
            }
        }

        /// <summary>
        /// Removes a subscriber to the Update Screen Tags event
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnUpdateScreenTags(UpdateScreenTagsDicHandler handler)
        {
            if (updateScreenTagsDic != null)
            {
                var invocationList = updateScreenTagsDic.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    var method = invocationList[i];
                    if (method.Method == handler.Method)
                    {
                        // The matched entry itself is removed, so any target bound to this method
                        // is dropped.
                        UpdateScreenTagsDicEvent -= (UpdateScreenTagsDicHandler)method;
                    }
                }
            }
        }
        #endregion
    }
}
