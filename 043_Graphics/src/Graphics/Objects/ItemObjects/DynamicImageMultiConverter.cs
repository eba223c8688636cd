using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Kernel.Helpers;
using WPFHelpers.Controls;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// The image of a dynamic image cell: values[0] is the value of the cell's dynamic expression,
    /// values[1] the cell's image table; the image of the first entry whose value matches (else
    /// the "_default_" entry) is loaded from the images folder.
    /// </summary>
    public class DynamicImageMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;
            return GetImage(values[0], values[1] as IEnumerable<DynamicImagesColumns>);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static BitmapImage GetImage(object value, IEnumerable<DynamicImagesColumns> images)
        {
            if (images == null)
                return null;
            string text = value?.ToString() ?? "";
            DynamicImagesColumns match = images.FirstOrDefault(c => c.Value != "_default_" && Matches(c.Value, text))
                ?? images.FirstOrDefault(c => c.Value == "_default_");
            if (match == null || string.IsNullOrEmpty(match.Image))
                return null;
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = Paths.GetStream(Paths.ImagesPath + match.Image, FileMode.Open, FileAccess.Read, true, true);
                image.EndInit();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Equal text, "True"/"1" and "False"/"0" alike, or equal numbers.</summary>
        internal static bool Matches(string entry, string value)
        {
            if (entry == null)
                return false;
            if (entry == value)
                return true;
            if (bool.TryParse(value, out bool flag))
                return flag ? entry.Trim().ToUpper() == "TRUE" || entry == "1" : entry.Trim().ToUpper() == "FALSE" || entry == "0";
            return double.TryParse(entry, out double a) && double.TryParse(value, out double b) && a == b;
        }
    }
}
