using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for SaveIcon.xaml
    /// </summary>
    public partial class SaveIcon : UserControl
    {
        public SaveIcon()
        {
            // Builds the grid with its two viewboxes and image from SaveIcon.xaml.
            InitializeComponent();
        }
    }
}
