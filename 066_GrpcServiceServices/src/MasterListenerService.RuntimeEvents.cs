using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Clients;
using Kernel.Helpers;
using System;

namespace GrpcService.Services;
public partial class MasterListenerService : MasterListener.MasterListenerBase
{
    #region Event handling

    /// <summary>
    /// Registers a method to handle the activate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RegisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        // Removing first keeps registration idempotent, so calling this twice leaves one
        // subscription and the handler fires once per event.
        UnregisterOnActivateRuntime(handler);
        ActivateRuntime += handler;
    }

    /// <summary>
    /// Unregisters a method to handle the activate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void UnregisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        if (ActivateRuntime == null)
            return;
        // The invocation list is copied before the loop, so removing from the field inside the
        // loop does not disturb the iteration.
        Delegate[] invocationList = ActivateRuntime.GetInvocationList();
        for (int i = 0; i < invocationList.Length; i++)
        {
            Delegate d = invocationList[i];
            // Matching is by method only, not target; removal is skipped when the handler's method
            // is not already subscribed.
            if (d.Method == handler.Method)
            {
                ActivateRuntime -= handler;
            }
        }
    }
    #endregion

    #region Deactivate Runtime

    /// <summary>
    /// Registers a method to handle the deactivate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RegisterOnDeactivateRuntime(DeactivateRuntimeHandler handler)
    {
        // Removing first keeps a repeated registration from invoking the same handler twice on
        // deactivation.
        UnregisterOnDeactivateRuntime(handler);
        DeactivateRuntime += handler;
    }


    /// <summary>
    /// Unregisters a method to handle the deactivate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void UnregisterOnDeactivateRuntime(DeactivateRuntimeHandler handler)
    {
        if (DeactivateRuntime == null)
            return;
        Delegate[] invocationList = DeactivateRuntime.GetInvocationList();
        for (int i = 0; i < invocationList.Length; i++)
        {
            Delegate d = invocationList[i];
            if (d.Method == handler.Method)
            {
                DeactivateRuntime -= handler;
            }
        }
    }

    private static void InvokeOnDeactivateRuntime()
    {
        // With no handler registered, nothing is changed or logged.
        if (DeactivateRuntime != null)
        {
            // The role is set to Secondary before handlers run, so they already see this server as
            // the backup.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.StandBy;
            DeactivateRuntime();
            // This flag is cleared only after every handler returns; an exception from a handler
            // skips it and the success log.
            RedundancyHelper.IsRedundancyServer = false;
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.RedundancyLORVOTIX, "Runtime deactivated with success.");
        }
    }

    #endregion

    #region Register on stand by
    /// <summary>
    /// Registers a method to handle the stand by event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RegisterOnStandBy(StandByHandler handler)
    {
        // No prior removal here, so registering the same handler twice makes it run twice per
        // event.
        StandBy += handler;
    }

    private static void InvokeOnStandBy()
    {
        if (StandBy != null)
        {
            StandBy();
        }
    }
    #endregion

    #region Register on project saved
    /// <summary>
    /// Registers a method to handle the project saved event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RegisterOnProjectSaved(ProjectSavedHandler handler)
    {
        ProjectSaved += handler;
    }

    private static void InvokeOnProjectSaved()
    {
        if (ProjectSaved != null)
        {
            ProjectSaved();
        }
    }
    #endregion

    public static void RegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        StartSecondaryAlone += handler;
    }

    public static void UnRegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        // Removing a handler that was never added leaves the list unchanged.
        StartSecondaryAlone -= handler;
    }

    private static void InvokeStartSecondaryAlone()
    {
        if (StartSecondaryAlone != null)
        {
            StartSecondaryAlone();
        }
    }
}
