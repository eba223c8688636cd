using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Each entry pairs a connected client's id with its address, both as plain strings.
    /// </summary>
    public class ConnectedClientsModel
    {
        //
        // Summary:
        //     the connected client id
        // 
        public string Id { get; set; }
        //
        // Summary:
        //     The connected client ip address
        // 
        public string Ip { get; set; }
    }
}
