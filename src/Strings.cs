/*
 * Table and column name constants plus string and date helpers. The comparison extensions treat a
 * null receiver as matching only a null value. Otherwise they compare using the invariant culture
 * and ignore case.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace LegacyInvoicingApp
{
    public static class Strings
    {
        public const string AccountsTableName = "Accounts";
        public const string InvoicesTableName = "Invoices";
        public const string CasesTableName = "Cases";
        public const string RecordsTableName = "Records";
        public const string InvoiceAmountColumnName = "Amount";
        public const string InvoiceDateColumnName = "Date";

        public static bool EqualsIgnoreCase(this string i, string value)
        {
            if (i == null)
            {
                return value == null;
            }
            return string.Equals(i, value, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string i, string value)
        {
            if (i == null)
            {
                return value == null;
            }
            // A null value with a non-null receiver reaches IndexOf, which throws
            // ArgumentNullException.
            return i.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Month and day are not padded, e.g. month 3, day 5 gives "3/5/" followed by the
        /// four-digit year; the Replace turns any dash into a slash.
        /// </summary>
        public static string ToShortUsDate(this DateTime date) => date.ToString("M/d/yyyy", CultureInfo.InvariantCulture).Replace("-", "/");
    }
}
