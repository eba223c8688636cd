using System;
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{
    /// <summary> 
    /// Represents audit log parameters. 
    /// </summary> 
    public class AuditLogModel
    {
        /// <summary> 
        /// Represents Message. 
        /// </summary> 
        public string Message { get; set; }
        /// <summary> 
        /// Represents Action. 
        /// </summary> 
        public string Action { get; set; }
        /// <summary> 
        /// Represents Comment. 
        /// </summary> 
        public string Comment { get; set; }
        /// <summary> 
        /// Represents Page unique identifier. 
        /// </summary> 
        public string PageGuid { get; set; }
    }
}
