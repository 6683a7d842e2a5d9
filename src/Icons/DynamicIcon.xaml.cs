/*
 * Shows one of two child elements, FolderIcon or TableIcon, chosen by the ImageType dependency
 * property, whose change callback sets their Visibility so only the matching one is shown.
 */
namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;
    using LegacyInvoicingApp.Models;

    /// <summary>
    /// Interaction logic for DynamicIcon.xaml
    /// </summary>
    public partial class DynamicIcon : UserControl
    {
        public static DependencyProperty ImageTypeProperty = DependencyProperty.Register(nameof(ImageType), typeof(ImageType), typeof(DynamicIcon), new PropertyMetadata(
            (s,e) => 
                {
                    if (s is DynamicIcon icon)
                    {
                        // The callback runs only when the value changes, so until then both
                        // children keep the visibility set in XAML; an ImageType other than Folder
                        // or Table collapses both.
                        ImageType iconType = (ImageType)e.NewValue;
                        icon.FolderIcon.Visibility = iconType == ImageType.Folder ? Visibility.Visible : Visibility.Collapsed;

                        icon.TableIcon.Visibility = iconType == ImageType.Table ? Visibility.Visible : Visibility.Collapsed;
                    }
                }));

        public ImageType ImageType
        {
            get { return (ImageType)GetValue(ImageTypeProperty); }
            set { SetValue(ImageTypeProperty, value); }
        }

        public DynamicIcon()
        {
            InitializeComponent();
        }
    }
}
