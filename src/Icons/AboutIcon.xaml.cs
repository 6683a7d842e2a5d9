namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for AboutIcon.xaml
    /// </summary>
    public partial class AboutIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public AboutIcon()
        {
            InitializeComponent();
        }
    }
}
