/*
 * Keeps static multicast delegate lists for runtime events so other code can subscribe to them,
 * and raises the stand-by, project-saved, deactivation and secondary-alone events. The add and
 * remove helpers update their list with a lock-free compare-and-swap loop, so concurrent
 * subscribers never overwrite each other's changes. Activate and deactivate registration first
 * strips entries with the same method and then adds, while the other registrations simply append.
 * Deactivation also marks this server as the active redundancy server and logs it.
 */
using System;
using System.Threading;
using ConfigSuite.ProjectSettings.LogLevel;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

namespace GrpcService.Services;

public partial class MasterListenerService : MasterListener.MasterListenerBase
{
    #region HandleOnActiveServer

    /// <summary>
    /// Registering replaces rather than stacks: if the list already has entries, each entry with
    /// the same method as handler triggers a removal of handler before it is added again. Example:
    /// with [h, h] in the list, the unregister loop removes both copies and the add leaves [h].
    /// </summary>
    public static void RegisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        // An empty list has nothing to strip, so the handler is added directly.
        if (activateRuntimeHandler == null)
        {
            AddActivateRuntimeHandler(handler);
            return;
        }

        UnregisterOnActivateRuntime(handler);
        AddActivateRuntimeHandler(handler);
    }

    public static void UnregisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        if (activateRuntimeHandler == null) return;

        // GetInvocationList returns an array copy, so changing the field inside the loop does not
        // disturb the iteration.
        foreach (var d in activateRuntimeHandler.GetInvocationList())
        {
            // Only the method is compared here, not the target object.
            if (d.Method != handler.Method) continue;

            RemoveActivateRuntimeHandler(handler);
        }
    }

    #endregion

    #region StopRuntimeHandler

    /// <summary>
    /// Reads the field and builds the combined delegate, then publishes it only if the field still
    /// holds the value that was read. If another thread changed the field in between,
    /// CompareExchange returns the newer value and the loop retries with it.
    /// </summary>
    private static void AddDeactivateRuntimeListener(DeactivateRuntimeHandler value)
    {
        DeactivateRuntimeHandler current = deactivateRuntimeHandler, expected;
        do
        {
            expected = current;
            var updated = (DeactivateRuntimeHandler)Delegate.Combine(expected, value);
            current = Interlocked.CompareExchange(ref deactivateRuntimeHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    /// <summary>
    /// Uses the same retry loop as the add. Delegate.Remove drops the last occurrence of value,
    /// returns null when the list becomes empty, and returns the list unchanged when value is
    /// absent.
    /// </summary>
    private static void RemoveDeactivateRuntimeListener(DeactivateRuntimeHandler value)
    {
        DeactivateRuntimeHandler current = deactivateRuntimeHandler, expected;
        do
        {
            expected = current;
            var updated = (DeactivateRuntimeHandler)Delegate.Remove(expected, value);
            current = Interlocked.CompareExchange(ref deactivateRuntimeHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    /// <summary>
    /// Mirrors activation registration, so registering the same delegate again leaves a single copy
    /// in the deactivation list.
    /// </summary>
    public static void RegisterOnDeactivateRuntime(DeactivateRuntimeHandler handler)
    {
        if (deactivateRuntimeHandler == null)
        {
            AddDeactivateRuntimeListener(handler);
            return;
        }

        UnregisterOnDeactivateRuntime(handler);
        AddDeactivateRuntimeListener(handler);
    }

    public static void UnregisterOnDeactivateRuntime(DeactivateRuntimeHandler handler)
    {
        if (deactivateRuntimeHandler == null) return;

        foreach (var d in deactivateRuntimeHandler.GetInvocationList())
        {
            if (d.Method != handler.Method) continue;

            RemoveDeactivateRuntimeListener(handler);
        }
    }

    #endregion

    #region Handle when items are updated

    private static void AddStandByListener(StandByHandler value)
    {
        StandByHandler current = standByHandler, expected;
        do
        {
            expected = current;
            var updated = (StandByHandler)Delegate.Combine(expected, value);
            current = Interlocked.CompareExchange(ref standByHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    private static void RemoveStandByListener(StandByHandler value)
    {
        StandByHandler current = standByHandler, expected;
        do
        {
            expected = current;
            var updated = (StandByHandler)Delegate.Remove(expected, value);
            current = Interlocked.CompareExchange(ref standByHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    /// <summary>
    /// Appends without removing earlier copies, so a delegate registered twice runs twice on each
    /// stand-by notification.
    /// </summary>
    public static void RegisterOnStandBy(StandByHandler handler)
    {
        AddStandByListener(handler);
    }

    #endregion

    #region ProjectSaved

    private static void AddProjectSavedListener(ProjectSavedHandler value)
    {
        ProjectSavedHandler current = projectSavedHandler, expected;
        do
        {
            expected = current;
            var updated = (ProjectSavedHandler)Delegate.Combine(expected, value);
            current = Interlocked.CompareExchange(ref projectSavedHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    private static void RemoveProjectSavedListener(ProjectSavedHandler value)
    {
        ProjectSavedHandler current = projectSavedHandler, expected;
        do
        {
            expected = current;
            var updated = (ProjectSavedHandler)Delegate.Remove(expected, value);
            current = Interlocked.CompareExchange(ref projectSavedHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    /// <summary>
    /// This method registers a handler that is invoked when the project is saved on the master.
    /// </summary>
    /// <param name="handler"></param>
    public static void RegisterOnProjectSaved(ProjectSavedHandler handler)
    {
        // Appends without removing earlier copies, as with stand-by.
        AddProjectSavedListener(handler);
    }

    #endregion

    #region StartSecondaryAloneEvent

    private static void AddStartSecondaryAloneListener(StartSecondaryAloneHandler value)
    {
        StartSecondaryAloneHandler current = startSecondaryAloneHandler, expected;
        do
        {
            expected = current;
            var updated = (StartSecondaryAloneHandler)Delegate.Combine(expected, value);
            current = Interlocked.CompareExchange(ref startSecondaryAloneHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    private static void RemoveStartSecondaryAloneListener(StartSecondaryAloneHandler value)
    {
        StartSecondaryAloneHandler current = startSecondaryAloneHandler, expected;
        do
        {
            expected = current;
            var updated = (StartSecondaryAloneHandler)Delegate.Remove(expected, value);
            current = Interlocked.CompareExchange(ref startSecondaryAloneHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    public static void RegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        AddStartSecondaryAloneListener(handler);
    }

    public static void UnRegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        // Removes one occurrence, so a handler added twice needs two calls to be fully removed.
        RemoveStartSecondaryAloneListener(handler);
    }

    #endregion

    #region GetDiscrepantHistoryHandler

    private static void AddGetDiscrepantHistoryListener(GetDiscrepantHistoryHandler value)
    {
        GetDiscrepantHistoryHandler current = getDiscrepantHistoryHandler, expected;
        do
        {
            expected = current;
            var updated = (GetDiscrepantHistoryHandler)Delegate.Combine(expected, value);
            current = Interlocked.CompareExchange(ref getDiscrepantHistoryHandler, updated, expected);
        } while (!ReferenceEquals(current, expected));
    }

    #endregion

    #region Events Handle

    private static void NotifyStandByListeners()
    {
        // The null-conditional reads the field once. A list emptied by another thread cannot cause
        // a null dereference, and with no subscribers nothing happens.
        standByHandler?.Invoke();
    }

    private static void NotifyProjectSavedListeners()
    {
        projectSavedHandler?.Invoke();
    }

    private static void NotifyRuntimeDeactivated()
    {
        // With no subscribers the method returns before the redundancy state is changed or
        // anything is logged.
        if (deactivateRuntimeHandler == null) return;

        // Handlers run in subscription order. If one throws, the remaining handlers and the status
        // updates below are skipped.
        deactivateRuntimeHandler.Invoke();

        RedundancyHelper.IsRedundancyServer = true;

        RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Active;

        RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.PhysicalCommunication,
            "Runtime deactivated with success.");
    }

    private static void NotifyStartSecondaryAloneListeners()
    {
        startSecondaryAloneHandler?.Invoke();
    }

    #endregion
}
