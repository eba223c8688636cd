/*
 * Carries a source URL, an output port as text and an audio flag, each kept in a private field
 * without checks.
 */
namespace WebAppServerApi.Models;

public class VideoPlayerModel
{
    private string _souceUrl;
    private string _outputPort;
    private bool _audio;

    public string sourceUrl { get => _souceUrl; set => _souceUrl = value; }

    public string outputPort { get => _outputPort; set => _outputPort = value; }
    public bool audio { get => _audio; set => _audio = value; }
}
