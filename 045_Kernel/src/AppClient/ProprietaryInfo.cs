/*
 * Holds named long values for alarms, events and histories; the constructor sets nothing, so each
 * dictionary starts null.
 */
using System.Collections.Generic;

namespace Kernel.AppClient
{
    public class ProprietaryInfo
    {
        public Dictionary<string, long> Alarms { get; set; }
        public Dictionary<string, long> Events { get; set; }
        public Dictionary<string, long> Histories { get; set; }

        public ProprietaryInfo()
        {

        }
	}
}
