namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CopyIcon.xaml
    /// </summary>
    public partial class CopyIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public CopyIcon()
        {
            InitializeComponent();
        }
    }
}
