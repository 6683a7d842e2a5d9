/*
 * Turns an ImageType into an icon control for display. Folder and Table each get a new FolderIcon
 * or TableIcon on every call. Any other value, including other ImageType members, is returned
 * unchanged, and converting back is not supported.
 */
using LegacyInvoicingApp.Icons;
using LegacyInvoicingApp.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LegacyInvoicingApp.Framework
{
    public class ImageTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageType type)
            {
                if (type == ImageType.Folder)
                {
                    return new FolderIcon();
                }
                else if (type == ImageType.Table)
                {
                    return new TableIcon();
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
    }
}
