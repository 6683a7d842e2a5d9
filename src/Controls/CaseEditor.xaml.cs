/*
 * A WPF user control that edits a CaseModel. Setting SelectedObject rebinds the inner editor
 * grid's DataContext through the property-changed callback. SelectFirstRow selects and focuses the
 * name box, and the Return key moves focus down the form: name, address, phone, email, notes.
 */
using LegacyInvoicingApp.Models;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace LegacyInvoicingApp.Controls {
    /// <summary>
    /// Interaction logic for CaseEditor.xaml
    /// </summary>
    public partial class CaseEditor : UserControl {
        public CaseModel SelectedObject {
            get { return (CaseModel)this.GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public static DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject",
          typeof(CaseModel), typeof(CaseEditor), new PropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) => {
              CaseEditor c = s as CaseEditor;
              if (c != null) {
                  c.EditorGrid.DataContext = e.NewValue;
              }
          }));

        public CaseEditor() {
            InitializeComponent();
        }

        public void SelectFirstRow() {
            this.txtName.SelectAll();
            this.txtName.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            // Marking Return as handled stops the key from reaching the focused box; Return in the
            // notes box, or anywhere else, is left unhandled and passes through as usual.
            if (e.Key == Key.Return) {
                if (txtName.IsFocused) {
                    txtAddress.Focus();
                    e.Handled = true;
                }
                else if (txtAddress.IsFocused) {
                    txtPhone.Focus();
                    e.Handled = true;
                }
                else if (txtPhone.IsFocused) {
                    txtEmail.Focus();
                    e.Handled = true;
                }
                else if (txtEmail.IsFocused) {
                    txtNotes.Focus();
                    e.Handled = true;
                }
            }

            // The base call runs for every key, including Return after it has been marked handled.
            base.OnPreviewKeyDown(e);
        }

    }
}
