/*
 * Plain data holders for email, WhatsApp and generic property notifications, each keyed by an
 * Alias string; none holds logic or sets defaults.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class EmailModel
    {
        public string Alias { get; set; }
        public string senderEmail { get; set; }
        public string senderUsername { get; set; }
        public string senderPassword { get; set; }
        public string senderName { get; set; }
        /// <summary>
        /// Recipients and attachments are each one string rather than a list, and the int port
        /// below stays zero unless set.
        /// </summary>
        public string recipientEmails { get; set; }
        public string emailSubject { get; set; }
        public string emailBody { get; set; }
        public string smtpClientHost { get; set; }
        public int smtpClientPort { get; set; }
        public string smtpDomain { get; set; }
        public string attachments { get; set; }
        public string statusTag { get; set; }
        public EmailModel()
        { }
    }

    public class WhatsAppModel
    {
        public string Alias { get; set; }
        public string RecipientPhoneNumber { get; set; }
        public string Body { get; set; }
        public WhatsAppModel()
        { }
    }

    public class NotificationPropertyModel
    {
        public string Alias { get; set; }
        /// <summary>
        /// The empty constructor leaves this dictionary null until a caller assigns one.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
        public NotificationPropertyModel()
        { }
    }
}
