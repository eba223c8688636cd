namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request body holding only the path of the animated image whose play time is wanted.
    /// </summary>
    public class GifPlayTimeModel
    {
        private string gifFilePath;
        /// <summary>
        /// Gets or sets the gif file path.
        /// </summary>
        /// <value>The gif file path.</value>
        public string GifFilePath { get => gifFilePath; set { gifFilePath = value; } }
    }
}
