/*
 * Carries a single tagName, a tagsName list that may be null, startDate and endDate as doubles,
 * and a long interval, all defaulting to null or zero.
 */
using System.Collections.Generic;
#nullable enable

namespace WebAppServerApi.Models
{
    public class TagHistoryModel
    {
        public string? tagName { get; set; }
        public List<string>? tagsName { get; set; }
        public double startDate { get; set; }
        public double endDate { get; set; }
        public long interval { get; set; }
        
    }
}
