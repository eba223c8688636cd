/*
 * Declares a settings class with an empty constructor and a nested Stage enum with values 0 and 2.
 */
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace Configuration
{
    internal class SettingsHolder
    {
        public SettingsHolder()
        {
        }

        public enum Stage
        {
            Initial = 0,
            Final = 2
        }
    }
}
