/*
 * Shows a cell's text in a TextBlock whose binding and layout depend on the DataGridTextColumn
 * assigned to Column. When Column changes, the current Binding is rebuilt with the column as
 * ConverterParameter and applied to the TextBlock. The upper-cased header then picks one of three
 * layouts: right-aligned with an Auto first grid column for the invoice amount column,
 * left-aligned with a star-sized second column for most headers, or left-aligned with no grid
 * change for name-like headers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LegacyInvoicingApp.Controls
{
    /// <summary>
    /// Interaction logic for FormattedBlock.xaml
    /// </summary>
    public partial class FormattedBlock : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FormattedBlock));
        public string Text { 
            get => GetValue(TextProperty) as string;
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty ColumnProperty = 
            DependencyProperty.Register(
                                              "Column", 
                                              typeof(DataGridTextColumn), 
                                              typeof(FormattedBlock), 
                                              new PropertyMetadata((d, e) =>
                                              {
                                                  var block = d as FormattedBlock;
                                                  if (block != null)
                                                  {
                                                      // A Binding cannot be changed once it is in use, so
                                                      // a new one copies RelativeSource, Path and
                                                      // Converter from the current Binding, which must
                                                      // already be set. The converter then receives the
                                                      // column itself as its parameter.
                                                      block.Binding = new Binding() { 
                                                          RelativeSource = block.Binding.RelativeSource, 
                                                          Path = block.Binding.Path,
                                                          Converter = block.Binding.Converter,
                                                          ConverterParameter = e.NewValue,
                                                      };
                                                      block.TextBlock.SetBinding(TextBlock.TextProperty, block.Binding);
                                                      // Each step is null-conditional, so a null column or
                                                      // header gives a null title; a header "Contact
                                                      // Email" becomes "CONTACT EMAIL".
                                                      var columnTitle = (e.NewValue as DataGridTextColumn)?.Header?.ToString()?.ToUpperInvariant();
                                                      // The == true test turns a null title into false, so
                                                      // only a header matching
                                                      // Strings.InvoiceAmountColumnName through
                                                      // ContainsIgnoreCase gets right alignment, an Auto
                                                      // first column and at least 60 units for the second.
                                                      if (columnTitle?.ContainsIgnoreCase(Strings.InvoiceAmountColumnName) == true)
                                                      {
                                                          block.TextBlock.TextAlignment = TextAlignment.Right;
                                                          block.Grid.ColumnDefinitions[0].Width = GridLength.Auto;
                                                          block.Grid.ColumnDefinitions[1].MinWidth = 60;
                                                      }
                                                      else if (columnTitle?.Contains("CUSTOMER") != true &&
                                                          columnTitle?.Contains("CONTACT") != true &&
                                                          columnTitle?.Contains("ACCOUNT") != true &&
                                                          columnTitle?.Contains("EMAIL") != true &&
                                                          columnTitle?.Contains("NAME") != true)
                                                      {
                                                          // Reached when the title contains none of CUSTOMER,
                                                          // CONTACT, ACCOUNT, EMAIL or NAME, and also for a
                                                          // null title, because every != true check is then
                                                          // true; a "DATE" header lands here, while "CONTACT
                                                          // EMAIL" falls through to the last branch.
                                                          block.TextBlock.TextAlignment = TextAlignment.Left;
                                                          block.Grid.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                                                      }
                                                      else
                                                      {
                                                          block.TextBlock.TextAlignment = TextAlignment.Left;
                                                      }
                                                  }
                                              })
                                               );

        public DataGridTextColumn Column
        {
            get { return GetValue(ColumnProperty) as DataGridTextColumn; }
            set { SetValue(ColumnProperty, value); }
        }

        public FormattedBlock()
        {
            InitializeComponent();
        }
    }
}
