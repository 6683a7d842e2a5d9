/*
 * Switches between a closed and an open folder drawing according to the IsOpen dependency
 * property, whose change callback shows one child and collapses the other.
 */
namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FolderIcon.xaml
    /// </summary>
    public partial class FolderIcon : UserControl
    {
        /// <summary>
        /// IsOpen defaults to false and the callback fires only on a change, so until IsOpen first
        /// becomes true the two drawings keep the visibility set in XAML.
        /// </summary>
        public static DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(FolderIcon), new PropertyMetadata(false, 
            (s,e) => 
                {
                    if (s is FolderIcon icon)
                    {
                        bool isOpen = (bool)e.NewValue;
                        icon.ClosedFolder.Visibility = isOpen ? Visibility.Collapsed : Visibility.Visible;

                        icon.OpenFolder.Visibility = isOpen ? Visibility.Visible : Visibility.Collapsed;
                    }
                }));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public FolderIcon()
        {
            InitializeComponent();
        }
    }
}
