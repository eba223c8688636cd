/*
 * Pairs a project string with its last-modified value, both kept as plain text.
 */
namespace WebAppServerApi.Models
{
    public class ProjectModel
    {
        public string project { get; set; }
        public string lastModified { get; set; }
    }
}
