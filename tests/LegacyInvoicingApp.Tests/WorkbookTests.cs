/*
 * Checks the workbook layer directly: sheet names and headers of the bundled file, whether cell
 * values read back as strings or decimals, that numbers parse and write the same under a German
 * culture, and that written values, added rows and untouched styled rows survive a save and
 * reopen. The last test loads single rows into models to check ids, dates, amounts and status.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;
using LegacyInvoicingApp.Framework;
using LegacyInvoicingApp.Models;
using Xunit;

namespace LegacyInvoicingApp.Tests
{
    public class WorkbookTests
    {
        [Fact]
        public void BundledWorkbookOpensWithTheSheetsAndValuesTheTablesNeed()
        {
            using var book = BundledBook.Open();

            Assert.Equal(new[] { "Accounts", "Invoices", "Cases", "Records" }, book.Sheets.Select(s => s.Name));
            // Each sheet holds at least a header row and three data rows.
            Assert.All(book.Sheets, s => Assert.True(s.Rows.Count >= 4));

            var invoices = book["Invoices"];
            Assert.Equal(new[] { "InvoiceId", "Date", "AccountName", "ContactEmail", "Amount", "Status" },
                invoices.Rows.First().Select(c => c.Value));
            Assert.Equal("Northwind Traders", invoices["C2"].Value);
            // A date cell reads back as a US short date string, an amount cell as a decimal.
            Assert.Equal("1/8/2024", invoices["B2"].Value);
            Assert.Equal(1250.00m, invoices["E2"].Value);
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator, so getting 480.50 here shows
                // amounts are parsed independently of the current culture.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(480.50m, invoices["E3"].Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Multi-line text in Cases keeps its newline.
            Assert.Contains("\n", (string)book["Cases"]["F2"].Value);
        }

        [Fact]
        public void WrittenValuesAndAddedRowSurviveSaveAndReopen()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Invoices-and-Accounts.xlsx");
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Writing also runs under de-DE, yet the reopened E2 must read 12.5 with a dot and
                // be stored as a number.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                using (var book = BundledBook.Open(path))
                {
                    var sheet = book["Invoices"];
                    var sheetData = sheet.RawPart.Worksheet.GetFirstChild<SheetData>();
                    // Rows 7 and 8 are created ahead holding only a styled, empty E cell, so the
                    // test can check that AddRow reuses the empty row 7, gives it cells A to F,
                    // and leaves row indexes 1 to 8 in order with no duplicate.
                    sheetData.AppendChild(new Row(new Cell { CellReference = "E7", StyleIndex = 2 }) { RowIndex = 7 });
                    sheetData.AppendChild(new Row(new Cell { CellReference = "E8", StyleIndex = 2 }) { RowIndex = 8 });
                    // A DateTime written here reads back as the string 3/5/2025.
                    sheet["B2"].Value = new DateTime(2025, 3, 5);
                    sheet["E2"].Value = 12.5m;
                    sheet["C2"].Value = "Changed Name";

                    XlRow added = sheet.AddRow();
                    Assert.Equal(new[] { "A7", "B7", "C7", "D7", "E7", "F7" }, added.Select(c => c.Address));
                    added.Cells.First().Value = "1006";
                    Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7, 8 }, sheetData.Elements<Row>().Select(r => r.RowIndex.Value));

                    var cases = book["Cases"].RawPart.Worksheet.GetFirstChild<SheetData>();
                    // On a sheet emptied of all rows, AddRow starts at row 1.
                    cases.RemoveAllChildren();
                    book["Cases"].AddRow();
                    Assert.Equal(1u, cases.Elements<Row>().Single().RowIndex.Value);
                    book.Save();
                }

                using (var reopened = BundledBook.OpenFile(path))
                {
                    var sheet = reopened["Invoices"];
                    Assert.Equal("3/5/2025", sheet["B2"].Value);
                    Assert.Equal("12.5", sheet["E2"].Value);
                    Assert.Equal(CellValues.Number, sheet["E2"].DataType);
                    Assert.Equal("Changed Name", sheet["C2"].Value);
                    // Row 8 still exists in the file with style index 2, but the sheet's Rows end
                    // at row 7.
                    Assert.Equal(7, sheet.Rows.Last().RowIndex);
                    Assert.Equal("1006", sheet["A7"].Value);
                    Assert.Equal(2u, sheet.RawPart.Worksheet.Descendants<Row>().Last().GetFirstChild<Cell>().StyleIndex.Value);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
        }

        [Fact]
        public void AccountAndInvoiceRowsLoadTheirIds()
        {
            using var book = BundledBook.Open();

            var accounts = book["Accounts"];
            // ElementAt(1) skips the header, so these are the first data rows; Json.NET turns
            // their cell values into an int id, a DateTime, a decimal and an InvoiceStatus value.
            var account = (AccountModel)BundledBook.BuildRow(accounts, typeof(AccountModel), accounts.Rows.ElementAt(1));
            Assert.Equal(1001, account.Id);
            Assert.Equal("Northwind Traders", account.AccountName);

            var invoices = book["Invoices"];
            var invoice = (InvoiceModel)BundledBook.BuildRow(invoices, typeof(InvoiceModel), invoices.Rows.ElementAt(1));
            Assert.Equal(1001, invoice.Id);
            Assert.Equal(new DateTime(2024, 1, 8), invoice.Date);
            Assert.Equal(1250.00m, invoice.Amount);
            Assert.Equal(InvoiceStatus.Paid, invoice.Status);
        }
    }
}
