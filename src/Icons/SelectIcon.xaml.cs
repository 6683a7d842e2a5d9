using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for SelectIcon.xaml
    /// </summary>
    public partial class SelectIcon : UserControl
    {
        public SelectIcon()
        {
            // Loads the markup from SelectIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
