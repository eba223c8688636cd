/*
 * Carries one GIF file path, which is null until assigned.
 */
namespace WebAppServerApi.Models
{
    public class GifPlayTimeModel
    {
        public string GifFilePath { get; set; }
    }
}
