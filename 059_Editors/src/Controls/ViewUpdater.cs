/*
 * Static, process-wide broadcast channels notify registered views: one passes a tag and its old
 * group, the other a tag and document name. Each channel pairs a raise method with register and
 * unregister methods, and registering first removes a matching handler.
 */
using Kernel.Tag;
using System;

namespace Editors.Controls
{
  public abstract class ViewUpdater
  {
    public delegate void UpdateView(ITypeString oTag, string oldGroup);

    private static event ViewUpdater.UpdateView updateViewHandlers;

    public static void OnUpdateView(ITypeString oTag, string oldGroup)
    {
      // With no registered handlers the event is null and calling it would throw, so raising then
      // does nothing.
      if (updateViewHandlers == null)
          return;
      updateViewHandlers(oTag, oldGroup);
    }

    public static void RegisterUpdateView(ViewUpdater.UpdateView handler)
    {
      // Removing an equal handler first means registering the same method on the same object twice
      // still leaves one entry, called once per raise.
      if (updateViewHandlers != null)
        UnregisterUpdateView(handler);
      updateViewHandlers += handler;
    }

    public static void UnregisterUpdateView(ViewUpdater.UpdateView handler)
    {
      if (updateViewHandlers == null)
        return;
      // Looping over the invocation list array lets removal happen mid-loop, and matching target
      // and method also catches a new delegate wrapping the same method.
      foreach (Delegate invocation in updateViewHandlers.GetInvocationList())
      {
        if (invocation.Target == handler.Target && invocation.Method == handler.Method)
        {
          updateViewHandlers -= (ViewUpdater.UpdateView) invocation;
        }
      }
    }

    public delegate void UpdateOpenedViewGrid(string tag, string document);

    private static event ViewUpdater.UpdateOpenedViewGrid updateOpenedViewGridHandlers;

    public static void OnUpdateOpenedViewGrid(string tag, string document)
    {
      if (updateOpenedViewGridHandlers == null)
          return;
      updateOpenedViewGridHandlers(tag, document);
    }

    public static void RegisterUpdateOpenedViewGridEvent(ViewUpdater.UpdateOpenedViewGrid handler)
    {
      if (updateOpenedViewGridHandlers != null)
          UnregisterUpdateOpenedViewGridEvent(handler);
      ViewUpdater.updateOpenedViewGridHandlers += handler;
    }

    public static void UnregisterUpdateOpenedViewGridEvent(ViewUpdater.UpdateOpenedViewGrid handler)
    {
      if (ViewUpdater.updateOpenedViewGridHandlers == null)
        return;
      foreach (Delegate invocation in ViewUpdater.updateOpenedViewGridHandlers.GetInvocationList())
      {
        if (invocation.Target == handler.Target && invocation.Method == handler.Method)
        {
          ViewUpdater.updateOpenedViewGridHandlers -= handler;
        }
      }
    }
  }
}
