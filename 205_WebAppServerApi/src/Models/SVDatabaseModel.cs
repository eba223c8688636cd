/*
 * Holds three strings, provider, connection and command text, with no logic.
 */
namespace WebAppServerApi.Models
{
    public class SVDatabaseModel
    {
        public string ProvString { get; set; }
        public string ConnString { get; set; }
        public string CmdString { get; set; }
    }
}
