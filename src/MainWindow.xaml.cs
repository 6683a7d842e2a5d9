/*
 * Connects the main window to its view model once the window has loaded. InitializeControls binds
 * the grid columns, selects the last row, wires the folder tree and focuses it. The model's event
 * handlers are attached only after that setup finishes. Selecting a table in the tree sets
 * SelectedTableIndex, and the change handler then rebuilds the grid columns and reselects the last
 * row. ScrollToBottom is started on a pool thread but does all its grid work through the grid's
 * dispatcher.
 */
using LegacyInvoicingApp.Controls;
using LegacyInvoicingApp.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LegacyInvoicingApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            try
            {
                InitializeComponent();

                // Setup waits for Loaded because the visual tree searched by InitializeControls
                // exists only then, and the await delays the model subscriptions below until setup
                // is done.
                Loaded += async (s, e) =>
                {
                    await InitializeControls();

                    Model.CloseRequested += (s, e) => Close();
                    Model.NewRowAdded += (s, e) =>
                    {
                        ScrollToBottom(selectItem: true);
                        ObjectEditor.SelectFirstRow();
                    };
                    Model.PropertyChanged += (s, e) =>
                    {
                        // Only a table switch rebuilds the columns; other property changes are
                        // ignored here.
                        if (e.PropertyName == nameof(Model.SelectedTableIndex))
                        {
                            BindColumns();
                            ScrollToBottom(selectItem: true);
                        }
                    };
                    Model.NotImplemented += (s, e) => MessageBox.Show("This command is not available within the context of the current operation.  For more information please refer to the relevant demo scenario's guide and documentation.", "Operation Not Available", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Model.InfoRequested += (s, e) =>
                    {
                        // The target point is the window's horizontal centre, one third of the way
                        // down; e.g. Left 100, Width 800, Top 50, Height 600 gives x 500, y 250.
                        double x = Left + Width / 2;
                        double y = Top + Height / 3;

                        AboutDialog ad = new AboutDialog();
                        ad.DataContext = Model;
                        // The dialog's size is known only after it loads, so the captured x and y
                        // are shifted there; a 300 by 200 dialog gives Left 350 and Top 150 for
                        // the example above.
                        ad.Loaded += (s, e) =>
                        {
                            x -= ad.ActualWidth / 2;
                            y -= ad.ActualHeight / 2;

                            ad.Left = x;
                            ad.Top = y;
                        };

                        ad.ShowDialog();
                    };
                };
            }
            catch (Exception ex)
            {
                // The error is shown and then rethrown, so constructing the window still fails.
                MessageBox.Show(ex.ToString(), "Initialization Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                throw;
            }
        }

        private async Task InitializeControls()
        {
            BindColumns();
            ScrollToBottom(selectItem: true);

            // The tree walk below finds only the TreeViewItem containers that exist when it runs,
            // and this pause comes before it.
            await Task.Delay(TimeSpan.FromSeconds(0.3));
            bool setSelected = false;

            // Keeps each item's HierarchicalModel.IsExpanded in step with the item, and selects
            // the first item that holds a TableModel.
            foreach (TreeViewItem tvi in FolderSelector.FindVisualChildren<TreeViewItem>())
            {
                tvi.Expanded += (s, e) =>
                {
                    if ((s as TreeViewItem)?.DataContext is HierarchicalModel model)
                    {
                        model.IsExpanded = (s as TreeViewItem).IsExpanded;
                    }
                };
                tvi.Collapsed += (s, e) =>
                {
                    if ((s as TreeViewItem)?.DataContext is HierarchicalModel model)
                    {
                        model.IsExpanded = (s as TreeViewItem).IsExpanded;
                    }
                };

                // setSelected limits the initial selection to the first TableModel item found.
                if (!setSelected && tvi.DataContext is TableModel tabModel)
                {
                    tvi.IsSelected = true;
                    setSelected = true;

                    var m = tabModel.Parent;

                    // Sets IsExpanded on every ancestor model, up to the root, whose Parent is
                    // null.
                    while (m != null)
                    {
                        m.IsExpanded = true;
                        m = m.Parent;
                    }
                }

                // The handler is attached after IsSelected is set above, so the initial selection
                // does not change SelectedTableIndex; IndexOf gives -1 for a table missing from
                // Tables.
                tvi.Selected += (s, e) =>
                {
                    if ((s as TreeViewItem)?.DataContext is TableModel model)
                    {
                        Model.SelectedTableIndex = Model.Tables.IndexOf(model);
                    }
                };

                // Every toolbar button click returns keyboard focus to the folder tree.
                foreach (var toolBar in this.FindVisualChildren<ToolBar>())
                {
                    foreach (var button in toolBar.FindVisualChildren<Button>())
                    {
                        button.Click += (s, e) => FolderSelector.Focus();
                    }
                }
            }

            FolderSelector.Focus();
        }

        /// <summary>
        /// Runs on a pool thread. Scrolling and the selection are marshalled to the grid's
        /// dispatcher, where the model's rows and selection change.
        /// </summary>
        private void ScrollToBottom(bool selectItem) => Task.Run(() =>
        {
            TableViewer.Dispatcher.InvokeIfRequired(() =>
            {
                foreach (var scrollViewer in TableViewer.FindVisualChildren<ScrollViewer>())
                {
                    scrollViewer.ScrollToEnd();
                }

                if (selectItem && Model?.SelectedTable?.Rows?.Any() == true)
                {
                    // Resetting to -1 first makes the final value differ from the previous one,
                    // even when the last row was already selected; e.g. 5 rows gives -1, then 4.
                    Model.SelectedItemIndex = -1;
                    Model.SelectedItemIndex = Model.SelectedTable.Rows.Count - 1;
                }
            });
        });

        private void BindColumns()
        {
            // Clearing first removes the previous table's columns; with no selected table or no
            // columns, the grid is left with none.
            TableViewer.Columns.Clear();

            if (Model?.SelectedTable?.Columns?.Any() == true)
            {
                foreach (var c in Model.SelectedTable.Columns)
                {
                    TableViewer.Columns.Add(c);
                }
            }
        }
    }
}
