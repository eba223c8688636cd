/*
 * Plain data holders for alarm requests and replies: per-tag alarm details, tag and type status
 * pairs, runtime alarm changes, and export filters. They carry values only and do no validation or
 * conversion.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace WebAppServerApi.Models
{

    public class TagAlarmModel
    {
        public string TagName { get; set; }
        public string StartDate { get; set; }
        public List<string> Types { get; set; }
        public int State { get; set; }
    }

    public class AlarmStatusModel
    {
        public string TagName { get; set; }
        public string Type { get; set; }
    }

    public class AlarmsRTManipulationModel
    {
        public string AlarmName { get; set; }
        public string ConnectionItem { get; set; }
        public string TagName { get; set; }
        /// <summary>
        /// Each key maps to a list of integers, and dictionary keys are unique, so each key has one
        /// entry.
        /// </summary>
        public Dictionary<string, List<int>> TagsToUpdate { get; set; }
        public List<string> TagsToRemove { get; set; }
        public bool NeverDelete { get; set; }
        public int DaysToKeep { get; set; }
    }

    public class AlarmExportModel
    {
        public string FilePath { get; set; }
        public List<string> Tags { get; set; }
        public List<string> Groups { get; set; }
        public List<string> AlarmTypes { get; set; }
        public List<int> Priorities { get; set; }
        /// <summary>
        /// Start and End are kept as raw strings, and nothing here parses or checks them.
        /// </summary>
        public string Start { get; set; }
        public string End { get; set; }
    }
}
