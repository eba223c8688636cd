/*
 * Request body pairing a tick count with a UTC flag.
 */
namespace WebAppServerApi.Models
{
    public class ConvertTicksToDateTimeModel
    {
        public bool IsUTC { get; set; }

        public long Ticks { get; set; }
    }
}
