/*
 * Holds an alias, a recipient phone number and a message body as strings. Each is null until set,
 * and the number is stored without any format check.
 */
namespace WebAppServerApi.Models
{
    public class WhatsAppModel
    {
        private string _alias;
        private string _recipientPhoneNumber;
        private string _body;

        public string Alias {
            get { return _alias;} 
            set { _alias = value; }
        }

        public string RecipientPhoneNumber
        {
            get { return _recipientPhoneNumber; }  
            set { _recipientPhoneNumber = value; }
        }
        public string Body
        {
            get { return _body;} 
            set { _body = value; }
        }
    }
}
