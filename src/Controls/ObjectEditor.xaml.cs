/*
 * Hosts four editors, one each for accounts, invoices, cases and records, and shows the one that
 * matches the object given to SelectedObject. The change callback tests the new value's runtime
 * type, passes it to the matching editor's own SelectedObject and hides the other three. A value
 * of any other type, or null, leaves visibility and bindings as they were. SelectFirstRow forwards
 * to all four editors so the one on screen can take keyboard focus.
 */
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using System.Windows;
using System.Windows.Controls;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for ObjectEditor.xaml
    /// </summary>
    public partial class ObjectEditor : UserControl
    {
        /// <summary>
        /// Typed as object so one property can carry any of the four model types; the callback, not
        /// the registration, decides which editor receives it.
        /// </summary>
        public static DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
                                              "SelectedObject",
                                              typeof(object),
                                              typeof(ObjectEditor),
                                              new PropertyMetadata((s, e) => {
                                                  if (s is ObjectEditor editor)
                                                  {
                                                      // Local references to the four child editors
                                                      // declared in the XAML, so that each branch below
                                                      // can set the visibility of all of them.
                                                      AccountEditorControl accountEditor = editor.AccountEditor;
                                                      InvoiceEditorControl invoiceEditor = editor.InvoiceEditor;
                                                      CaseEditor caseEditor = editor.CaseEditor;
                                                      RecordsEditorControl recordsEditor = editor.RecordsEditor;
                                                      // Hidden, not Collapsed, keeps the invisible
                                                      // editors' layout space, so switching types does not
                                                      // resize the host. Hidden editors keep whatever
                                                      // SelectedObject they were last given, for example
                                                      // the previous account while an invoice is shown.
                                                      if (e.NewValue is AccountModel account)
                                                      {
                                                          accountEditor.SelectedObject = account;
                                                          invoiceEditor.Visibility = Visibility.Hidden;
                                                          accountEditor.Visibility = Visibility.Visible;
                                                          caseEditor.Visibility = Visibility.Hidden;
                                                          recordsEditor.Visibility = Visibility.Hidden;
                                                      }
                                                      else if (e.NewValue is InvoiceModel invoice)                                                      {
                                                          accountEditor.Visibility = Visibility.Hidden;
                                                          invoiceEditor.Visibility = Visibility.Visible;
                                                          caseEditor.Visibility = Visibility.Hidden;
                                                          recordsEditor.Visibility = Visibility.Hidden;
                                                          invoiceEditor.SelectedObject = invoice;
                                                      }
                                                      else if (e.NewValue is CaseModel caseObj)
                                                      {
                                                          accountEditor.Visibility = Visibility.Hidden;
                                                          invoiceEditor.Visibility = Visibility.Hidden;
                                                          caseEditor.Visibility = Visibility.Visible;
                                                          recordsEditor.Visibility = Visibility.Hidden;
                                                          caseEditor.SelectedObject = caseObj;
                                                      }                                                      else if (e.NewValue is RecordModel recordObj)
                                                      {
                                                          accountEditor.Visibility = Visibility.Hidden;
                                                          invoiceEditor.Visibility = Visibility.Hidden;
                                                          caseEditor.Visibility = Visibility.Hidden;
                                                          recordsEditor.Visibility = Visibility.Visible;
                                                          recordsEditor.SelectedObject = recordObj;
                                                      }

                                                  }
                                              })
                                               );

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public ObjectEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each editor tries to focus its first box. WPF's Focus fails for elements that are not
        /// visible, so the calls on hidden editors do not take focus away from the editor left
        /// visible by the SelectedObject callback.
        /// </summary>
        public void SelectFirstRow()
        {
            this.AccountEditor.SelectFirstRow();
            this.InvoiceEditor.SelectFirstRow();
            this.CaseEditor.SelectFirstRow();
            this.RecordsEditor.SelectFirstRow();
        }
    }
}
