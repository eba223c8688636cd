/*
 * Base tag record with a name, a type and a string map of communication settings.
 */
using System.Collections.Generic;

namespace Kernel.Helpers.Drivers
{
    public class TagIntegrationItem
    {
        public string TagName { get; set; }
        public string TagType { get; set; }
        public Dictionary<string, string> Comm { get; set; }
    }
}
