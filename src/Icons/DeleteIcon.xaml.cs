namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DeleteIcon.xaml
    /// </summary>
    public partial class DeleteIcon : UserControl
    {
        /// <summary>
        /// Holds no logic of its own; the icon is defined entirely in its markup.
        /// </summary>
        public DeleteIcon()
        {
            InitializeComponent();
        }
    }
}
