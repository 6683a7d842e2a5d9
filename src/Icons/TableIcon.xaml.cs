using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for TableIcon.xaml
    /// </summary>
    public partial class TableIcon : UserControl
    {
        public TableIcon()
        {
            // Loads the markup from TableIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
