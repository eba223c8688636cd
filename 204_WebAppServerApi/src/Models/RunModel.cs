/*
 * Holds two settable strings and an integer that defaults to zero.
 */
namespace WebAppServerApi.Models
{
    public class RunModel
    {
        public string path { get; set; }
        public string parameters { get; set; }
        public int timeOut { get; set; }
    }
}
