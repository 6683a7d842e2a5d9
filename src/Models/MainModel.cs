/*
 * Acts as the main window's view model. A workbook loaded from an embedded resource is split into
 * TableModels by sheet name. Those tables are arranged into a navigation folder tree. Table and
 * row selection is exposed, and the view is notified through PropertyChanged. A status bar briefly
 * bolds each new message, and a timer refreshes the date and time. Commands mostly raise events
 * for the view to handle, while Save writes every table and then the book on a background task.
 */
using LegacyInvoicingApp.Framework;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace LegacyInvoicingApp.Models
{
    public class MainModel : INotifyPropertyChanged
    {
        #region [ Information ]

        public event EventHandler<EventArgs> CloseRequested;

        public event EventHandler<EventArgs> InfoRequested;

        public event EventHandler<EventArgs> Saving;

        public event EventHandler<EventArgs> NewRowAdded;

        public event EventHandler<EventArgs> NotImplemented;

        #endregion [ Information ]

        #region [ StatusBar ]

        private string _statusBarMessage = "Ready";

        CancellationTokenSource statusResetSource;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises one event per name in the order given, so several bindings can be refreshed in
        /// one call.
        /// </summary>
        protected void RaisePropertyChanged(params string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string StatusBarMessage
        {
            get
            {
                return _statusBarMessage;
            }
            set
            {
                if (_statusBarMessage != value)
                {
                    _statusBarMessage = value;
                    RaisePropertyChanged(nameof(StatusBarMessage));

                    // Cancelling the previous source stops an older pending reset. Otherwise that
                    // reset could un-bold the new message before its own 0.1 s elapsed.
                    statusResetSource?.Cancel();
                    statusResetSource = new CancellationTokenSource();
                    // The token is taken here, so a later message's source is not read by this
                    // message's reset.
                    var ct = statusResetSource.Token;
                    StatusBarFontWeight = FontWeights.SemiBold;
                    // The reset runs on a thread-pool thread, and the setter returns at once.
                    Task.Run(async () =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(0.1));
                        if (!ct.IsCancellationRequested)
                        {
                            StatusBarFontWeight = FontWeights.Normal;
                        }
                    }).ConfigureAwait(false);
                }
            }
        }

        public FontWeight StatusBarFontWeight { get; set; } = FontWeights.Normal;

        public string CurrentDate { get; set; }

        public string CurrentTime { get; set; }

        private System.Threading.Timer Timer;

        private void OnTimerTick(object o)
        {
            // Runs on a timer thread, first at once and then every 2000 ms. A time such as 15:05
            // is shown as "3:05 PM".
            CurrentDate = DateTime.Now.ToShortUsDate();
            CurrentTime = DateTime.Now.ToString("h:mm tt");
        }

        private void InitializeStatusBar()
        {
            // Keeping the timer in a field holds a reference to it for the model's lifetime.
            Timer = new System.Threading.Timer(OnTimerTick, null, 0, 2000);
        }

        #endregion [ StatusBar ]

        #region [ Constructor ]

        public MainModel()
        {
            InitializeStatusBar();

            PropertyChanged += (s, e) =>
            {
                // Turns a SelectedTableIndex change into a change on the dotted path
                // SelectedTable.SelectedIndex. Bindings on that path then re-read the new table's
                // index.
                if (e.PropertyName.EqualsIgnoreCase(nameof(SelectedTableIndex)))
                {
                    RaisePropertyChanged($@"{nameof(SelectedTable)}.{nameof(SelectedTable.SelectedIndex)}");
                }
            };
        }

        #endregion [ Constructor ]

        #region [ Properties ]

        /// <summary>
        /// The field initializer runs before the constructor body, so the book is open before any
        /// table is built.
        /// </summary>
        public XlBook Book { get; private set; } = XlBook.OpenFromResource("Invoices-and-Accounts.xlsx");

        private ObservableCollection<FolderModel> _folders;

        public ObservableCollection<FolderModel> Folders
        {
            get
            {
                // Built once; a null or empty collection triggers a rebuild. Reading Folders also
                // builds Tables.
                if (_folders != null && _folders.Any()) return _folders;

                _folders = _folders ?? new ObservableCollection<FolderModel>();

                _folders.Add(new FolderModel("Office"));
                _folders.Add(new FolderModel("Cross-Application Components"));
                _folders.Add(new FolderModel("Logistics"));
                // Invoice tables are placed under Accounting > Accounts Payable > Document Entry,
                // ahead of six empty folders. Account, case and record tables go under the
                // Accounts, Support and Visitors folders.
                _folders.Add(new FolderModel("Accounting", new HierarchicalModel[]
                {
                    new FolderModel("General Ledger"),
                    new FolderModel("Accounts Receivable"),
                    new FolderModel("Accounts Payable",new FolderModel("Document Entry", Tables.OfType<TableModel>()
                            .Where(x=>x.RowType == typeof(InvoiceModel)).Concat(new HierarchicalModel[]
                            {
                                new FolderModel("Document Parking"),
                                new FolderModel("Down Payment"),
                                new FolderModel("Bill of Exchange"),
                                new FolderModel("Other"),
                                new FolderModel("Reference Documents"),
                                new FolderModel("Outgoing Payment"),
                            })
                            .ToArray())),
                    new FolderModel("Document"),
                    new FolderModel("Accounts", Tables.OfType<TableModel>()
                            .Where(x=>x.RowType == typeof(AccountModel))
                            .ToArray()),
                    new FolderModel("Support", Tables.OfType<TableModel>()
                            .Where(x=>x.RowType == typeof(CaseModel))
                            .ToArray()),
                    new FolderModel("Visitors", Tables.OfType<TableModel>()
                            .Where(x=>x.RowType == typeof(RecordModel))
                            .ToArray()),
                    new FolderModel("Master Records")
                }));
                _folders.Add(new FolderModel("Master Records"));
                _folders.Add(new FolderModel("Legal"));
                _folders.Add(new FolderModel("Reference Documents"));

                return _folders;
            }
        }

        private ObservableCollection<TableModel> _tables;

        public ObservableCollection<TableModel> Tables
        {
            get
            {
                // Same lazy pattern as Folders. Each sheet becomes one table, in workbook order.
                if (_tables != null && _tables.Any()) return _tables;

                _tables = _tables ?? new ObservableCollection<TableModel>();

                foreach (var sheet in Book.Sheets)
                {
                    if (sheet.Name == Strings.AccountsTableName)
                    {
                        _tables.Add(new TableModel(sheet, typeof(AccountModel)));
                    }
                    else if (sheet.Name == Strings.InvoicesTableName)
                    {
                        _tables.Add(new TableModel(sheet, typeof(InvoiceModel)));
                    }
                    else if (sheet.Name == Strings.RecordsTableName)
                    {
                        _tables.Add(new TableModel(sheet, typeof(RecordModel)));
                    }
                    else if (sheet.Name == Strings.CasesTableName)
                    {
                        _tables.Add(new TableModel(sheet, typeof(CaseModel)));
                    }
                    else
                    {
                        // A sheet whose name matches none of the known tables still gets a table,
                        // typed as BaseModel rows.
                        _tables.Add(new TableModel(sheet, typeof(BaseModel)));
                    }
                }

                foreach (var tbl in _tables)
                {
                    // Each table's own selection changes are re-raised as SelectedItemIndex, so
                    // the window's item binding follows the active table.
                    tbl.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName.EqualsIgnoreCase(nameof(TableModel.SelectedIndex)) || e.PropertyName.EqualsIgnoreCase(nameof(TableModel.SelectedObject)))
                        {
                            RaisePropertyChanged(nameof(SelectedItemIndex));
                        }
                    };
                }

                return _tables;
            }
        }

        public int SelectedTableIndex { get; set; } = 0;

        public int SelectedItemIndex
        {
            get
            {
                // -1 stands for "no selection" when no table is selected.
                return SelectedTable?.SelectedIndex ?? -1;
            }
            set
            {
                // Setting the current value does nothing. Any other value is raised even when
                // there is no table to pass it to.
                if (SelectedItemIndex == value) return;

                if (SelectedTable != null)
                {
                    SelectedTable.SelectedIndex = value;
                }

                RaisePropertyChanged(nameof(SelectedItemIndex));
            }
        }

        /// <summary>
        /// An index outside the table list gives null. For example, with 4 tables, index 4 or -1
        /// has no selected table.
        /// </summary>
        public TableModel SelectedTable => (SelectedTableIndex >= 0 && SelectedTableIndex < Tables.Count)
            ? Tables.ElementAt(SelectedTableIndex) : null;

        public Version Version => typeof(MainModel).GetTypeInfo().Assembly.GetName().Version;

        public string VersionText => $"Version {Version?.ToString()}";

        #endregion [ Properties ]

        #region [ Commands ]

        /// <summary>
        /// Each read builds a new DelegateCommand whose action only raises the matching event.
        /// </summary>
        public DelegateCommand CloseCommand => new DelegateCommand(() =>
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        });

        public DelegateCommand InfoCommand => new DelegateCommand(() =>
        {
            InfoRequested?.Invoke(this, EventArgs.Empty);
        });

        public DelegateCommand NotImplementedCommand => new DelegateCommand(() =>
        {
            NotImplemented?.Invoke(this, EventArgs.Empty);
        });

        public DelegateCommand SaveCommand => new DelegateCommand(()=>
        {
            // Saving runs off the calling thread, so the command returns before the save
            // completes.
            Task.Run(async () =>
            {
                try
                {
                    StatusBarMessage = "Saving . . .";
                    // Tables are flushed into their sheets first, and only then is the book
                    // written.
                    foreach (var tbl in Tables)
                    {
                        tbl.SaveChanges();
                    }
                    Book.Save();
                    await Task.Delay(TimeSpan.FromSeconds(0.5));
                    // Saving is raised on the background thread, after a 0.5 s pause.
                    Saving?.Invoke(this, EventArgs.Empty);
                    StatusBarMessage = "Operation Complete";
                    await Task.Delay(TimeSpan.FromSeconds(0.5));
                    StatusBarMessage = "Ready";
                }
                catch (Exception ex)
                {
                    // Any exception from a table or the book lands here. The failure status shows
                    // for 2 s before returning to Ready.
                    MessageBox.Show("Saving failed: " + ex.Message, "Operation Failed.", MessageBoxButton.OK, MessageBoxImage.Warning);
                    StatusBarMessage = "Operation Failed";
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    StatusBarMessage = "Ready";
                }
            }).ConfigureAwait(false);
        });

        public DelegateCommand AddNewRowCommand => new DelegateCommand(() =>
        {
            SelectedTable?.AddNewRow();
            // NewRowAdded is raised even when no table is selected and no row was added.
            NewRowAdded?.Invoke(this, EventArgs.Empty);
        });

        #endregion [ Commands ]
    }
}
