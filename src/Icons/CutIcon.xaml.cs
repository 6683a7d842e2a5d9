namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CutIcon.xaml
    /// </summary>
    public partial class CutIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public CutIcon()
        {
            InitializeComponent();
        }
    }
}
