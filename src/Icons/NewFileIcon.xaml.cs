namespace LegacyInvoicingApp.Icons
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NewFileIcon.xaml
    /// </summary>
    public partial class NewFileIcon : UserControl
    {
        /// <summary>
        /// Holds no logic; the icon is defined entirely in its markup.
        /// </summary>
        public NewFileIcon()
        {
            this.InitializeComponent();
        }
    }
}
