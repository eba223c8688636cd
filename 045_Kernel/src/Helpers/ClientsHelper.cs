/*
 * Keeps one process-wide multicast handler for runtime commands and turns disconnect requests into
 * Disconnect commands sent through it. Listeners subscribe through RegisterExecuteCommandEvent,
 * which first drops any delegate for the same method, and FireCommand invokes whatever is
 * subscribed at that moment. The disconnect helpers look viewer ids up through LicenseInfo, fire
 * one command per id and write runtime log entries.
 */
using System.Collections.Generic;

namespace Kernel.Helpers
{
    public abstract class ClientsHelper
    {
        public delegate void ExecuteCommand(RuntimeCommandsEnum command, string param);
        private static Kernel.Helpers.ClientsHelper.ExecuteCommand s_ExecuteCommand;

        public static event Kernel.Helpers.ClientsHelper.ExecuteCommand ExecuteCommandEvent
        {
            add
            {
                Kernel.Helpers.ClientsHelper.ExecuteCommand current = default, previous = default, combined = default;
                current = Kernel.Helpers.ClientsHelper.s_ExecuteCommand;
                do
                {
                    previous = current;
                    combined = (Kernel.Helpers.ClientsHelper.ExecuteCommand) System.Delegate.Combine(previous, value);
                    // If another thread replaced the field between the read and this swap,
                    // CompareExchange returns that newer value, and the loop combines again from
                    // it, so no concurrent subscription is lost.
                    current = System.Threading.Interlocked.CompareExchange(ref Kernel.Helpers.ClientsHelper.s_ExecuteCommand,
                        combined, previous);
                } while ((object) current != (object) previous);
            }
            remove
            {
                Kernel.Helpers.ClientsHelper.ExecuteCommand current = default, previous = default, reduced = default;
                current = Kernel.Helpers.ClientsHelper.s_ExecuteCommand;
                do
                {
                    previous = current;
                    reduced = (Kernel.Helpers.ClientsHelper.ExecuteCommand) System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref Kernel.Helpers.ClientsHelper.s_ExecuteCommand,
                        reduced, previous);
                } while ((object) current != (object) previous);
            }
        }

        public static void RegisterExecuteCommandEvent(Kernel.Helpers.ClientsHelper.ExecuteCommand handler)
        {
            if (Kernel.Helpers.ClientsHelper.s_ExecuteCommand == null)
            {
                Kernel.Helpers.ClientsHelper.ExecuteCommandEvent += handler;
            }
            else
            {
                // Removes every delegate whose method equals this handler's method, even one bound
                // to a different target object, so registering from a second instance replaces the
                // first.
                Kernel.Helpers.ClientsHelper.UnregisterExecuteCommandEvent(handler);
                Kernel.Helpers.ClientsHelper.ExecuteCommandEvent += handler;
            }
        }

        public static void UnregisterExecuteCommandEvent(Kernel.Helpers.ClientsHelper.ExecuteCommand handler)
        {
            if (Kernel.Helpers.ClientsHelper.s_ExecuteCommand == null)
            {
                return;
            }

            // GetInvocationList returns a copy, so removing delegates inside the loop does not
            // change the array being walked.
            System.Delegate[] invocationList = Kernel.Helpers.ClientsHelper.s_ExecuteCommand.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                System.Delegate registered = invocationList[i];
                if (registered.Method != handler.Method)
                {
                    continue;
                }

                Kernel.Helpers.ClientsHelper.ExecuteCommandEvent -= (Kernel.Helpers.ClientsHelper.ExecuteCommand) registered;
            }
        }

        public static void FireCommand(RuntimeCommandsEnum command, string param = null)
        {
            // Reading the field once into a local means a handler removed by another thread after
            // the null check cannot make the call below hit null.
            Kernel.Helpers.ClientsHelper.ExecuteCommand handler = Kernel.Helpers.ClientsHelper.s_ExecuteCommand;
            if (handler == null)
            {
                return;
            }

            // Handlers run synchronously in subscription order on the caller's thread; if one
            // throws, the rest are skipped and the exception reaches the caller.
            handler(command, param);
        }

        public static void DisconnectViewerByIp(string ip)
        {
            // Ids are read before the web disconnect, which runs even when the lookup returns null
            // or an empty list; its int result is unused.
            System.Collections.Generic.List<string> viewerIds = Kernel.Helpers.ClientsHelper.GetViewersIdByIp(ip);
            Kernel.Helpers.ClientsHelper.DisconnectWebByIp(ip);
            // A null list ends the method without logging, while an empty list logs a warning.
            if (viewerIds == null)
            {
                return;
            }
            if (viewerIds.Count == 0)
            {
                string message = string.Format(ConfigSuite.Internationalization.StringTable.DisconnectViewerByIp_NoClient, ip);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
            }
            else
            {
                foreach (var viewerId in viewerIds)
                {
                    Kernel.Helpers.ClientsHelper.FireCommand(RuntimeCommandsEnum.Disconnect, viewerId);
                    string debugMessage = string.Format(ConfigSuite.Internationalization.StringTable.DisconnectViewerByIp_Debug, viewerId);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.FunctionLibrary, debugMessage);
                }
            }
        }

        public static void DisconnectViewerById(string id)
        {
            // Fired whether or not a viewer with this id exists.
            Kernel.Helpers.ClientsHelper.FireCommand(RuntimeCommandsEnum.Disconnect, id);
            string message = string.Format(ConfigSuite.Internationalization.StringTable.DisconnectViewerById_Debug, id);
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.FunctionLibrary, message);
        }

        public static int DisconnectWebByIp(string ip) { return Kernel.ProjectInfo.LicenseInfo.DisconnectWebByIp(ip); }
        public static System.Collections.Generic.List<string> GetViewersIdByIp(string ip) { return Kernel.ProjectInfo.LicenseInfo.GetViewersIdByIp(ip); }
    }
}
