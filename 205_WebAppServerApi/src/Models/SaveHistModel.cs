/*
 * Holds a TagName, a SaveAlarmHist flag and a DaysToKeep count, which default to null, false and
 * zero.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class SaveHistModel
    {
        public string? TagName { get; set; }
        public bool SaveAlarmHist { get; set; }
        public int DaysToKeep { get; set; }
        
    }
}
