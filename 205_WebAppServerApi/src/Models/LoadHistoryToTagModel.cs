/*
 * Names source and target tags, with the start date as an unparsed string, an int day count and a
 * long value count.
 */
namespace WebAppServerApi.Models
{
    public class LoadHistoryToTagModel
    {
        public string startDate { get; set; }
        public int daysCount { get; set; }
        public string sourceTagName { get; set; }
        public string targetTagName { get; set; }
        public long numberOfValues { get; set; }
    }
}
