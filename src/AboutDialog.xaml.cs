/*
 * Modal about window whose OK button closes it; MainWindow assigns its data context before showing
 * it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LegacyInvoicingApp
{
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e) => Close();
    }
}
