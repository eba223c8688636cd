/*
 * Pairs a group name with an array of tag names.
 */
using System.Text.Json.Serialization;

namespace WebAppServerApi.Models
{
    public class TagsGroupModel
    {
        public string GroupName { get; set; }
        public string[] TagsName { get; set; }
    }
}
