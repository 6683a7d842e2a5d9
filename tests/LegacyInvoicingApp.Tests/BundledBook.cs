using System.IO;
using DocumentFormat.OpenXml.Packaging;
using LegacyInvoicingApp.Framework;

namespace LegacyInvoicingApp.Tests
{
    /// <summary>
    /// Opens the bundled workbook as XlBook.OpenFromResource does, without its WPF design-time check.
    /// </summary>
    static class BundledBook
    {
        public static XlBook Open(string saveAsFileName = null)
        {
            var fs = new MemoryStream();
            using (Stream s = ResUtils.GetResourceStream("Invoices-and-Accounts.xlsx"))
            {
                s.CopyTo(fs);
            }
            fs.Seek(0, SeekOrigin.Begin);
            return new XlBook(SpreadsheetDocument.Open(fs, true), fs, saveAsFileName);
        }

        public static XlBook OpenFile(string path)
        {
            var fs = new MemoryStream(File.ReadAllBytes(path));
            return new XlBook(SpreadsheetDocument.Open(fs, true), fs, path);
        }
    }
}
