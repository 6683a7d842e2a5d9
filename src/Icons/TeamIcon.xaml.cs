using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for TeamIcon.xaml
    /// </summary>
    public partial class TeamIcon : UserControl
    {
        public TeamIcon()
        {
            // Loads the markup from TeamIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
