using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents graphic page parameters. 
    /// </summary> 
    public class GraphicPageGuidModel
    {
        /// <summary> 
        /// Represents graphic name.
        /// </summary>
        public string graphicName { get; set; }
        /// <summary> 
        /// Represents Page unique identifier. 
        /// </summary> 
        public string pageGuid { get; set; }
    }
}
