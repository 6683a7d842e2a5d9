using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for PasteIcon.xaml
    /// </summary>
    public partial class PasteIcon : UserControl
    {
        public PasteIcon()
        {
            // Loads the markup from PasteIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
