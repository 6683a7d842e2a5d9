/*
 * Edits one InvoiceModel by making it EditorGrid's DataContext whenever SelectedObject changes.
 * Return cycles focus from date to account, contact email, amount, the status chooser and back to
 * date. SelectFirstRow focuses the date box and selects its text.
 */
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for InvoiceEditorControl.xaml
    /// </summary>
    public partial class InvoiceEditorControl : UserControl
    {
        /// <summary>
        /// Registered with no default; any change, including to null, replaces the grid's
        /// DataContext.
        /// </summary>
        public static DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
                                              "SelectedObject",
                                              typeof(InvoiceModel),
                                              typeof(InvoiceEditorControl),
                                              new PropertyMetadata((s, e) => {
                                                  if (s is InvoiceEditorControl editor)
                                                  {
                                                      editor.EditorGrid.DataContext = e.NewValue;
                                                  }
                                              })
                                               );

        public InvoiceModel SelectedObject
        {
            get { return (InvoiceModel)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public InvoiceEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs in the preview phase so Return is caught before the focused control acts on it; for
        /// elements outside the chain, focus does not change.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtDate.IsFocused)
                {
                    txtAccount.Focus();
                    e.Handled = true;
                }
                else if (txtAccount.IsFocused)
                {
                    // Unlike the other branches, Handled stays false here and in the contact email
                    // branch, so after focus moves the Return press keeps routing to later
                    // handlers.
                    txtContactEmail.Focus();
                }
                else if (txtContactEmail.IsFocused)
                {
                    txtAmount.Focus();
                }
                else if (txtAmount.IsFocused)
                {
                    cmbStatusChooser.Focus();
                    e.Handled = true;
                }
                else if (cmbStatusChooser.IsFocused)
                {
                    txtDate.Focus();
                    e.Handled = true;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Called by ObjectEditor.SelectFirstRow together with the other editors.
        /// </summary>
        public void SelectFirstRow()
        {
            txtDate.Focus();
            txtDate.SelectAll();
        }
    }
}
