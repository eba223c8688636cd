using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;
using ProtoBuf;
using System;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using static Kernel.Helpers.RedundancyHelper;
using static System.Net.Mime.MediaTypeNames;
using Helpers = Kernel.Helpers;
namespace GrpcService.Services
{
  public partial class MasterListenerService : MasterListener.MasterListenerBase
  {
    /// <summary>
    /// Represents a method that handles the activation of redundancy.
    /// </summary>
    /// <remarks>
    /// Implementations of this delegate should handle the necessary tasks required to activate a redundancy
    /// configuration or its corresponding logic within an application. Be sure to handle exceptions appropriately
    /// to ensure system stability during redundancy activation.
    /// </remarks>
    public static event ActivateRedundancyHandler? ActivateRedundancy;

    /// <summary>
    /// Registers a handler to be notified when redundancy mode is activated.
    /// </summary>
    /// <remarks>
    /// If there are no handlers currently registered, the handler is simply added. Otherwise a handler
    /// with the same method is removed first, so that the handler is registered only once.
    /// </remarks>
    /// <param name="handler">
    /// The delegate that will be called when redundancy mode is activated.
    /// </param>
    public static void RegisterOnActivateRedundancy(ActivateRedundancyHandler handler)
    {
      // With no subscribers there is nothing to deduplicate, so the handler is added directly.
      if (ActivateRedundancy == null)
      {
        ActivateRedundancy += handler;
        return;
      }

      // Removing first keeps a repeated registration of the same method from adding a second
      // invocation of it.
      UnregisterOnActivateRedundancy(handler);
      ActivateRedundancy += handler;
    }

    /// <summary>
    /// Unregisters the specified handler from receiving notifications when redundancy is activated.
    /// </summary>
    /// <remarks>
    /// If <paramref name="handler"/> is not currently registered, the method has no effect.
    /// </remarks>
    /// <param name="handler">
    /// The event handler to remove from the <see cref="ActivateRedundancy"/> event.
    /// </param>
    public static void UnregisterOnActivateRedundancy(ActivateRedundancyHandler handler)
    {
      // With no subscribers GetInvocationList cannot be called, so the method returns early.
      if (ActivateRedundancy == null)
        return;

      // The invocation list is a snapshot, so removing the handler inside the loop does not
      // disturb the iteration.
      Delegate[] invocationList = ActivateRedundancy.GetInvocationList();

      for (int i = 0; i < invocationList.Length; i++)
      {
        var _delegate = invocationList[i];

        // Matching is by method only, not by target instance, so handlers for the same method on
        // different objects count as the same registration.
        if (_delegate.Method == handler.Method)
        {
          // Removal uses the passed handler, which must equal a list entry in both method and
          // target; if a match was found only by method on another instance, nothing is removed.
          ActivateRedundancy -= handler;
        }
      }
    }

    /// <summary>
    /// Represents a method that handles the deactivation of redundancy.
    /// </summary>
    public static event DeactivateRedundancyHandler? DeactivateRedundancy;

    /// <summary>
    /// Registers a handler to be invoked when redundancy mode is deactivated.
    /// </summary>
    /// <remarks>
    /// If there are no handlers currently registered, the handler is simply added. Otherwise a handler
    /// with the same method is removed first, so that the handler is registered only once.
    /// </remarks>
    /// <param name="handler">
    /// The delegate to invoke when redundancy mode is deactivated.
    /// </param>
    public static void RegisterOnDeactivateRedundancy(DeactivateRedundancyHandler handler)
    {
      // With no subscribers there is nothing to deduplicate, so the handler is added directly.
      if (DeactivateRedundancy == null)
      {
        DeactivateRedundancy += handler;
        return;
      }

      // Removing first keeps a repeated registration of the same method from adding a second
      // invocation of it.
      UnregisterOnDeactivateRedundancy(handler);
      DeactivateRedundancy += handler;
    }

    /// <summary>
    /// Unregisters the specified handler from the deactivate redundancy event if it is currently registered.
    /// </summary>
    /// <remarks>
    /// If the specified handler is not currently registered, the method has no effect.
    /// </remarks>
    /// <param name="handler">
    /// The event handler to remove from the deactivate redundancy notifications.
    /// </param>
    public static void UnregisterOnDeactivateRedundancy(DeactivateRedundancyHandler handler)
    {
      // With no subscribers GetInvocationList cannot be called, so the method returns early.
      if (DeactivateRedundancy == null)
        return;

      // The invocation list is a snapshot, so removing the handler inside the loop does not
      // disturb the iteration.
      Delegate[] invocationList = DeactivateRedundancy.GetInvocationList();

      for (int i = 0; i < invocationList.Length; i++)
      {
        var _delegate = invocationList[i];

        // Matching is by method only; the removal that follows still needs the passed handler to
        // equal a list entry, including its target.
        if (_delegate.Method == handler.Method)
        {
          DeactivateRedundancy -= handler;
        }
      }
    }

    /// <summary>
    /// Represents a method that handles the activation of runtime mode.
    /// </summary>
    /// <remarks>
    /// This delegate is typically used to notify subscribers when the runtime component is initialized and ready for operation.
    /// Subscribers can use this delegate to perform any necessary setup or resource allocation before the system enters runtime mode.
    /// </remarks>
    public static event ActivateRuntimeHandler? ActivateRuntime;

    /// <summary>
    /// Represents a method that handles the deactivation of runtime mode.
    /// </summary>
    public static event DeactivateRuntimeHandler? DeactivateRuntime;

    /// <summary>
    /// Invokes every ActivateRedundancy subscriber; with none registered this does nothing.
    /// </summary>
    private static void HandleActivateRedundancy()
    {
      if (ActivateRedundancy != null)
      {
        // The event is invoked on the calling thread, so an exception from any subscriber stops
        // the remaining subscribers and reaches the caller.
        ActivateRedundancy();
      }
    }

    /// <summary>
    /// Handles deactivation of the redundancy.
    /// </summary>
    private static void HandleDeactivateRedundancy()
    {
      if (DeactivateRedundancy != null)
      {
        DeactivateRedundancy();
      }
    }

    /// <summary>
    /// Notifies runtime subscribers, then marks this machine as the active server and publishes its
    /// identity in system tags.
    /// </summary>
    private static void HandleActivateRuntime()
    {
      if (ActivateRuntime != null)
      {
        ActivateRuntime();

        // Each step below runs only when an ActivateRuntime subscriber exists; with none, no
        // server state or tag changes and only the failure message is logged.
        RedundancyHelper.IsRedundancyServer = false;
        // The local address is recorded as the master address so that later lookups resolve to
        // this machine.
        RedundancyHelper.MasterInfo.MasterIP = NetworkHelper.LocalIPAddress;

        // Each system tag is optional; a missing tag is skipped and the remaining tags are still
        // written.
        var activeMachine = TagManager.GetSystemTag("RedundancyActivated");

        if (activeMachine != null)
        {
          activeMachine.Value.Value = false;
        }

        activeMachine = TagManager.GetSystemTag("RedundancyActivatedTime");

        if (activeMachine != null)
        {
          // new DateTime() is DateTime.MinValue, used here as the cleared redundancy activation
          // time.
          activeMachine.Value.Value = new DateTime();
        }

        activeMachine = TagManager.GetSystemTag("ActiveMachine");

        if (activeMachine != null)
        {
          activeMachine.Value.Value = $"{NetworkHelper.LocalIPAddress}/{Environment.MachineName}";
        }

        activeMachine = TagManager.GetSystemTag("MachineName");

        if (activeMachine != null)
        {
          activeMachine.Value.Value = $"{Environment.MachineName}";
        }

        activeMachine = TagManager.GetSystemTag("MachineIP");

        if (activeMachine != null)
        {
          activeMachine.Value.Value = $"{NetworkHelper.LocalIPAddress}";
        }

        activeMachine = TagManager.GetSystemTag("ActivatedTime");

        if (activeMachine != null)
        {
          // DateTime.Now is local time, so this value follows the server's time zone.
          activeMachine.Value.Value = DateTime.Now;
        }

        // Server status is set before the redundancy status is stored and logged.
        RedundancyHelper.ServerStatus = StatusOfServer.Running;
        SetRedundancyServerStatusAndLog(StatusOfRedundancy.Active);

        RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, "Runtime activated with success.");
      }
      else
      {
        RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, "Runtime activation failed.");
      }
    }

    private static MemoryStream _ms = default!;
    internal static MasterListenerService _this = default!;

    /// <summary>
    /// Represents a method that handles logic to execute when a standby event occurs.
    /// </summary>
    /// <remarks>
    /// Implementations of this delegate should perform actions appropriate for standby scenarios, such as logging or notifying subscribers.
    /// Exceptions thrown by the handler may be propagated to callers, depending on the invocation context.
    /// </remarks>
    public static event StandByHandler? StandBy;

    /// <summary>
    /// Represents a method that handles the project saved event.
    /// </summary>
    /// <remarks>
    /// This delegate is typically used for logging or updating UI in response to a project saved action.
    /// </remarks>
    public static event ProjectSavedHandler? ProjectSaved;

    /// <summary>
    /// Represents the method that will handle the <see cref="StartSecondaryAlone"/> event.
    /// </summary>
    public static event StartSecondaryAloneHandler? StartSecondaryAlone;

    /// <summary>
    /// Represents a method that handles the retrieval of discrepant history events.
    /// </summary>
    /// <remarks>
    /// This delegate is typically used with asynchronous operations that require handling of history events. The method should ensure thread safety and handle any exceptions that might occur during the operation.
    /// </remarks>
    /// <returns>Returns a <see cref="Task{TResult}"/> representing the asynchronous operation and its result. The result is a read-only list of <see cref="IHistoryData"/>.</returns>
    public static event GetDiscrepantHistoryHandler? GetDiscrepantHistory;

    /// <summary>
    /// Represents a method that handles the retrieval of discrepant alarms.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="Task{TResult}"/> representing the asynchronous operation, where the result is a read-only list of <see cref="IAlarmData"/> representing the discrepant alarms.
    /// </returns>
    public static event GetDiscrepantAlarmHandler? GetDiscrepantAlarm;

    /// <summary>
    /// Represents a method that handles the retrieval of discrepant events.
    /// </summary>
    /// <remarks>
    /// This delegate is typically used for asynchronous operations where the method needs to retrieve a list of event records that are considered discrepant. The returned list is read-only, and the method should be designed to handle large datasets efficiently.
    /// </remarks>
    /// <returns>Returns a <see cref="Task{TResult}"/> where the result is a read-only list of <see cref="IEventData"/> representing the discrepant events.</returns>
    public static event GetDiscrepantEventHandler? GetDiscrepantEvent;
  }
}
