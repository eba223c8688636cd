/*
 * Carries a file path, content text and alarm name, none of which is validated.
 */
namespace WebAppServerApi.Controllers
{
    public class AlarmExportToCsvModel
    {
        public string FilePath { get; set; }
        public string Content { get; set; }
        public string AlarmName { get; set; }
    }
}
