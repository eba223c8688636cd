
/*
 * Holds event settings as public read-write properties with no logic or validation. Unset strings
 * stay null, the integers zero and both flags false.
 */
namespace WebAppServerApi.Models
{
    public class EventModel
    {
        public string DocName { get; set; }

        public string Alias { get; set; }

        public int Type { get; set; }

        public int ActionType { get; set; }

        public string ActionValue { get; set; }

        public string Parameter { get; set; }

        public bool SaveEventsToDisk { get; set; }

        public bool NeverDeleteEventsHistory { get; set; }

        public int DaysToKeepEvents { get; set; }

        public string DatabaseConnection { get; set; }
    }
}
