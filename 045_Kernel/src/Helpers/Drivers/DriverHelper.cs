/*
 * Keeps a shared PLC type table made of the built-in Constants.PlcTypesDic entries plus optional
 * extra entries. The table is built on first read and rebuilt whenever UpdatePlcTypes runs.
 */
using ConfigSuite.Internationalization;
using System.Collections.Generic;

namespace Kernel.Helpers.Drivers
{
    public class DriverHelper
    {
        public static Dictionary<string, int> PlcTypes
        {
            get
            {
                if (plcTypes == null)
                    plcTypes = new Dictionary<string, int>(Constants.PlcTypesDic);

                return plcTypes;
            }
        }

        public static void UpdatePlcTypes(Dictionary<string, int> newValues)
        {
            plcTypes = new Dictionary<string, int>(Constants.PlcTypesDic);

            if (newValues != null)
                foreach (var item in newValues)
                    plcTypes.Add(item.Key, item.Value);
        }

        static Dictionary<string, int> plcTypes;
    }
}
