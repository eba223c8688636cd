/*
 * Holds one email account's SMTP connection details for notifications, stored through DataContract
 * serialization of its private fields rather than its properties. IsSender is kept only in memory
 * and is the one property that raises PropertyChanged, so bindings see sender changes but not
 * edits to the other values. Clone copies the stored values into a new instance.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ConfigSuite.Notifications
{
    /// <summary>
    /// An object that contains the email settings
    /// </summary>
    [DataContract(Name = "EmailSetting", Namespace = "ConfigSuite.Notifications")]
    public class EmailSetting : INotifyPropertyChanged
    {

        public const int DefaultSmtpClientPort = 587;

        /// <summary>
        /// The DataMember names below are the keys in stored data, so a field can be renamed
        /// without affecting existing files, but changing a Name stops older files from loading
        /// into that field.
        /// </summary>
        [DataMember(Name = "Alias")]
        private string _alias;
        [DataMember(Name = "Email")]
        private string _email;
        [DataMember(Name = "UserName")]
        private string _userName;
        [DataMember(Name = "Password")]
        private string _password;
        [DataMember(Name = "DisplayName")]
        private string _displayName;
        [DataMember(Name = "SmtpClientHost")]
        private string _smtpClientHost;
        /// <summary>
        /// DataContractSerializer does not run field initializers when it loads an object, so this
        /// default of 587 applies only to instances built with new, not to a loaded file that lacks
        /// the port.
        /// </summary>
        [DataMember(Name = "SmtpClientPort")]
        private int _smtpClientPort = DefaultSmtpClientPort;

        /// <summary>
        /// Not a DataMember, so it is never written out and reads as false after loading.
        /// </summary>
        private bool _isSender;

        public string Alias
        {
            get => _alias;
            set
            {
                _alias = value;
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
            }
        }


        public string SmtpClientHost
        {
            get => _smtpClientHost;
            set
            {
                _smtpClientHost = value;
            }
        }

        public int SmtpClientPort
        {
            get => _smtpClientPort;
            set
            {
                _smtpClientPort = value;
            }
        }



        /// <summary>
        /// Runs after the serializer fills the fields. A stored file with no UserName entry leaves
        /// it null, and this turns it into an empty string; other missing strings stay null.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext c)
        {
            // Correction for missing properties in stored file
            UserName ??= "";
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






        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// IsSender is not copied, so the copy starts with IsSender false.
        /// </summary>
        public object Clone()
        {

            return new EmailSetting
            {
                Alias = Alias,
                Email = Email,
                UserName = UserName,
                Password = Password,
                DisplayName = DisplayName,
                SmtpClientHost = SmtpClientHost,
                SmtpClientPort = SmtpClientPort
            };
        }

    }
}
