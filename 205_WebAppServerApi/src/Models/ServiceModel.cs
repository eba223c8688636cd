/*
 * Carries one service name string, with no behavior or validation.
 */
namespace WebAppServerApi.Models
{
    public class ServiceModel
    {
        public string serviceName { get; set; }
    }

}
