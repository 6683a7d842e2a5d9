using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for SearchIcon.xaml
    /// </summary>
    public partial class SearchIcon : UserControl
    {
        public SearchIcon()
        {
            // Loads the markup from SearchIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
