using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents electronic signature parameters. 
    /// </summary> 
    public class ShowEsignWindowModel
    {
        /// <summary> 
        /// Represents user. 
        /// </summary> 
        public string User { get; set; }
        /// <summary> 
        /// Represents password. 
        /// </summary> 
        public string Password { get; set; }
        /// <summary> 
        /// Represents comment. 
        /// </summary> 
        public string Comment { get; set; }
        /// <summary> 
        /// Represents params. 
        /// </summary> 
        public string Params { get; set; }
        /// <summary> 
        /// Represents CanESign. 
        /// </summary> 
        public bool CanESign { get; set; }
        /// <summary> 
        /// Represents Page unique identifier. 
        /// </summary> 
        public string PageGuid { get; set; }
    }
}
