/*
 * Disconnects a driver's external DLL by calling its Disconnect method through reflection, caching
 * that method, and reports progress through the driver status tag and the runtime log.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Collections.Concurrent;

namespace DriverEngine
{
    public partial class DriverEngine : Kernel.Engine.AbstractEngine
    {
        private void DisconnectExternDll(string driverName, DriverExternDll externDll)
        {
            try
            {
                // Sets status 2 first; it stays set if no method exists, the call fails or an
                // exception is swallowed.
                UpdateDriverStatusTag(driverName, 2, 0, null);
                MethodInfo disconnectMethod = externDll.DisconnectMethod;
                object result = null;
                // The parameterless Disconnect method is looked up once and cached on externDll
                // for later calls.
                if (disconnectMethod == null)
                {
                    disconnectMethod = externDll.RuntimeInstance.GetType().GetMethod("Disconnect");
                    externDll.DisconnectMethod = disconnectMethod;
                }

                if (disconnectMethod == null)
                {
                    return;
                }

                result = disconnectMethod.Invoke(externDll.RuntimeInstance, null);

                // Success needs the result's text to be exactly "0": an int 0 passes, while null
                // or 1 logs an error.
                if (result == null || result.ToString() != "0")
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Backend, string.Format(ConfigSuite.Internationalization.StringTable.DriverExternDll_Disconnect_Error, driverName, GetDriverErrorText(externDll, result)));
                }
                else
                {
                    // Status -1 is set only after a successful disconnect.
                    UpdateDriverStatusTag(driverName, -1, 0, null);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Information, Kernel.Messages.RuntimeSource.Backend, string.Format(ConfigSuite.Internationalization.StringTable.DriverExternDll_Disconnected, driverName));
                }
            }
            catch
            {
            }
        }
    }
}
