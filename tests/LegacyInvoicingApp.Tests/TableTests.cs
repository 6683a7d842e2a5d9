/*
 * Loads whole tables from the bundled workbook through BundledBook.BuildTable, adds rows with
 * TableModel.AddNewRow and checks both the models and the sheet rows behind them, then saves one
 * table to a temporary file and reads it back.
 */
using System;
using System.IO;
using System.Linq;
using LegacyInvoicingApp.Models;
using Xunit;

namespace LegacyInvoicingApp.Tests
{
    /// <summary>
    /// The processors are static and keep every id they have seen, so each test uses its own row type.
    /// </summary>
    public class TableTests
    {
        [Fact]
        public void NewInvoiceRowsTakeTheNextIdsTodayAndASheetRowAndAreSelected()
        {
            using var book = BundledBook.Open();
            var table = BundledBook.BuildTable(book, "Invoices", typeof(InvoiceModel));
            // The test expects loading to leave the newest invoice dated today.
            Assert.Equal(DateTime.Today, table.Rows.Cast<InvoiceModel>().Max(i => i.Date).Date);

            table.AddNewRow();
            table.AddNewRow();

            // The sheet has five data rows, so the two added rows sit at indexes 5 and 6, take ids
            // 1006 and 1007, and land on sheet rows 7 and 8 after the header and data rows.
            var added = table.Rows.Skip(5).Cast<InvoiceModel>().ToList();
            Assert.Equal(new[] { 1006, 1007 }, added.Select(i => i.Id));
            Assert.All(added, i => Assert.Equal(DateTime.Today, i.Date.Date));
            Assert.Equal(new[] { 7, 8 }, book["Invoices"].Rows.Skip(6).Select(r => r.RowIndex));
            // The last added row becomes the selection.
            Assert.Equal(6, table.SelectedIndex);
            Assert.Same(added[1], table.SelectedObject);
        }

        [Fact]
        public void SavedAccountsTableWritesEditedAndNewRowsToTheFile()
        {
            // Each run saves into its own temporary directory, which finally removes even when an
            // assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Invoices-and-Accounts.xlsx");
            try
            {
                using (var book = BundledBook.Open(path))
                {
                    // The C header is renamed before loading, and the reopened file still holds
                    // the original C2 value, so saving leaves that column as it was.
                    book["Accounts"]["C1"].Value = "Provider Contact";
                    var table = BundledBook.BuildTable(book, "Accounts", typeof(AccountModel));
                    ((AccountModel)table.Rows[0]).AccountName = "Northwind Traders Ltd";
                    table.AddNewRow();
                    var added = (AccountModel)table.SelectedObject;
                    added.AccountName = "Fabrikam";
                    added.ContactEmail = "billing@fabrikam.example";

                    // After SaveChanges the table reports itself saved and shows its plain sheet
                    // name; book.Save then writes the workbook to the path given to Open.
                    table.SaveChanges();
                    Assert.True(table.IsSaved);
                    Assert.Equal("Accounts", table.DisplayName);
                    book.Save();
                }

                using (var reopened = BundledBook.OpenFile(path))
                {
                    var sheet = reopened["Accounts"];
                    Assert.Equal("Northwind Traders Ltd", sheet["B2"].Value);
                    Assert.Equal("Anna Berg", sheet["C2"].Value);
                    // The new account gets id 1005 on row 6, after four data rows, and ids read
                    // back as text.
                    Assert.Equal("1005", sheet["A6"].Value);
                    Assert.Equal("Fabrikam", sheet["B6"].Value);
                    Assert.Equal("billing@fabrikam.example", sheet["D6"].Value);
                }
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }
    }
}
