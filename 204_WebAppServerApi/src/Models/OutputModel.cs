/*
 * Holds a single settable string, which is null until assigned.
 */
namespace WebAppServerApi.Models
{
    public class OutputModel
    {
        public string message { get; set; }
    }
}
