/*
 * Mutable data holder that groups three strings, a map from string keys to integer lists, a string
 * list, a flag and a day count.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class AlarmsRTManipulationModel
    {
        public string AlarmName { get; set; }
        public string ConnectionItem { get; set; }
        public string TagName { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public Dictionary<string, List <int>> TagsToUpdate { get; set; }
        public List<string> TagsToRemove { get; set; }
        public bool NeverDelete { get; set; }
        public int DaysToKeep { get; set; }
    }
}
