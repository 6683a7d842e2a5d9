/*
 * Gives tree view items the HierarchicalDataTemplate stored under the resource key
 * TreeViewTemplate, searched upward from the item. Other containers fall back to the base
 * selector, which returns null.
 */
using System.Windows;
using System.Windows.Controls;

namespace LegacyInvoicingApp.Framework
{
    public class HierarchicalTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var treeViewItem = container as TreeViewItem;
            if (treeViewItem != null)
            {
                return (HierarchicalDataTemplate)treeViewItem.FindResource("TreeViewTemplate");
            }
            return base.SelectTemplate(item, container);
        }
    }
}
