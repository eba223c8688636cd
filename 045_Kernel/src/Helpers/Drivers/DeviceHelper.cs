/*
 * Picks an unused channel name by appending a counter to a localized device prefix and checking
 * for a matching folder under the directory for the given server type. Unlisted server types use
 * the driver folder named by driverType.
 */
using System.IO;
using ConfigSuite.Internationalization;

namespace Kernel.Helpers.Drivers
{
    public abstract class DeviceHelper
    {
        public static string GetNextChannelName(ServerType serverType, string driverType)
        {
            string basePath = "";

            string result = "";

            int i;
            // Tries counters 1 through 9999 and stops at the first free folder. If every folder
            // exists, the empty result is returned. For example, with folders for counters 1 and 2
            // present, the name ends in 3.
            for (i = 1; i < 10000; i++)
            {
                switch (serverType)
                {
                    case ServerType.OpcDA:
                        basePath = Paths.OPCDAClientPath; 
                        break;
                    case ServerType.OpcUA:
                        basePath = Paths.OPCUAClientPath;
                        break;
                    case ServerType.Database:
                        basePath = Paths.DatabasePath;
                        break;
                    case ServerType.Driver:
                    default:
                        basePath = Path.Combine(Paths.DriverPath, driverType);
                        break;
                }

                string name = StringTable.StudioTreeView_Device + i.ToString();
                if (!Directory.Exists(Path.Combine(basePath, name)))
                {
                    result = name;
                    break;
                }
            }
            return result;
        }
    }
}
