/*
 * Carries the names for setting up a table query: the document, query and table, plus the key,
 * value, timestamp and quality column names. All seven are required strings, so model validation
 * rejects any that is null, empty or whitespace-only.
 */
using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    public class CreateTableQueryModel
    {
        
        [Required(ErrorMessage = "Doc name is required")]
        public string DocName { get; set; }
        
        [Required(ErrorMessage = "Query name is required")]
        public string QueryName { get; set; }
        
        [Required(ErrorMessage = "Table name is required")]
        public string TableName { get; set; }
        
        
        /// <summary>
        /// The blank line below does not detach this attribute, so Required still applies to Key.
        /// </summary>
        [Required(ErrorMessage = "Key name is required")]

        public string Key { get; set; }

        [Required(ErrorMessage = "Value name is required")]
        public string Value { get; set; }
        
        [Required(ErrorMessage = "Ts value name is required")]
        public string Ts { get; set; }
        
        [Required(ErrorMessage = "Quality value name is required")]
        public string Quality { get; set; }
    }
}
