using System.Windows.Controls;

namespace LegacyInvoicingApp.Icons
{
    /// <summary>
    /// Interaction logic for UndoIcon.xaml
    /// </summary>
    public partial class UndoIcon : UserControl
    {
        public UndoIcon()
        {
            // Loads the markup from UndoIcon.xaml; the XAML holds no content.
            InitializeComponent();
        }
    }
}
