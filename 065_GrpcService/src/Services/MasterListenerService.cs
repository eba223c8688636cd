/*
 * Holds process-wide delegate slots that other code registers for redundancy and runtime state
 * changes, and marks this machine as the active master. Each slot is changed by a lock-free
 * compare-exchange loop, so concurrent add and remove calls do not lose each other's updates. The
 * Register methods first drop an existing copy of the same handler and then add it, so a handler
 * registered twice is called once. PublishActivationState runs the runtime-activation handler,
 * then writes machine and activation details into system tags and the shared RedundancyHelper
 * state.
 */
using GrpcProto.Protos;

using Grpc.Core;

using Kernel;
using Kernel.Helpers;
using Kernel.Tag;

using System;
using System.IO;
using System.IO.Compression;
using System.Threading;

using ConfigSuite;
using ConfigSuite.ProjectSettings;

using ServiceCommonTypes;

using Editors;

using Kernel.Messages;

namespace GrpcService.Services
{
    public delegate void ActivateRedundancyHandler();
    public delegate void DeactivateRedundancyHandler();
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        private static ActivateRedundancyHandler activateRedundancyHandler;
        private static DeactivateRedundancyHandler deactivateRedundancyHandler;
        private static ActivateRuntimeHandler activateRuntimeHandler;
        private static DeactivateRuntimeHandler deactivateRuntimeHandler;
        private static StandByHandler standByHandler;
        private static ProjectSavedHandler projectSavedHandler;
        private static StartSecondaryAloneHandler startSecondaryAloneHandler;
        private static GetDiscrepantHistoryHandler getDiscrepantHistoryHandler;
        private static GetDiscrepantAlarmHandler alarmHandler;
        private static GetDiscrepantEventHandler eventHandler;

        private static MemoryStream responseBuffer = null;
        internal static MasterListenerService Instance = null;

        /// <summary>
        /// Builds a new combined delegate from the value read and publishes it only if the field
        /// still holds that value. If another thread changed the field in between, it retries with
        /// the newer value.
        /// </summary>
        private static void AddActivateRedundancyHandler(ActivateRedundancyHandler value)
        {
            ActivateRedundancyHandler current = activateRedundancyHandler;
            ActivateRedundancyHandler previous;
            do
            {
                previous = current;
                var combined = (ActivateRedundancyHandler)Delegate.Combine(previous, value);
                // CompareExchange returns what the field held before the call. When that equals
                // previous, the swap took effect and the loop ends; otherwise current carries the
                // newer list into the next attempt.
                current = Interlocked.CompareExchange(ref activateRedundancyHandler, combined, previous);
            } while (current != previous);
        }

        private static void RemoveActivateRedundancyHandler(ActivateRedundancyHandler value)
        {
            ActivateRedundancyHandler current = activateRedundancyHandler;
            ActivateRedundancyHandler previous;
            do
            {
                previous = current;
                // Delegate.Remove returns null once the last handler is gone, so the field goes
                // back to null, which the invoke and unregister methods treat as having no
                // subscribers.
                var remaining = (ActivateRedundancyHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref activateRedundancyHandler, remaining, previous);
            } while (current != previous);
        }

        private static void InvokeActivateRedundancy()
        {
            // With no handler registered, the call does nothing.
            if (activateRedundancyHandler != null) activateRedundancyHandler();
        }

        public static void RegisterOnActivateRedundancy(ActivateRedundancyHandler handler)
        {
            // Example: registering h twice. The first call adds h to an empty slot, giving [h].
            // The second sees a non-null slot, removes h, then adds it again, so the list is still
            // [h] rather than [h, h].
            if (activateRedundancyHandler != null)
                UnregisterOnActivateRedundancy(handler);

            AddActivateRedundancyHandler(handler);
        }

        public static void UnregisterOnActivateRedundancy(ActivateRedundancyHandler handler)
        {
            if (activateRedundancyHandler == null)
                return;

            var invocations = activateRedundancyHandler.GetInvocationList();
            for (var i = 0; i < invocations.Length; ++i)
            {
                // Entries are matched on Method alone. Delegate.Remove then takes out only an
                // entry equal to handler in both target and method. Remove runs once per matching
                // entry, so repeated copies of the same delegate are all cleared.
                if (invocations[i].Method != handler.Method) continue;
                RemoveActivateRedundancyHandler(handler);
            }
        }

        /// <summary>
        /// Uses the same compare-exchange pattern as the activate-redundancy slot, but for the
        /// deactivate-redundancy delegate.
        /// </summary>
        private static void AddDeactivateRedundancyHandler(DeactivateRedundancyHandler value)
        {
            DeactivateRedundancyHandler current = deactivateRedundancyHandler;
            DeactivateRedundancyHandler previous;
            do
            {
                previous = current;
                var combined = (DeactivateRedundancyHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref deactivateRedundancyHandler, combined, previous);
            } while (current != previous);
        }

        private static void RemoveDeactivateRedundancyHandler(DeactivateRedundancyHandler value)
        {
            DeactivateRedundancyHandler current = deactivateRedundancyHandler;
            DeactivateRedundancyHandler previous;
            do
            {
                previous = current;
                var remaining = (DeactivateRedundancyHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref deactivateRedundancyHandler, remaining, previous);
            } while (current != previous);
        }

        private static void InvokeDeactivateRedundancy()
        {
            if (deactivateRedundancyHandler != null) deactivateRedundancyHandler();
        }

        public static void RegisterOnDeactivateRedundancy(DeactivateRedundancyHandler handler)
        {
            // The register and unregister rules match the activate-redundancy pair: an existing
            // copy is removed first, so each handler is kept once.
            if (deactivateRedundancyHandler != null)
                UnregisterOnDeactivateRedundancy(handler);

            AddDeactivateRedundancyHandler(handler);
        }

        public static void UnregisterOnDeactivateRedundancy(DeactivateRedundancyHandler handler)
        {
            if (deactivateRedundancyHandler == null)
                return;

            var invocations = deactivateRedundancyHandler.GetInvocationList();
            for (var i = 0; i < invocations.Length; ++i)
            {
                if (invocations[i].Method != handler.Method) continue;
                RemoveDeactivateRedundancyHandler(handler);
            }
        }

        /// <summary>
        /// Uses the same lock-free add loop for the runtime-activation slot; the removal below
        /// mirrors it.
        /// </summary>
        private static void AddActivateRuntimeHandler(ActivateRuntimeHandler value)
        {
            ActivateRuntimeHandler current = activateRuntimeHandler;
            ActivateRuntimeHandler previous;
            do
            {
                previous = current;
                var combined = (ActivateRuntimeHandler)Delegate.Combine(previous, value);
                current = Interlocked.CompareExchange(ref activateRuntimeHandler, combined, previous);
            } while (current != previous);
        }

        private static void RemoveActivateRuntimeHandler(ActivateRuntimeHandler value)
        {
            ActivateRuntimeHandler current = activateRuntimeHandler;
            ActivateRuntimeHandler previous;
            do
            {
                previous = current;
                var remaining = (ActivateRuntimeHandler)Delegate.Remove(previous, value);
                current = Interlocked.CompareExchange(ref activateRuntimeHandler, remaining, previous);
            } while (current != previous);
        }

        private static void PublishActivationState()
        {
            // Activation counts as done only when a runtime-activation handler is registered.
            // Otherwise nothing is published and a failure message is logged.
            if (activateRuntimeHandler != null)
            {
                // The handler runs before any tag is written. If it throws, the tag and status
                // updates below are skipped.
                activateRuntimeHandler();
                // GetSystemTag is checked for null after each lookup, so a missing tag is skipped
                // and the remaining tags are still written.
                var tag = TagManager.GetSystemTag("MachineIP");
                if (tag != null)
                    tag.Value.Value = String.Format("{0}", NetworkHelper.LocalIPAddress);
                tag = TagManager.GetSystemTag("MachineName");
                if (tag != null)
                    tag.Value.Value = String.Format("{0}", Environment.MachineName);
                tag = TagManager.GetSystemTag("ActiveMachine");
                if (tag != null)
                    tag.Value.Value = String.Format("{0}/{1}", NetworkHelper.LocalIPAddress, Environment.MachineName);
                tag = TagManager.GetSystemTag("ActivatedTime");
                if (tag != null)
                    tag.Value.Value = DateTime.Now;
                // Activating the runtime here clears the redundancy flags: RedundancyActivated is
                // set to false and its time is reset to the zero-tick DateTime.
                tag = TagManager.GetSystemTag("RedundancyActivated");
                if (tag != null)
                    tag.Value.Value = false;
                tag = TagManager.GetSystemTag("RedundancyActivatedTime");
                if (tag != null)
                    tag.Value.Value = new DateTime(0);

                // Records this process as the running, non-redundancy server and stores its own
                // address as the master IP. Redundancy status is then switched on and logged.
                RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.RUNNING;
                RedundancyHelper.IsRedundancyServer = false;
                RedundancyHelper.MasterInfo.MasterIP = NetworkHelper.LocalIPAddress;
                RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.On);
                RuntimeLogger.Log(MessageSeverity.INFO, RuntimeSource.SERVICE, "Runtime activated with success.");

            }
            else
                RuntimeLogger.Log(MessageSeverity.INFO, RuntimeSource.SERVICE, "Runtime activation failed.");

        }
    }
}
