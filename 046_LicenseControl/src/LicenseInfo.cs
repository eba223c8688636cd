using System;

namespace LicenseControl
{
    // This is the class that stores all the license data
    public class LicenseInfo
    {
        // Class constructor.
        public LicenseInfo()
        {
            // Text fields start empty rather than null so callers can read them without a null
            // check, but the setters still accept null.
            LicenseName = string.Empty;
            LicenseCompany = string.Empty;
            // Type defaults to "RT"; any string is accepted and nothing here checks it against a
            // fixed set.
            LicenseType = "RT";
            LicenseRequestNumber = string.Empty;
            // The three dates start as null, meaning not yet set, so readers must handle a missing
            // value before comparing dates.
            ExpirationDate = null;
            LicenseGeneratedDate = null;
            LastRuntimeStartedTime = null;
            // A new record allows 4000 tags and 2 clients until these are overwritten; no range is
            // enforced, so zero or negative counts are stored as given.
            NumberOfTags = 4000;
            NumberOfClients = 2;
            LicenseSerialNumber = string.Empty;
            LicenseVersion = string.Empty;
            // All three flags start false, so a fresh record describes a full, non-educational
            // license without a hardware key.
            IsEducational = false;
            IsTrial = false;
            IsDongle = false;
        }

        // Stores the license name
        private string license_name;
        public string LicenseName
        {
            get { return license_name; }
            set { license_name = value; }
        }

        // Stores the company the license belongs to
        private string license_company;
        public string LicenseCompany
        {
            get { return license_company; }
            set { license_company = value; }
        }

        // Stores the license type
        private string license_type;
        public string LicenseType
        {
            get { return license_type; }
            set { license_type = value; }
        }

        // Stores the license request id
        private string license_request_number;
        public string LicenseRequestNumber
        {
            get { return license_request_number; }
            set { license_request_number = value; }
        }

        // Stores the license expiration date
        private DateTime? expiration_date;
        /// <summary>
        /// No check ties the expiration date to the generated date, so an expiry earlier than
        /// generation is kept as is.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return expiration_date; }
            set { expiration_date = value; }
        }

        // Stores the license generated date
        private DateTime? license_generated_date;
        public DateTime? LicenseGeneratedDate
        {
            get { return license_generated_date; }
            set { license_generated_date = value; }
        }

        // Stores the last time the license was started up
        private DateTime? last_runtime_started_time;
        public DateTime? LastRuntimeStartedTime
        {
            get { return last_runtime_started_time; }
            set { last_runtime_started_time = value; }
        }

        // Stores the number of tags allowed by the license
        private int number_of_tags;
        public int NumberOfTags
        {
            get { return number_of_tags; }
            set { number_of_tags = value; }
        }

        // Stores the number of clients allowed by the license
        private int number_of_clients;
        public int NumberOfClients
        {
            get { return number_of_clients; }
            set { number_of_clients = value; }
        }

        // Stores the license serial number
        private string license_serial_number;
        public string LicenseSerialNumber
        {
            get { return license_serial_number; }
            set { license_serial_number = value; }
        }

        // Stores the license version
        private string license_version;
        public string LicenseVersion
        {
            get { return license_version; }
            set { license_version = value; }
        }

        /// <summary>
        /// Defines if the license is educational; it is independent of the trial and dongle flags
        /// and nothing stops all three being true at once.
        /// </summary>
        private bool is_educational;
        public bool IsEducational
        {
            get { return is_educational; }
            set { is_educational = value; }
        }

        // Defines if the license is a trial
        private bool is_trial;
        public bool IsTrial
        {
            get { return is_trial; }
            set { is_trial = value; }
        }

        // Defines if the license uses a dongle (usb key)
        private bool is_dongle;
        public bool IsDongle
        {
            get { return is_dongle; }
            set { is_dongle = value; }
        }
    }
}
