/*
 * Holds one WhatsApp phone number with the Twilio account SID and auth token used to send
 * notifications through it, persisted by DataContract serialization of its private fields. As in
 * EmailSetting, IsSender lives only in memory, is the only property that raises PropertyChanged,
 * and is left out of Clone.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ConfigSuite.Notifications
{
    /// <summary>
    /// An object that contains the WhatsApp settings
    /// </summary>
    [DataContract(Name = "WhatsappSetting", Namespace = "ConfigSuite.Notifications")]
    public class WhatsAppSetting : INotifyPropertyChanged
    {

        /// <summary>
        /// These empty-string initializers apply only to objects made with new. A loaded object
        /// whose stored data lacks one of these entries holds null, since no OnDeserialized step
        /// fills it in.
        /// </summary>
        [DataMember(Name = "Alias")]
        private string _alias = "";
        [DataMember(Name = "Phone")]
        private string _phone = "";
        [DataMember(Name = "TwilioAccountSID")]
        private string _accountSid = "";
        [DataMember(Name = "TwilioAuthToken")]
        private string _authToken = "";

        private bool _isSender;

        public string Alias
        {
            get => _alias;
            set
            {
                _alias = value;
            }
        }

        public string Phone
        {
            get => _phone;
            set
            {
                _phone = value;
            }
        }

        public string TwilioAccountSID
        {
            get => _accountSid;
            set
            {
                _accountSid = value;
            }
        }

        public string TwilioAuthToken
        {
            get => _authToken;
            set
            {
                _authToken = value;
            }
        }

        public bool IsSender
        {
            get => _isSender;
            set
            {
                _isSender = value;

                NotifyPropertyChanged(nameof(IsSender));
            }
        }

        /// <summary>
        /// Copies the four stored strings. IsSender is not copied, so the copy starts as false.
        /// </summary>
        public object Clone()
        {

            return new WhatsAppSetting
            {
                Alias = Alias,
                Phone = Phone,
                TwilioAccountSID = TwilioAccountSID,
                TwilioAuthToken = TwilioAuthToken
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the handler once and raises nothing when no handler
            // is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
