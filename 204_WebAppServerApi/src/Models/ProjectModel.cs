/*
 * Pairs a project string with a lastModified value that is kept as a string, not a date type.
 */
namespace WebAppServerApi.Models
{
    public class ProjectModel
    {
        public string project { get; set; }

        public string lastModified { get; set; }
    }
}
