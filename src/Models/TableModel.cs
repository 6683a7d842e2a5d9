/*
 * Turns an XlSheet into editable rows and DataGrid columns and writes edits back. The header row
 * supplies column titles, binding paths and JSON keys; every later sheet row becomes a JObject
 * deserialized into an instance of RowType, which must derive from BaseModel. Columns and Rows are
 * built together, lazily, by InitializeTable, which also hands the table to the DataProcessor for
 * RowType and stores a cloned snapshot. IsSaved compares the rows with that snapshot as JSON, and
 * SaveChanges copies property values into sheet cells by header name and retakes the snapshot.
 */
namespace LegacyInvoicingApp.Models
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Media;
    using System.Reflection;
    using System.Text;
    using System.Windows.Controls;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using LegacyInvoicingApp.Framework;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class TableModel : HierarchicalModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The type of object in the rows.  Defines the columns on this table.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Type rowType;

        /// <summary>
        /// The worksheet from which this model was loaded
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XlSheet sheet;

        public override ImageType ImageType => ImageType.Table;

        public Type RowType
        {
            get
            {
                return rowType;
            }

            // Set only from the constructor; the notifications cover the members derived from the
            // row type.
            private set
            {
                if (this.rowType == value)
                {
                    return;
                }

                this.rowType = value;

                RaisePropertyChanged(nameof(Columns));
                RaisePropertyChanged(nameof(Rows));
                RaisePropertyChanged(nameof(this.IsSaved));
                RaisePropertyChanged(nameof(this.DisplayName));
                RaisePropertyChanged(nameof(this.SelectedObject));
                RaisePropertyChanged(nameof(this.RowType));
            }
        }

        public XlSheet Sheet
        {
            get
            {
                return sheet;
            }

            private set
            {
                if (Equals(this.sheet, value))
                {
                    return;
                }

                this.sheet = value;

                RaisePropertyChanged(nameof(this.Name));
                RaisePropertyChanged(nameof(this.DisplayName));
                RaisePropertyChanged(nameof(Columns));
                RaisePropertyChanged(nameof(Rows));
                RaisePropertyChanged(nameof(this.IsSaved));
                RaisePropertyChanged(nameof(this.SelectedObject));
                RaisePropertyChanged(nameof(this.Sheet));
            }
        }

        /// <summary>
        /// Reading this evaluates IsSaved, which may serialize every row; a sheet named Invoices
        /// with pending edits shows as Invoices*.
        /// </summary>
        public override string DisplayName => this.Name + (this.IsSaved ? string.Empty : "*");

        public string Name => this.Sheet?.Name;

        /// <summary>
        /// Neither setter builds the table; that happens when Columns or Rows is first read. A null
        /// rowType also fails the check, since IsAssignableFrom returns false for null.
        /// </summary>
        public TableModel(XlSheet sheet, Type rowType)
        {
            if (!typeof(BaseModel).IsAssignableFrom(rowType))
            {
                throw new InvalidOperationException("rowType must inherit from BaseModel");
            }

            this.RowType = rowType;
            this.Sheet = sheet;
        }

        #region Properties

        private ObservableCollection<DataGridColumn> _cols;

        private ObservableCollection<BaseModel> _rows;

        /// <summary>
        /// Cloned rows taken when the table is marked saved; null means no snapshot, which IsSaved
        /// reports as unsaved.
        /// </summary>
        private IEnumerable<BaseModel> orgRows;

        /// <summary>
        /// Flag indicating whether the data has been saved back to the Sheet
        /// </summary>
        public bool IsSaved
        {
            get
            {
                // Reading Rows here builds the table if needed; InitializeTable sets IsSaved to
                // true on the way, so a first read ends by comparing the fresh rows with the
                // snapshot just taken and returns true.
                if (ReferenceEquals(this.orgRows, Rows))
                {
                    return true;
                }
                else if (this.orgRows == null)
                {
                    return false;
                }
                else if (this._rows == null)
                {
                    return false;
                }
                else
                {
                    // Rows are compared in order by their Json.NET serialization, so an added,
                    // removed or reordered row, or any changed serialized property, makes the
                    // table unsaved.
                    return this._rows.Select(x => JsonConvert.SerializeObject(x)).SequenceEqual(this.orgRows.Select(x => JsonConvert.SerializeObject(x)));
                }
            }

            // True replaces the snapshot with clones of the current rows, but only when they
            // differ from the old one; false drops it. Notifications are raised either way.
            private set
            {
                if (this.IsSaved != value)
                {
                    if (value)
                    {
                        this.orgRows = this.Rows.Select(x => (BaseModel)x.Clone()).ToList();
                    }
                    else
                    {
                        this.orgRows = null;
                    }
                }

                RaisePropertyChanged(nameof(DisplayName));
                RaisePropertyChanged(nameof(this.IsSaved));
            }
        }
        #endregion

        /// <summary>
        /// The columns defining the columns for the table
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns
        {
            get
            {
                // Reading either Columns or Rows builds both collections in one InitializeTable
                // call.
                if (this._cols == null)
                {
                    InitializeTable();
                }

                return this._cols;
            }
        }

        /// <summary>
        /// The rows that go in the table
        /// </summary>
        public ObservableCollection<BaseModel> Rows
        {
            get
            {
                if (this._rows == null)
                {
                    InitializeTable();
                }

                return this._rows;
            }
        }

        #region Save Changes
        /// <summary>
        /// Pairs the n-th sheet row after the header with Rows[n] by position, so Rows must hold at
        /// least as many items as the sheet has data rows; items past that count are not visited.
        /// </summary>
        public void SaveChanges()
        {
            XlRow headerRow = this.Sheet.Rows.First();
            PropertyInfo[] props = this.RowType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            int rowIndex = 0;
            foreach (var row in this.Sheet.Rows.Skip(1))
            {
                var record = this.Rows[rowIndex];
                foreach (var cell in row.Cells)
                {
                    // Each cell is matched to the header cell in the same column; First throws if
                    // the header row has no cell there. Only cells already present in a row are
                    // written.
                    var myHeader = headerRow.Cells.Where(h => h.Col == cell.Col).First();
                    string headerName = myHeader.Value?.ToString();
                    
                    // Raw header text is matched to a public instance property ignoring case, so a
                    // header of amount finds Amount.
                    PropertyInfo prop = props.Where(p => string.Equals(p.Name, headerName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                    if (prop == default(PropertyInfo))
                    {
                        // A header with no exact property match but with the word "Id" maps to the
                        // Id property, mirroring the "Id" binding used when columns are built.
                        if (GetHeaderName(headerName).Split(' ').Any(w => Strings.EqualsIgnoreCase(w, "Id")))
                        {
                            // First throws if RowType has no public Id property; e.g. header
                            // CustomerId becomes Customer Id, whose word Id selects this property.
                            prop = props.Where(p => p.Name == "Id").First();
                        }
                    }

                    // A cell whose header names no property keeps its value.
                    if (prop != null)
                    {
                        cell.Value = prop.GetValue(record);
                    }
                }

                rowIndex += 1;
            }

            foreach (var hyperlink in this.Sheet.RawPart.HyperlinkRelationships.ToList())
            {
                this.Sheet.RawPart.DeleteReferenceRelationship(hyperlink);
            }

            foreach (var table in this.Sheet.RawPart.TableDefinitionParts.ToList())
            {
                this.Sheet.RawPart.DeletePart(this.Sheet.RawPart.GetIdOfPart(table));
            }

            // The Hyperlinks and TableParts elements are removed as well, since in Open XML they
            // refer to the deleted relationships and parts by relationship id.
            foreach (var hyperlink in this.Sheet.RawPart.Worksheet.Descendants().OfType<Hyperlinks>().ToList())
            {
                hyperlink.Remove();
            }

            foreach(var tableParts in this.Sheet.RawPart.Worksheet.Descendants().OfType<TableParts>().ToList())
            {
                tableParts.Remove();
            }

            // Retakes the snapshot, so the values just written count as saved and DisplayName
            // loses its asterisk.
            IsSaved = true;
        }
        #endregion

        /// <summary>
        /// Gets or sets the index of the currently selected object.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }

            set
            {
                if (this._selectedIndex == value)
                {
                    return;
                }

                this._selectedIndex = value;

                RaisePropertyChanged(nameof(this.SelectedObject));
                RaisePropertyChanged(nameof(this.SelectedIndex));
            }
        }

        //Property to hold the selected index on the tab
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _selectedIndex;

        /// <summary>
        /// Any index outside 0 to Rows.Count - 1, such as -1, yields null; reading Rows may build
        /// the table.
        /// </summary>
        public BaseModel SelectedObject => (this.SelectedIndex >= 0 && this.SelectedIndex < this.Rows.Count) ? this.Rows.ElementAt(this.SelectedIndex) : null;

        public void AddNewRow()
        {
            // The DataProcessor for RowType creates the record; this method only hooks its
            // PropertyChanged so edits re-raise IsSaved and DisplayName.
            var record = DataProcessor.GetProcessor(this.RowType).AddNewRow();
            record.PropertyChanged += (s, e) =>
            {
                RaisePropertyChanged(nameof(this.IsSaved), nameof(DisplayName));
            };
            // Selects the last position in Rows; with an empty Rows this is -1, which
            // SelectedObject turns into null.
            this.SelectedIndex = this.Rows.Count - 1;
        }

        /// <summary>
        /// Upper-cases the first character and inserts a space before each upper-case letter that
        /// follows a lower-case one: invoiceDate gives Invoice Date, while VATNumber stays
        /// unchanged because no lower-case letter precedes N.
        /// </summary>
        private string GetHeaderName(string rawName)
        {
            StringBuilder builder = new StringBuilder();
            for(int i = 0; i < rawName.Length; i++)
            {
                char prev = '\0';
                char curr = rawName[i];

                if (i > 0)
                {
                    prev = rawName[i - 1];
                }
                else
                {
                    curr = curr.ToString().ToUpper()[0];
                }

                if (char.IsLower(prev) && char.IsUpper(curr))
                {
                    builder.Append(" ");
                }

                builder.Append(curr);
            }

            return builder.ToString();
        }

        private void InitializeTable()
        {
            // Both collections are filled locally and assigned together; a sheet with no rows
            // yields empty collections but still runs the processor and takes the snapshot.
            var rows = new ObservableCollection<BaseModel>();
            var cols = new ObservableCollection<DataGridColumn>() ;
            if (Sheet != null && Sheet.Rows?.Any() == true)
            {
                var headerRow = Sheet.Rows.First();
                foreach (var headerCell in headerRow)
                {
                    var headerText = GetHeaderName(headerCell.Value.ToString());

                    var dataGridColumn = new DataGridTextColumn() { Header = headerText };
                    // The binding path is the raw header without spaces, e.g. Unit Price binds to
                    // UnitPrice, while the column title comes from GetHeaderName.
                    var bindingPropertyName = headerCell.Value.ToString().Replace(" ", string.Empty);
                    // Any header with the word "Id" in any case, e.g. "AccountId", binds to Id, so
                    // several such headers would all show the same value.
                    if (headerText.Split(' ').Any(w => Strings.EqualsIgnoreCase(w, "Id")))
                    {
                        bindingPropertyName = "Id";
                        dataGridColumn.Header = "ID";
                    }

                    dataGridColumn.Binding = new System.Windows.Data.Binding()
                    {
                        Path = new System.Windows.PropertyPath(bindingPropertyName),
                        Converter = new CellFormatConverter()
                    };

                    cols.Add(dataGridColumn);
                }

                foreach (var row in Sheet.Rows.Skip(1))
                {
                    // Keys are the raw header texts and every header gets one; a row with no cell
                    // in that column gives null. Two header cells with the same text make
                    // JObject.Add throw.
                    JObject obj = new JObject();
                    foreach (var headerCell in headerRow)
                    {
                        var headerName = headerCell?.Value?.ToString();

                        var matchingCell = row.Cells.Where(c => c.Col == headerCell.Col).FirstOrDefault();
                        var value = matchingCell?.Value;
                        obj.Add(headerName, value == null ? JValue.CreateNull() : JToken.FromObject(value));
                    }

                    // Json.NET maps the keys onto RowType properties, falling back to a
                    // case-insensitive name match.
                    var data = JsonConvert.DeserializeObject(obj.ToString(), this.RowType) as BaseModel;
                    data.PropertyChanged += (s, e) =>
                    {
                        RaisePropertyChanged(nameof(this.IsSaved), nameof(DisplayName));
                    };

                    rows.Add(data);
                }
            
            }

            // The fields are set before the processor runs, so reading Columns or Rows from
            // ProcessRows or the lines below does not re-enter InitializeTable.
            _rows = rows;
            _cols = cols;

            var processor = DataProcessor.GetProcessor(RowType);
            processor.Table = this;
            // ProcessRows runs before the snapshot is taken, so changes it makes to the rows count
            // as the saved state.
            processor.ProcessRows();

            // Adding or removing rows re-raises IsSaved and DisplayName; edits inside a row are
            // reported by the per-row handlers.
            this.Rows.CollectionChanged += (s, e) =>
            {
                RaisePropertyChanged(nameof(this.IsSaved), nameof(DisplayName));
            };

            this.IsSaved = true;
        }
    }
}
