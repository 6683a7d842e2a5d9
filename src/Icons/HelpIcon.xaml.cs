using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for HelpIcon.xaml
    /// </summary>
    public partial class HelpIcon : UserControl
    {
        public HelpIcon()
        {
            // Loads the markup from HelpIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
