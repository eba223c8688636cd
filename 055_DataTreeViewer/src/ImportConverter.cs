using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DataTreeViewer
{
    /// <summary>
    /// Turns a row's image (an ImageSource, or the path or URI of an image file) into the source
    /// of the tag-name column's icon; anything else shows no icon.
    /// </summary>
    public class ImportConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageSource)
                return value;
            if (value is string path && !string.IsNullOrWhiteSpace(path)
                && Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out Uri uri))
                return new BitmapImage(uri);
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
