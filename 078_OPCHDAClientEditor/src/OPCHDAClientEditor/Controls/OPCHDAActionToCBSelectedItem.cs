/*
 * Converts between an action string from the string table and a combo-box index in WPF binding,
 * with 0 for the read option and 1 for insert/replace.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using Editors;
using ConfigSuite.Internationalization;

namespace OPCHDAClientEditor.Controls
{
    public class OPCHDAActionToCBSelectedItem : IValueConverter
    {

        public OPCHDAActionToCBSelectedItem() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null action yields false rather than an index.
            if (value != null)
            {
                String action = value.ToString();
                // Matching uses ordinary string equality against the localized table entries, so
                // only exact text selects an index; any other text returns null.
                if (action == StringTable.OPCHDA_ReadOption)
                {
                    return 0;
                }
                else if (action == StringTable.OPCHDA_InsertReplaceOption)
                {
                    return 1;
                }

                return null;
            }
            return false;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {

                // The value must be a boxed int, because the unboxing cast throws on any other
                // type.
                int action = (int)value;
                if (action == 0)
                {
                    return StringTable.OPCHDA_ReadOption;
                }
                else if ( action == 1 )
                {
                    return StringTable.OPCHDA_InsertReplaceOption;
                }
                // An index outside 0 and 1 maps back to an empty string.
                return "";
            }
            return false;

        }
    }
}
