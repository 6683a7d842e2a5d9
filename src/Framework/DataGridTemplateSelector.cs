/*
 * Returns the SelectMe template for every item and container, ignoring both, and returns null if
 * SelectMe was never set.
 */
using System.Windows;
using System.Windows.Controls;

namespace LegacyInvoicingApp.Framework
{
    public class DataGridTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectMe { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return SelectMe;
        }
    }
}
