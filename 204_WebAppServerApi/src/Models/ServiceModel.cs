/*
 * Holds a single settable string, which is null until assigned.
 */
namespace WebAppServerApi.Models
{
    public class ServiceModel
    {
        public string serviceName { get; set; }
    }
}
