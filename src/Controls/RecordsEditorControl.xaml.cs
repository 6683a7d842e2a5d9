/*
 * Edits one RecordModel by making it EditorGrid's DataContext whenever SelectedObject changes.
 * SelectFirstRow selects the name box's text and focuses it, and Return steps focus from name to
 * date to symptom to notes.
 */
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for RecordsEditorControl.xaml
    /// </summary>
    public partial class RecordsEditorControl : UserControl
    {
        /// <summary>
        /// Registered with no default value; a change to null clears the grid's DataContext.
        /// </summary>
        public static DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
                                              "SelectedObject",
                                              typeof(RecordModel),
                                              typeof(RecordsEditorControl),
                                              new PropertyMetadata((s, e) => {
                                                  if (s is RecordsEditorControl editor)
                                                  {
                                                      editor.EditorGrid.DataContext = e.NewValue;
                                                  }
                                              })
                                               );

        public RecordModel SelectedObject
        {
            get { return (RecordModel)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public RecordsEditorControl()
        {
            InitializeComponent();
        }

        public void SelectFirstRow()
        {
            txtName.SelectAll();
            txtName.Focus();
        }

        /// <summary>
        /// Tunneling handler, so Return is caught before the text boxes see it; each matched branch
        /// marks the event handled.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (txtName.IsFocused)
                {
                    txtDate.Focus();
                    e.Handled = true;
                }
                else if (txtDate.IsFocused)
                {
                    txtSymptom.Focus();
                    e.Handled = true;
                }
                else if (txtSymptom.IsFocused)
                {
                    // The chain ends at txtNotes: there is no branch for it, so Return in the
                    // notes box is left to that box and focus does not wrap to the name box.
                    txtNotes.Focus();
                    e.Handled = true;
                }
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
