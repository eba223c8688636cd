/*
 * Holds a name, a date kept as a string, a string list and an integer.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class TagAlarmModel
    {
        public string TagName { get; set; }
        public string StartDate { get; set; }
        /// <summary>
        /// Has no initializer, so the list is null until assigned.
        /// </summary>
        public List < string> Types { get; set; }
        public int State { get; set; }
    }
}
