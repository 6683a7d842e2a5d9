/*
 * Edits one AccountModel by making it the DataContext of EditorGrid whenever SelectedObject
 * changes, so the grid's bindings follow the new account. SelectFirstRow selects the name box's
 * text and focuses it, and Return moves focus from name to primary contact to email and back to
 * name.
 */
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for AccountEditorControl.xaml
    /// </summary>
    public partial class AccountEditorControl : UserControl
    {

        /// <summary>
        /// Registered with no default value, so the grid's DataContext is left alone until the
        /// first assignment; a later change to null clears it.
        /// </summary>
        public static DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
                                              "SelectedObject",
                                              typeof(AccountModel),
                                              typeof(AccountEditorControl),
                                              new PropertyMetadata((s, e) => {
                                                  if (s is AccountEditorControl editor)
                                                  {
                                                      editor.EditorGrid.DataContext = e.NewValue;
                                                  }
                                              })
                                               );

        public AccountModel SelectedObject
        {
            get { return (AccountModel)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }
        public AccountEditorControl()
        {
            InitializeComponent();
        }

        public void SelectFirstRow()
        {
            txtAccountName.SelectAll();
            txtAccountName.Focus();
        }

        /// <summary>
        /// Uses the preview (tunneling) phase so Return is seen before the focused box acts on it;
        /// each matched branch marks the event handled, while Return in any other element passes
        /// through unchanged.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtAccountName.IsFocused)
                {
                    txtPrimaryContact.Focus();
                    e.Handled = true;
                }
                else if (txtPrimaryContact.IsFocused)
                {
                    txtAccountContactEmail.Focus();
                    e.Handled = true;
                }
                else if (txtAccountContactEmail.IsFocused)
                {
                    txtAccountName.Focus();
                    e.Handled = true;
                }
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
