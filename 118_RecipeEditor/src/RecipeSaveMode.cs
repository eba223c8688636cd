/*
 * Defines the two recipe save modes and a WPF value converter that maps them to integer positions,
 * File to 0 and XML to 1, and back again.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RecipeEditor
{
    public enum RecipeSaveMode
    {
        File,
        XML
    }

    public class SaveModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            RecipeSaveMode sm = (RecipeSaveMode)value;
            if (sm == RecipeSaveMode.File)
            {
                return 0;
            }
            else if (sm == RecipeSaveMode.XML)
            {
                return 1;
            }
            else
            {
                // Reached only for a value cast from an integer outside the enum's members.
                return -1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int s = (int)value;
            if (s == 0)
            {
                return RecipeSaveMode.File;
            }
            else if (s == 1)
            {
                return RecipeSaveMode.XML;
            }
            else
            {
                // Any integer other than 0 or 1 falls back to File, so ConvertBack never returns
                // an undefined mode.
                return RecipeSaveMode.File;
            }
        }
    }
}
