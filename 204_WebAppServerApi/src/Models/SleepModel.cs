/*
 * Holds one settable integer, which is zero unless assigned.
 */
namespace WebAppServerApi.Models
{
    public class SleepModel
    {
        public int millisecondsTimeout { get; set; }
    }
}
