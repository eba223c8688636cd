/*
 * Carries a tag name, an alarm-history flag and a count of days to keep.
 */
using Newtonsoft.Json;


namespace WebAppServerApi.Models
{
    public class SaveHistModel
    {   
        public string TagName { get; set; }
        public bool SaveAlarmHist { get; set; }
        public int DaysToKeep { get; set; }
    }
}
