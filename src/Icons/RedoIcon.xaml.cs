using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for RedoIcon.xaml
    /// </summary>
    public partial class RedoIcon : UserControl
    {
        public RedoIcon()
        {
            // Loads the markup from RedoIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
