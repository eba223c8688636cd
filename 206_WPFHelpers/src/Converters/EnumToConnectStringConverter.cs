/*
 * Maps a redundancy status to one of two StringTable texts by comparing names through ToString:
 * the run text while the status is Stopped, the stop text for every other status.
 */
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    [ValueConversion(typeof(RedundancyHelper.StatusOfRedundancy), typeof(string))]
    public class EnumToConnectStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.ToString() == RedundancyHelper.StatusOfRedundancy.Stopped.ToString())
                return StringTable.RedundancyServer_btnRun;
            return StringTable.RedundancyServer_btnStop;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.ToObject accepts an integral or enum value and builds the status with that
            // underlying number.
            return Enum.ToObject(typeof(RedundancyHelper.StatusOfRedundancy), value);
        }
    }
}
