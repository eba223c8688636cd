/*
 * Holds one tag name, a list of tag names, start and end values as doubles, and a long interval.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class TagHistoryModel
    {
        public string tagName { get; set; }
        public List<string> tagsName { get; set; }
        public double startDate { get; set; }
        public double endDate { get; set; }
        public long interval { get; set; }
    }
}
