/*
 * Holds thirteen email-related values, twelve strings and one int, each behind a property that
 * stores and returns its value unchanged. Nothing is validated, trimmed or parsed, so a null or
 * empty string stays exactly as given.
 */
namespace WebAppServerApi.Models
{
    public class EmailModel
    {
        private string _alias;
        private string _senderEmail;
        private string _senderUsername;
        private string _senderPassword;
        private string _senderName;
        /// <summary>
        /// recipientEmails and attachments are each a single string, not a collection, and this
        /// class never splits them, so how several entries are written in one value is left to the
        /// code that reads it.
        /// </summary>
        private string _recipientEmails;
        private string _emailSubject;
        private string _emailBody;
        private string _smtpClientHost;
        /// <summary>
        /// smtpClientPort defaults to 0 when never set, and any int is accepted, including negative
        /// values or numbers above 65535.
        /// </summary>
        private int _smtpClientPort;
        private string _smtpDomain;
        private string _attachments;
        private string _statusTag;

        public string Alias
        {
            get { return _alias;}
            set { _alias = value; }
        }

        public string senderEmail
        {
            get { return _senderEmail; }
            set { _senderEmail = value; }
        }

        public string senderUsername
        {
            get { return _senderUsername; }
            set { _senderUsername = value; }
        }

        public string senderPassword
        {
            get { return _senderPassword; }
            set { _senderPassword = value; }
        }

        public string senderName
        {
            get { return _senderName; }
            set { _senderName = value; }
        }

        public string recipientEmails
        {
            get { return _recipientEmails; }
            set { _recipientEmails = value; }
        }

        public string emailSubject
        {
            get { return _emailSubject; }
            set { _emailSubject = value; }
        }

        public string emailBody
        {
            get { return _emailBody; }
            set { _emailBody =value; }
        }

        public string smtpClientHost
        {
            get { return _smtpClientHost; }
            set { _smtpClientHost = value; }
        }

        public int smtpClientPort
        {
            get { return _smtpClientPort; }
            set { _smtpClientPort = value; }
        }

        public string smtpDomain
        {
            get { return _smtpDomain; }
            set { _smtpDomain = value; }
        }

        public string attachments
        {
            get { return _attachments; }
            set { _attachments = value; }
        }

        /// <summary>
        /// statusTag is only stored and returned here; nothing in this class reads or changes it.
        /// </summary>
        public string statusTag
        {
            get { return _statusTag; }
            set { _statusTag = value; }
        }
    }
}
