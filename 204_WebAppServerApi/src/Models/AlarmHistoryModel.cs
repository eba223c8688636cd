/*
 * Holds settable string, list and flag properties with no behavior of its own; singular fields
 * such as tagName and description sit beside plural list counterparts, and only GroupHistItems
 * gets an explicit default.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class AlarmHistoryModel
    {
        public string tagName { get; set; }
        public List<string> tagNames { get; set; }
        public string fields { get; set; }
        public string description { get; set; }
        public List<string> descriptions { get; set; }
        /// <summary>
        /// Nested list, so each inner list carries its own set of strings.
        /// </summary>
        public List<List<string>> fieldsList { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        /// <summary>
        /// These three flags are independent; nothing here keeps them mutually exclusive.
        /// </summary>
        public bool isAbsolut { get; set; }
        public bool isForward { get; set; }
        public bool isBackward { get; set; }
        public string relative { get; set; }
        public string dateFormat { get; set; }
        public bool GroupHistItems { get; set; } = false;
        public string Message { get; set; }
    }
}
