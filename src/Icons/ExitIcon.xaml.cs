namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ExitIcon.xaml
    /// </summary>
    public partial class ExitIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public ExitIcon()
        {
            InitializeComponent();
        }
    }
}
