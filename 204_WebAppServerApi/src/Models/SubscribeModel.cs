/*
 * Holds five settable string properties with no defaults, so each is null until assigned.
 */
namespace WebAppServerApi.Models
{
    public class SubscribeModel
    {
        public string tags { get; set; }
        public string properties { get; set; }
        public string pageGuid { get; set; }
        public string DocumentName { get; set; }
        public string screenPath { get; set; }
    }
}
