/*
 * Splits cell addresses into column letters and a row number, and joins them back. For example,
 * "ab12" gives column "ab" and row 12, and GetAddress("ab", 12) gives "AB12".
 */
using System.Text.RegularExpressions;

namespace LegacyInvoicingApp.Framework
{
    // string manipulation for excel names
    public static class ExcelUtils
    {
        public static string GetColumn(string address) => Regex.Match(address, "^[A-Za-z]+").Value;

        public static int GetRow(string address) => int.Parse(Regex.Match(address, @"\d+$").Value);

        public static string GetAddress(string column, int row) => column.ToUpper() + row.ToString();
    }
}
