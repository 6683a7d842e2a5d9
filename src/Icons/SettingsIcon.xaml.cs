using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for SettingsIcon.xaml
    /// </summary>
    public partial class SettingsIcon : UserControl
    {
        public SettingsIcon()
        {
            // Loads the markup from SettingsIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
