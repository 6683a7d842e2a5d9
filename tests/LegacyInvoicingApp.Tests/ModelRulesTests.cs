/*
 * Pins how folders in the navigation tree build their children and decide whether they start
 * expanded, and that a row model reports field edits through PropertyChanged.
 */
using System.Collections.Generic;
using System.Linq;
using LegacyInvoicingApp.Models;
using Xunit;

namespace LegacyInvoicingApp.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void FoldersBuildLeafPlaceholdersSkipNullsAndExpandOverTables()
        {
            var office = new FolderModel("Office");
            // A folder given only a name fills itself with three childless placeholders named
            // after it.
            Assert.Equal(new[] { "Office: FB60", "Office: F-41", "Office: FB10" }, office.Children.Select(c => c.DisplayName));
            Assert.All(office.Children, c => Assert.Empty(c.Children));
            Assert.False(office.IsExpanded);

            // Null entries are dropped rather than added as children.
            Assert.Empty(new FolderModel("Empty", new HierarchicalModel[] { null }).Children);

            using var book = BundledBook.Open();
            var table = new TableModel(book["Invoices"], typeof(InvoiceModel));
            // The null is skipped, leaving the table and the Other folder, and each child gets
            // this folder as its Parent.
            var entry = new FolderModel("Document Entry", null, table, new FolderModel("Other"));
            Assert.Equal(2, entry.Children.Count);
            Assert.Same(table, entry.Children[0]);
            Assert.True(entry.IsExpanded);
            Assert.All(entry.Children, c => Assert.Same(entry, c.Parent));

            // A folder is expanded when a table lies beneath it, even two levels down, while one
            // holding only placeholder folders stays collapsed.
            var payable = new FolderModel("Accounts Payable", entry);
            Assert.True(payable.IsExpanded);
            Assert.False(new FolderModel("Accounting", new FolderModel("General Ledger")).IsExpanded);
        }

        [Fact]
        public void EditingARowFieldRaisesPropertyChanged()
        {
            var row = new CaseModel();
            var raised = new List<string>();
            row.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            row.StreetAddress = "12 Elm Street";
            Assert.Contains(nameof(CaseModel.StreetAddress), raised);
        }
    }
}
