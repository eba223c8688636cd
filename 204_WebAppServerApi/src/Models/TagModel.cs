/*
 * Holds tag-related fields as settable values: single name, property and value, their array forms,
 * and page, document and screen identifiers.
 */
namespace WebAppServerApi.Models;

public class TagModel
{
    public string? tagName { get; set; }
    public string? member { get; set; }
    public string? properties { get; set; }
    public string? property { get; set; }
    public string? value { get; set; }
    public byte PropertyIndex { get; set; }
    public string[]? tagsName { get; set; }
    public string[]? propertiesArray { get; set; }
    public string[]? keys { get; set; }
    public string? pageGuid { get; set; }
    public string? docName { get; set; }
    public string? screenPath { get; set; }
}
