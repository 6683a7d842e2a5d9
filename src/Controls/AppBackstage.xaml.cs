/*
 * Code-behind that only loads its XAML-defined content through InitializeComponent and holds no
 * state or logic of its own.
 */
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using System.Windows.Controls;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for AppBackstage.xaml
    /// </summary>
    public partial class AppBackstage : UserControl
    {
        public AppBackstage() {
            InitializeComponent();
        }
    }
}
