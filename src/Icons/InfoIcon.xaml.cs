namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for InfoIcon.xaml
    /// </summary>
    public partial class InfoIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public InfoIcon()
        {
            InitializeComponent();
        }
    }
}
