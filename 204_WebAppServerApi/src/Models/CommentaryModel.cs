/*
 * Holds a tag name, a type string and commentary text, with no logic.
 */
using Newtonsoft.Json;
using System;

namespace WebAppServerApi.Models
{
    public class CommentaryModel
    {
        public string TagName { get; set; }
        public string Type { get; set; }
        public string Commentary { get; set; }
    }
}
