using Newtonsoft.Json;


namespace WebAppServerApi.Models
{
    /// <summary>
    /// Sleep the calling thread in milliseconds
    /// </summary>
    public class SleepModel
    {
        /// <summary>
        /// Only a plain integer count of milliseconds is carried here; its range is not checked.
        /// </summary>
        public int millisecondsTimeout { get; set; }
    }
}
