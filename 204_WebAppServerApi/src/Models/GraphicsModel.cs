/*
 * Holds graphic name, page GUID, time, user and screen path, each as an unparsed string.
 */
namespace WebAppServerApi.Models
{
    public class GraphicsModel
    {
        public string graphicName { get; set; }
        public string pageGuid { get; set; }
        public string newTime { get; set; }
        public string newUser { get; set; }
        public string screenPath { get; set; }
    }
}
