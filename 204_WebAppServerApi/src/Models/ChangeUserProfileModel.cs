using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents user data. 
    /// </summary> 
    public class ChangeUserProfileModel
    {
        /// <summary> 
        /// Represents user name. 
        /// </summary> 
        public string UserName { get; set; }
        /// <summary> 
        /// Represents profile name. 
        /// </summary> 
        public string ProfileName { get; set; }
        /// <summary> 
        /// Represents Page unique identifier. 
        /// </summary> 
        public string PageGuid { get; set; }
    }
}
