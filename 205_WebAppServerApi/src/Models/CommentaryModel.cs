/*
 * Holds a TagName, a Type and its Commentary text as strings, any of which may be null.
 */
using System;
#nullable enable

namespace WebAppServerApi.Models
{
    public class CommentaryModel
    {
        public string? TagName { get; set; }
        public string? Type { get; set; }
        public string? Commentary { get; set; }
    }
}
