/*
 * Pairs a tag name with start and end dates held as doubles.
 */
namespace WebAppServerApi.Models
{
    public class HistoryTagModel
    {
        public string tagName { get; set; }
        public double startDate { get; set; }
        public double endDate { get; set; }
    }
}
