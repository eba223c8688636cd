/*
 * Video source URL, output port as text, and an audio flag defaulting to off.
 */
namespace WebAppServerApi.Models;

public class VideoPlayerModel
{
    public string sourceUrl { get; set; } = null!;
    public string outputPort { get; set; } = null!;
    public bool audio { get; set; } = false;
}
