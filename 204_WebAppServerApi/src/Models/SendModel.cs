/*
 * Carries a message with its group and priority; model validation rejects a null, empty or
 * whitespace-only Group or Message.
 */
using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    public class SendModel
    {
        [Required(ErrorMessage = "Group is required")]
        public string Group { get; set; }

        [Required(ErrorMessage = "Priority is required")]
        public int Priority { get; set; }

        [Required(ErrorMessage = "Message is required")]
        public string Message { get; set; }
    }
}
