/*
 * Carries an alarm document's DocName, an integer SaveType and a ConnItem string, none of them
 * validated.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class AlarmDocModel
    {
        public string? DocName { get; set; }
        public int SaveType { get; set; }
        public string? ConnItem { get; set; }
    }
}
