namespace LegacyInvoicingApp.Icons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for NewNoteIcon.xaml
    /// </summary>
    public partial class NewNoteIcon : UserControl
    {
        /// <summary>
        /// Holds no logic of its own; the icon is defined entirely in its markup.
        /// </summary>
        public NewNoteIcon()
        {
            InitializeComponent();
        }
    }
}
