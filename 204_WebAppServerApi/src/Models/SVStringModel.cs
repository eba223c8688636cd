/*
 * Holds two strings, an ignore-case flag, two integer indexes and a length as settable properties.
 */
namespace WebAppServerApi.Models;

public class SVStringModel
{
    public string StrA { get; set; }
    public string StrB { get; set; }
    public bool IgnoreCase { get; set; }
    public int IndexA { get; set; }
    public int IndexB { get; set; }
    public int Length { get; set; }
}
