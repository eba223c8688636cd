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
    // The handlers are kept in the events declared in MasterListenerService.cs.
    private static ActivateRuntimeHandler vjXyJz2BQW0 { get => ActivateRuntime; set => ActivateRuntime = value; }
    private static DeactivateRuntimeHandler BdyyQ6tPKPD { get => DeactivateRuntime; set => DeactivateRuntime = value; }
    private static StandByHandler o2QyQs9gIRE { get => StandBy; set => StandBy = value; }
    private static ProjectSavedHandler tm9yQMMUcIV { get => ProjectSaved; set => ProjectSaved = value; }
    private static StartSecondaryAloneHandler cTdyQ4AQYxj { get => StartSecondaryAlone; set => StartSecondaryAlone = value; }
    private static void p3QyJk7cSll() => InvokeOnProjectSaved();
    // As 065's copy of these rpcs does: activate the redundancy, clear its master, stop the
    // slave's runtime, and announce the stand-by once the master's values are taken.
    private static void AGhyJc1Ify0() => HandleActivateRedundancy();
    private void LsYyJ2SBiGc() => ClearMasterInfoRedundance();
    private static void DBpyJEwJcYp() => InvokeOnDeactivateRuntime();
    private static void ReloadMasterInfoRedundance() => InvokeOnStandBy();

    public static void RegisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        // Removing first keeps registration idempotent, so calling this twice leaves one
        // subscription and the handler fires once per event.
        UnregisterOnActivateRuntime(handler);
        vjXyJz2BQW0 += handler;
    }

    /// <summary>
    /// Unregisters a method to handle the activate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void UnregisterOnActivateRuntime(ActivateRuntimeHandler handler)
    {
        if (vjXyJz2BQW0 == null)
            return;
        // The invocation list is copied before the loop, so removing from the field inside the
        // loop does not disturb the iteration.
        Delegate[] invocationList = vjXyJz2BQW0.GetInvocationList();
        for (int i = 0; i < invocationList.Length; i++)
        {
            Delegate d = invocationList[i];
            // Matching is by method only, not target; removal is skipped when the handler's method
            // is not already subscribed.
            if (d.Method == handler.Method)
            {
                vjXyJz2BQW0 -= handler;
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
        BdyyQ6tPKPD += handler;
    }


    /// <summary>
    /// Unregisters a method to handle the deactivate runtime event.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void UnregisterOnDeactivateRuntime(DeactivateRuntimeHandler handler)
    {
        if (BdyyQ6tPKPD == null)
            return;
        Delegate[] invocationList = BdyyQ6tPKPD.GetInvocationList();
        for (int i = 0; i < invocationList.Length; i++)
        {
            Delegate d = invocationList[i];
            if (d.Method == handler.Method)
            {
                BdyyQ6tPKPD -= handler;
            }
        }
    }

    private static void InvokeOnDeactivateRuntime()
    {
        // With no handler registered, nothing is changed or logged.
        if (BdyyQ6tPKPD != null)
        {
            // The role is set to Secondary before handlers run, so they already see this server as
            // the backup.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.StandBy;
            BdyyQ6tPKPD();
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
        o2QyQs9gIRE += handler;
    }

    private static void InvokeOnStandBy()
    {
        if (o2QyQs9gIRE != null)
        {
            o2QyQs9gIRE();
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
        tm9yQMMUcIV += handler;
    }

    private static void InvokeOnProjectSaved()
    {
        if (tm9yQMMUcIV != null)
        {
            tm9yQMMUcIV();
        }
    }
    #endregion

    public static void RegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        cTdyQ4AQYxj += handler;
    }

    public static void UnRegisterStartSecondaryAloneHandler(StartSecondaryAloneHandler handler)
    {
        // Removing a handler that was never added leaves the list unchanged.
        cTdyQ4AQYxj -= handler;
    }

    private static void InvokeStartSecondaryAlone()
    {
        if (cTdyQ4AQYxj != null)
        {
            cTdyQ4AQYxj();
        }
    }
}
