namespace DorvaRex
{
    /// <summary>
    /// Configuration class. This class will map the configuration page specified on manifest.json --> driverConfiguration.
    /// The properties defined here will be serialized and sent to the driver method you will define on Runtime as parameter (also of this same type).
    /// The 'name' attribute of the ui-schema also needs to match the properties defined here (case sensitive).
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Example of required field. Needs to match the how you defined on configuration page in manifest.json --> driverConfiguration --> ui-schema --> name field
        /// Remove this or add more fields according to your driver needs.
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// Bound from the configuration page like Ip, so its ui-schema name must match this
        /// property name exactly, case included. Nothing here checks the range, so a zero or
        /// out-of-range port arrives unchanged.
        /// </summary>
        public int Port { get; set; }
    }
}
