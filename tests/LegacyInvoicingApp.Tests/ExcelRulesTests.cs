/*
 * Checks the small helpers the Excel layer relies on: splitting a cell address into its column
 * letters and row number, building an address back, writing dates as US short dates, and
 * case-insensitive string comparison that treats two nulls as equal.
 */
using System;
using LegacyInvoicingApp;
using LegacyInvoicingApp.Framework;
using Xunit;

namespace LegacyInvoicingApp.Tests
{
    public class ExcelRulesTests
    {
        [Fact]
        public void AddressesAndStringsFollowTheExcelLayerRules()
        {
            Assert.Equal("AB", ExcelUtils.GetColumn("AB12"));
            // An address with no letters gives an empty column, while one with no digits makes
            // GetRow throw a FormatException.
            Assert.Equal(string.Empty, ExcelUtils.GetColumn("12"));
            Assert.Equal(12, ExcelUtils.GetRow("AB12"));
            Assert.Throws<FormatException>(() => ExcelUtils.GetRow("AB"));
            // Lower-case column letters come back upper-cased.
            Assert.Equal("AB13", ExcelUtils.GetAddress("ab", 13));

            // Month and day carry no leading zeros.
            Assert.Equal("3/5/2024", new DateTime(2024, 3, 5).ToShortUsDate());
            Assert.Equal("12/25/2023", new DateTime(2023, 12, 25).ToShortUsDate());

            Assert.True("AccountId".EqualsIgnoreCase("ACCOUNTID"));
            Assert.False("AccountId".EqualsIgnoreCase("Account"));
            Assert.True(((string)null).EqualsIgnoreCase(null));
            Assert.False(((string)null).EqualsIgnoreCase("x"));
            Assert.False("x".EqualsIgnoreCase(null));

            Assert.True("InvoiceId".ContainsIgnoreCase("ID"));
            Assert.True("Amount".ContainsIgnoreCase(string.Empty));
            Assert.False("Amount".ContainsIgnoreCase("Date"));
            Assert.True(((string)null).ContainsIgnoreCase(null));
            Assert.False(((string)null).ContainsIgnoreCase("Id"));
        }
    }
}
