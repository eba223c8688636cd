using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents login parameters. 
    /// </summary> 
    public class LoginModel
    {
        /// <summary> 
        /// Represents user login. 
        /// </summary> 
        public string sUser { get; set; }
        /// <summary> 
        /// Represents user password. 
        /// </summary> 
        public string sPassword { get; set; }
        /// <summary> 
        /// Represents user kind. 
        /// </summary> 
        public bool bIsDomainUser { get; set; }
        /// <summary> 
        /// Represents old user password. 
        /// </summary> 
        public string OldPassword { get; set; }
        /// <summary> 
        /// Represents domain user login. 
        /// </summary> 
        public string DomainUser { get; set; }
        /// <summary> 
        /// Represents domain user password. 
        /// </summary> 
        public string DomainPassword { get; set; }
        /// <summary>
        /// Represents Page unique identifier, as in the other request models. Unlike the nullable
        /// pageGuid in PageGuidModel, this is declared as a non-nullable string, so how a missing
        /// value is handled depends on the project's nullable context.
        /// </summary>
        public string PageGuid { get; set; }
    }
}
