using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents user data. 
    /// </summary> 
    public class UserModel
    {
        /// <summary> 
        /// Represents user full name. 
        /// </summary> 
        public string sName { get; set; }
        /// <summary> 
        /// Represents user login. 
        /// </summary> 
        public string sLogin { get; set; }
        /// <summary> 
        /// Represents user password. 
        /// </summary> 
        public string sPassword { get; set; }
        /// <summary> 
        /// Represents user profile. 
        /// </summary> 
        public string sProfile { get; set; }
    }
}
