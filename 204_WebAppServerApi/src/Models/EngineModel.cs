/*
 * Holds a single settable string, which is null until assigned.
 */
namespace WebAppServerApi.Models
{
    public class EngineModel
    {
        public string engine { get; set; }
    }
}
