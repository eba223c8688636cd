/*
 * Two static broadcast channels let any code announce a tag change (with its previous group) or a
 * tag change within an opened document's grid to every registered listener. Register adds a
 * handler after first removing any existing entry with the same method and target, so each pair is
 * subscribed at most once. Unregister removes by that same pair, and the On methods raise the
 * event only when someone is listening.
 */
using System;
using Kernel.Tag;

namespace Editors.Controls
{
    public abstract partial class ViewUpdater
    {
        public delegate void UpdateView(ITypeString oTag, string oldGroup);
        public delegate void UpdateOpenedViewGrid(string tag, string document);

        /// <summary>
        /// Static, so subscribers are shared process-wide and stay registered until explicitly
        /// unregistered.
        /// </summary>
        private static event UpdateView UpdateViewEvent;
        private static event UpdateOpenedViewGrid UpdateOpenedViewGridEvent;

        /// <summary>
        /// With no subscribers this does nothing; otherwise every handler runs synchronously, in
        /// invocation-list order.
        /// </summary>
        public static void OnUpdateView(ITypeString oTag, string oldGroup)
        {
            if (UpdateViewEvent != null)
            {
                UpdateViewEvent(oTag, oldGroup);
            }
        }
        /// <summary>
        /// Removing a matching entry before adding keeps registration idempotent: registering the
        /// same instance method twice still yields one call per raise.
        /// </summary>
        public static void RegisterUpdateView(UpdateView handler)
        {
            if (UpdateViewEvent == null)
            {
                UpdateViewEvent += handler;
            }
            else
            {
                UnregisterUpdateView(handler);
                UpdateViewEvent += handler;
            }
        }
        public static void UnregisterUpdateView(UpdateView handler)
        {
            Delegate[] invocationList;
            int i;

            if (UpdateViewEvent != null)
            {
                // The invocation list is a snapshot array, so removing entries from the event
                // inside the loop leaves the iteration intact.
                invocationList = UpdateViewEvent.GetInvocationList();

                for (i = 0; i < invocationList.Length; i++)
                {
                    // Requiring the same Target means the same method on a different object
                    // instance stays subscribed.
                    if (((UpdateView)invocationList[i]).Method == handler.Method &&
                        ((UpdateView)invocationList[i]).Target == handler.Target)
                    {
                        UpdateViewEvent -= (UpdateView)invocationList[i];
                    }
                }
            }
        }

        public static void OnUpdateOpenedViewGrid(string tag, string document)
        {
            if (UpdateOpenedViewGridEvent != null)
            {
                UpdateOpenedViewGridEvent(tag, document);
            }
        }

        /// <summary>
        /// Same at-most-once rule as RegisterUpdateView.
        /// </summary>
        public static void RegisterUpdateOpenedViewGridEvent(UpdateOpenedViewGrid handler)
        {
            if (UpdateOpenedViewGridEvent == null)
            {
                UpdateOpenedViewGridEvent += handler;
            }
            else
            {
                UnregisterUpdateOpenedViewGridEvent(handler);
                UpdateOpenedViewGridEvent += handler;
            }
        }

        public static void UnregisterUpdateOpenedViewGridEvent(UpdateOpenedViewGrid handler)
        {
            Delegate[] invocationList;
            int i;

            if (UpdateOpenedViewGridEvent != null)
            {
                invocationList = UpdateOpenedViewGridEvent.GetInvocationList();

                for (i = 0; i < invocationList.Length; i++)
                {
                    if (((UpdateOpenedViewGrid)invocationList[i]).Method == handler.Method &&
                        ((UpdateOpenedViewGrid)invocationList[i]).Target == handler.Target)
                    {
                        UpdateOpenedViewGridEvent -= (UpdateOpenedViewGrid)invocationList[i];
                    }
                }
            }
        }
    }
}
