using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents page parameters. 
    /// </summary> 
    public class PageGuidModel
    {
        /// <summary> 
        /// Represents Page unique identifier. 
        /// </summary> 
        public string? pageGuid { get; set; }
    }
}
