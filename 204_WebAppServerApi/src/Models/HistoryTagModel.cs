/*
 * Holds a tag name with start and end values stored as doubles; nothing checks that startDate
 * comes before endDate, and unset values default to 0.
 */
namespace WebAppServerApi.Models
{
    public class HistoryTagModel
    {
        private string _tagName;
        public string tagName
        {
            get { return _tagName; }
            set { _tagName = value; }
        }

        private double _startDate;
        public double startDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        private double _endDate;
        public double endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
    }
}
